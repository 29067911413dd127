using Xamarin.Forms;

namespace Elnobex.Mobile.Core.UI
{
    public static class ResourceDictionaryExtensions
    {
        /// <summary>
        /// Copies the entries of source into target. A key already in target keeps its value unless
        /// overwrite is set.
        /// </summary>
        public static void MergeDictionary(this ResourceDictionary target, ResourceDictionary source, bool overwrite = false)
        {
            foreach (var entry in source)
            {
                if (target.ContainsKey(entry.Key))
                {
                    if (!overwrite)
                    {
                        continue;
                    }

                    target.Remove(entry.Key);
                }

                target.Add(entry.Key, entry.Value);
            }
        }
    }
}

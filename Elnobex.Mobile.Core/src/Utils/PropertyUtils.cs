namespace Elnobex.Mobile.Core.Utils
{
    public static class PropertyUtils
    {
        /// <summary>
        /// Follows a dotted path of public properties, e.g. "SiteVisit.Site.Name", and gives the
        /// value as text; null when a link on the way is null or a property is missing.
        /// </summary>
        public static string GetStringPropertyFromPropertyPath(object source, string propertyPath)
        {
            var value = source;
            foreach (var propertyName in propertyPath.Split('.'))
            {
                var property = value?.GetType().GetProperty(propertyName);
                if (property == null)
                {
                    return null;
                }

                value = property.GetValue(value);
            }

            return value?.ToString();
        }
    }
}

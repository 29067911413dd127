/*
 * Plain holder for a locale's name, display name and language flag value.
 */
namespace Elnobex.SmartFlow.Data
{
    public class LocaleInfo
    {
        public string LanguageFlag { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }
}

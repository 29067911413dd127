/*
 * Wraps the platform localisation service and declares the locales the app supports, with en-GB as
 * both the default and the single supported locale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Elnobex.Mobile.Localisation;
using Elnobex.SmartFlow.Data;

namespace Elnobex.SmartFlow.Helpers
{
    public class Localisation : ILocalisation
    {
        private readonly ILocalise _localise;

        public Localisation(ILocalise localise)
        {
            _localise = localise;
            DefaultLocale = new CultureInfo("en-GB");
            SupportedLocales = new List<LocaleInfo>
            {
                new LocaleInfo
                {
                    Name = "en-GB",
                    DisplayName = Strings.EnglishUK,
                    LanguageFlag = "🇬🇧"
                }
            };
        }



        public List<LocaleInfo> SupportedLocales { get; }

        public bool IsLocaleSupported(CultureInfo culture)
        {
            // Matches by exact culture name, so en-US or the neutral en culture are reported as
            // unsupported.
            return SupportedLocales.FirstOrDefault(x => x.Name == culture.Name) != null;
        }

        /// <summary>
        /// Read from the platform service on each access rather than stored.
        /// </summary>
        public CultureInfo CurrentLocale => _localise.GetCurrentCultureInfo();

        public CultureInfo DefaultLocale { get; }

        public void SetLocale(CultureInfo culture)
        {
            _localise.SetLocale(culture);
        }
    }
}

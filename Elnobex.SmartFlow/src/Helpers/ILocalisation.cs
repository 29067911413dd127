/*
 * Declares the app's locale settings: the supported locales, a check of one culture against them,
 * the current and default cultures, and changing the current one.
 */
using System.Collections.Generic;
using System.Globalization;
using Elnobex.SmartFlow.Data;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ILocalisation
    {
        List<LocaleInfo> SupportedLocales { get; }
        bool IsLocaleSupported(CultureInfo culture);
        CultureInfo CurrentLocale { get; }
        CultureInfo DefaultLocale { get; }
        void SetLocale(CultureInfo culture);
    }
}

/*
 * Declares how the current culture is read and how the locale is set.
 */
using System.Globalization;

namespace Elnobex.Mobile.Localisation
{
    public interface ILocalise
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo ci);
    }
}

/*
 * Implements ILocalise for Android through the DependencyService. It reads the current UI culture,
 * and it sets a chosen culture for the running thread and as the default for threads that start
 * later.
 */
using System.Globalization;
using System.Threading;
using Elnobex.Mobile.Localisation.Droid;
using Xamarin.Forms;

[assembly: Dependency(typeof(Localise))]
namespace Elnobex.Mobile.Localisation.Droid
{
    /// <summary>
    /// The platform's ILocalise: the app's culture is the culture of its threads.
    /// </summary>
    public class Localise : ILocalise
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            return CultureInfo.CurrentUICulture;
        }

        public void SetLocale(CultureInfo ci)
        {
            // The defaults cover later threads, and the current thread is also set directly.
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}

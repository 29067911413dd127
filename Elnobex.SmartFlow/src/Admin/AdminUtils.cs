using Elnobex.Mobile.Core;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.Admin
{
    public class AdminUtils : IAdminUtils
    {
        /// <summary>
        /// The version of the common mobile libraries the app is built with.
        /// </summary>
        public string CommonVersion()
        {
            return typeof(ViewModelBase).Assembly.GetName().Version.ToString();
        }

        public string AppVersion()
        {
            return AppInfo.VersionString;
        }

        public string AppBuildNumber()
        {
            return AppInfo.BuildString;
        }
    }
}

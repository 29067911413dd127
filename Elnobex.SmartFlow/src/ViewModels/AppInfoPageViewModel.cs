/*
 * Builds a fixed list of label and value pairs once, in the constructor, from the admin utilities,
 * the device info and the active host system. Reopening the page creates a new view model, which
 * is how the values are read again.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.SmartFlow.Admin;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.ViewModels
{
    /// <summary>
    /// The app, device and active system details shown on the app info page, read when the page
    /// is opened.
    /// </summary>
    public class AppInfoPageViewModel : ViewModelBase
    {
        public AppInfoPageViewModel(ViewModelParameter parms, IAdminUtils adminUtils, IDeviceInfo deviceInfo, IHostSystemProvider hostSystemProvider) : base(parms)
        {
            Title = Strings.AppInfo;

            // GetActiveSystem may answer null; the null-conditional reads then give null values,
            // and the four system rows stay in the list.
            var system = hostSystemProvider.GetActiveSystem();
            // Some labels come from Strings while others are literals, so only the Strings ones
            // change with those resources.
            AppInfoItems = new List<AppInfoItem>
            {
                new AppInfoItem("App version", adminUtils.AppVersion()),
                new AppInfoItem("Build", adminUtils.AppBuildNumber()),
                new AppInfoItem("Common version", adminUtils.CommonVersion()),
                new AppInfoItem("Device id", deviceInfo.DeviceId()),
                new AppInfoItem("Model", deviceInfo.Model()),
                new AppInfoItem("OS version", deviceInfo.Version()),
                new AppInfoItem(Strings.SystemName, system?.Name),
                new AppInfoItem(Strings.SystemUrl, system?.TmcBaseUrl),
                new AppInfoItem(Strings.WorkflowId, system?.WorkflowId),
                new AppInfoItem("Workflow version", system?.WorkflowVersion)
            };
        }

        /// <summary>
        /// Get-only, so the page always binds to the single list built in the constructor.
        /// </summary>
        public List<AppInfoItem> AppInfoItems { get; }

        /// <summary>
        /// One row of the page: its label and value are set once, in the constructor, and cannot
        /// change afterwards.
        /// </summary>
        public class AppInfoItem
        {
            public AppInfoItem(string label, string value)
            {
                Label = label;
                Value = value;
            }

            public string Label { get; }

            public string Value { get; }
        }
    }
}

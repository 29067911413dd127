using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Notifications
{
    /// <summary>
    /// Wrapper around various Xamarin.Forms.Application methods needed in the notification handling process
    /// </summary>
    public interface IAppWrapper
    {
        /// <summary>
        /// Gets the current stack of pages
        /// </summary>
        IList<Page> GetCurrentStack();

        /// <summary>
        /// Executes an action on the main thread
        /// </summary>
        void BeginInvokeOnMainThread(Action action);
    }
}

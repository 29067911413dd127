/*
 * Returns a ContentView for an Orientation, chosen from the landscape and portrait view types
 * passed in.
 */
using System;
using Elnobex.Mobile.IocContainer;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Pages
{
    public interface IOrientationViewSelector
    {
        ContentView GetView(Orientation orientation, Type landscapeView, Type portraitView);
    }
}

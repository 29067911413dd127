/*
 * Single sign-on client contract: Login takes a page menu and a callback for after login, LogOff
 * can load the SSO login page, and two hooks react to host system changes and workflow downloads.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Menu;

namespace Elnobex.SmartFlow.Communications.Sso
{
    public interface ISsoClient
    {
        bool IsSsoEnabled { get; }
        string ElnobexUserId { get; }
        void Login(PageMenu pageMenu, Func<Task> onLoggedIn);
        void LogOff(bool loadSsoLoginPage = false);
        void OnHostSystemChanged();
        void OnWorkflowDownloaded();
    }
}

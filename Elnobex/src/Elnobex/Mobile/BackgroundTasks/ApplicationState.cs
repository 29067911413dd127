/*
 * Tells a running task whether the app is foreground or background.
 */
namespace Elnobex.Mobile.BackgroundTasks
{
    public enum ApplicationState
    {
        Foreground,
        Background
    }
}

/*
 * Sets screen orientation to landscape, to portrait, or allows either.
 */
namespace Elnobex.Mobile.Core.Pages
{
    public interface IOrientationService
    {
        void SetLandscape();
        void SetPortrait();
        void SetLandscapeOrPortrait();
    }
}

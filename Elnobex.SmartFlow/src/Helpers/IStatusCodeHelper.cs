namespace Elnobex.SmartFlow.Helpers
{
    public interface IStatusCodeHelper
    {
        /// <summary>
        /// Gives the text to show the driver for a back office error code.
        /// </summary>
        string GetErrorMessage(int errorCode);
    }
}

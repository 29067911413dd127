/*
 * Carries an optional vehicle speed limit as a nullable byte, so any value set is between 0 and
 * 255.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public class CopilotSettings
    {
        public byte? VehicleMaxSpeedLimit { get; set; }
    }
}

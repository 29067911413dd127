/*
 * Response to adding a device. It holds configuration name-value pairs and capability names, each
 * list with its own version string.
 */
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	public class AddDeviceResponse
	{
		public string ConfigVersion { get; set; }
		public List<Property> Configuration { get; set; }
		public string CapabilitiesVersion { get; set; }
		public List<string> Capabilities { get; set; }
	}
}

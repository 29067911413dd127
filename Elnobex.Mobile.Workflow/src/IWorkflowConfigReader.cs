/*
 * Reads workflow configuration at a path into nested string dictionaries, taking an optional
 * supported-system name.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Options;

namespace Elnobex.Mobile.Workflow
{
    public interface IWorkflowConfigReader
    {
        Dictionary<string, Dictionary<string, string>> ReadWorkflowConfig(string path, string supportedSystem = "");
    }
}

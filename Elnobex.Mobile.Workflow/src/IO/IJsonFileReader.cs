/*
 * Contract for getting a workflow's JSON text from a path, a file name and an assembly.
 */
using System.Reflection;

namespace Elnobex.Mobile.Workflow.IO
{
    public interface IJsonFileReader
    {
        string ReadJson(string path, string filename, Assembly assembly);
    }
}

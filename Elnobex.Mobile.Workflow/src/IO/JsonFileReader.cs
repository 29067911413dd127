/*
 * Returns a workflow's JSON text by trying three sources in a fixed order: the workflow cache,
 * then a file under the application directory, then an embedded resource in the given assembly.
 * The first source that gives a non-null result wins. Any non-blank result is written back to the
 * cache under a "path::filename" key, so a later read of the same file is served from the cache. A
 * failure while reading the file or the resource is logged, and that source yields null.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.Logging;

namespace Elnobex.Mobile.Workflow.IO
{
    /// <summary>
    /// This implementation can load the Json file from the 
    ///     cache, or
    ///     application directory, or
    ///     resources
    /// </summary>
    public class JsonFileReader : IJsonFileReader
    {
        protected readonly IWorkflowCache WorkflowCache;
        protected readonly IFileHandler FileHandler;
        protected readonly ILogger Logger;

        public JsonFileReader(IWorkflowCache workflowCache, IFileHandler fileHandler, ILogger logger)
        {
            WorkflowCache = workflowCache;
            Logger = logger;
            FileHandler = fileHandler;
        }

        public string ReadJson(string path, string filename, Assembly assembly)
        {
            // Only null moves the chain to the next source. An empty file gives "", which stops
            // the chain and is then skipped by the cache write below.
            string json = ReadJsonFromCache(path, filename) ??
                        ReadJsonFromFile(path, filename) ??
                            ReadJsonFromEmbeddedResource(filename, assembly);

            if (!string.IsNullOrWhiteSpace(json))
            {
                // This also runs when the JSON came from the cache, storing the same text again
                // under the same key.
                WorkflowCache.Set<string>(GetCacheKey(path, filename), json);
            }

            return json;
        }

        private string ReadJsonFromCache(string path, string filename)
        {
            // It's retrieving from the cache because ReadJson will have cached flows when they were last read in
            // Important for calculation of path
            return WorkflowCache.Get<string>(GetCacheKey(path, filename));
        }

        private string ReadJsonFromFile(string path, string filename)
        {
            string jsonFromFile = null;

            try
            {
                Logger.LogMessage(LogLevel.Verbose, "ReadJsonFromFile filename=" + filename);

                // The path sits under the application directory and the file name is lowercased.
                // For example, path "flows" and "Main.json" give <appdir>/flows/main.json.
                string filePlusDirectory = Path.Combine(Path.Combine(FileHandler.GetApplicationDirectoryPath(), path), filename.ToLowerInvariant());

                if (FileHandler.CheckIfFileExists(filePlusDirectory))
                {

                    using (StreamReader reader = new StreamReader(FileHandler.GetFileStream(filePlusDirectory)))
                    {

                        jsonFromFile = reader.ReadToEnd();
                    }

                }
                else
                {
                    Logger.LogMessage(LogLevel.Warning, filePlusDirectory + " was not found.");

                    // Returning null here lets ReadJson fall through to the embedded resource.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // When the read fails, jsonFromFile stays null, so the caller moves on to the
                // embedded resource.
                Logger.LogException(LogLevel.Error, ex);
            }

            return jsonFromFile;
        }

        private string ReadJsonFromEmbeddedResource(string filename, Assembly assembly)
        {
            // We don't know what pathing the assembly is using, so we'll just do a case insensitive comparison
            // to work out the filename from the manifest. Once that's found it's job done.
            
            string jsonFromEmbeddedResource = null;

            try
            {
                Logger.LogMessage(LogLevel.Verbose, "ReadJsonFromEmbeddedResource filename=" + filename);

                // The match ignores the path and compares an upper-cased "." + filename suffix.
                // "Main.json" matches "App.Flows.main.json", and if several resources match, the
                // first in manifest order is used.
                string filenameWithinAssembly = assembly.GetManifestResourceNames().FirstOrDefault(x => x.ToUpperInvariant().EndsWith("." + filename.ToUpperInvariant()));
                
                if (filenameWithinAssembly == null)
                {
                    Logger.LogMessage(LogLevel.Warning, "Embedded resource " + filename + " was not found.");

                    return null;
                }

                // A null stream becomes a FileNotFoundException, which the catch below logs,
                // leaving the result null.
                using (StreamReader assemblyResource = new StreamReader(assembly.GetManifestResourceStream(filenameWithinAssembly) ?? throw new FileNotFoundException("Embedded resource " + filenameWithinAssembly + " was not found.")))
                {
                    jsonFromEmbeddedResource = assemblyResource.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(LogLevel.Error, ex);
            }

            return jsonFromEmbeddedResource;
        }

        private string GetCacheKey(string path, string filename)
        {
            // The key keeps the file name's original case, so "Main.json" and "main.json" get
            // separate entries even though the file lookup lowercases both.
            return path + "::" + filename;
        }
    }
}

namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// The System section of the settings file: the host system to add or update on start.
    /// </summary>
    public class SystemSettings
    {
        public string Name { get; set; }

        public string TmcUrl { get; set; }

        public string WorkflowId { get; set; }

        /// <summary>
        /// A ServiceConnectionEnvironment name, e.g. "Live".
        /// </summary>
        public string MupEnvironment { get; set; }
    }
}

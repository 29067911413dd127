namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// A separate processor for templates since we need to inject services, whereas the actions are standalone
    /// The intent is that the converter passes this off to those that require, rather than directly creating objects
    /// This way we don't have a stricter dependency of the converter to all the child dependencies for templates,
    /// until they're required (the alternative option being to lazy load). We have used this approach since it 
    /// is probably more intuitive since this is what DI containers are intended to do... instantiate and pass
    /// instances around.
    /// </summary>
    public interface ITemplateProcessor
    {
        /// <summary>
        /// This is called once a workflow has been read in, so that templates get the services they
        /// need from here rather than from the converter.
        /// </summary>
        void ProcessTemplatesForWorkflow(Workflow workflow);
    }
}

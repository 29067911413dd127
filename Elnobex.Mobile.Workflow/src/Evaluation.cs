/*
 * Holds the method, as a declaring type plus a name, that an evaluation runs.
 */
namespace Elnobex.Mobile.Workflow
{
    public class Evaluation
    {

        public MethodInfo EvaluationHandler { get; set; }
    }
}

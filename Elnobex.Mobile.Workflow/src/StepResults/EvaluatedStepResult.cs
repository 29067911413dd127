using System.Threading.Tasks;

namespace Elnobex.Mobile.Workflow.StepResults
{
    /// <summary>
    /// Runs the evaluation handler and hands over to PositiveResult when it answers true, otherwise
    /// to NegativeResult.
    /// </summary>
    public class EvaluatedStepResult : StepResult
    {
        public EvaluatedStepResult(Evaluation evaluation, StepResult positiveResult, StepResult negativeResult)
        {
            Evaluation = evaluation;
            PositiveResult = positiveResult;
            NegativeResult = negativeResult;
        }

        public Evaluation Evaluation { get; set; }

        public StepResult PositiveResult { get; set; }

        public StepResult NegativeResult { get; set; }

        public async Task<StepResult> Evaluate(IWorkflow workflow)
        {
            return await workflow.ExecuteEvaluation(Evaluation) ? PositiveResult : NegativeResult;
        }
    }
}

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class TaskLogic : BaseLogic
    {
        public TaskLogic(BaseLogicParameters parameters) : base(parameters)
        {
        }
    }
}

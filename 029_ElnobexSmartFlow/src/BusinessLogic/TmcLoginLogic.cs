namespace Elnobex.SmartFlow.BusinessLogic
{
    public class TmcLoginLogic : BaseLogic, ITmcLoginLogic
    {
        public TmcLoginLogic(BaseLogicParameters parameters) : base(parameters)
        {
        }
    }
}

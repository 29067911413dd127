/*
 * Plain holder for a sub-clause's code and description.
 */
namespace Elnobex.SmartFlow.Data.Tmc
{
    public class SubClause
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}

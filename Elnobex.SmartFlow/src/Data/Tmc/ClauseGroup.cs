/*
 * Plain holder for a clause group's description, type and category strings.
 */
namespace Elnobex.SmartFlow.Data.Tmc
{
    public class ClauseGroup
    {
        public string Description { get; set; }
        public string Type { get; set; }
        public string Category { get; set; }
    }
}

/*
 * Holds the options read by ClauseCodesFilter.Filter. The defaults, null strings with Any for
 * level and each flag, make every check pass, so a default instance keeps all codes and returns
 * them in a new list.
 */
namespace Elnobex.SmartFlow.Helpers
{
    public class ClauseCodesFilterOptions
    {
        public string ClauseGroupType { get; set; }
        public string ClauseGroupDescription { get; set; }
        public string ClauseGroupCategory { get; set; }

        public ClauseCodeLevel ClauseCodeLevel { get; set; }

        public ClauseCodeFilterMethod OverageFilterMethod { get; set; }
        public ClauseCodeFilterMethod CleanFilterMethod { get; set; }
        public ClauseCodeFilterMethod DefaultBestBeforeFilterMethod { get; set; }

        public ClauseCodesFilterOptions()
        {
            ClauseGroupType = null;
            ClauseGroupDescription = null;
            ClauseGroupCategory = null;
            ClauseCodeLevel = ClauseCodeLevel.Any;

            OverageFilterMethod = ClauseCodeFilterMethod.Any;
            CleanFilterMethod = ClauseCodeFilterMethod.Any;
            DefaultBestBeforeFilterMethod = ClauseCodeFilterMethod.Any;
        }
    }
}

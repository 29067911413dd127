namespace Elnobex.SmartFlow.Data.SmartFlow
{
	/// <summary>
	/// Used to keep track of user actions in a data class (SiteVisit), this is data put into tracking for OEE type reporting.
	/// </summary>
	public enum SiteLocation
	{
		/// <summary>
		/// Unknown is 0, so a visit stays Unknown until a location is set.
		/// </summary>
		Unknown = 0,
		AtFirstSite = 1,
		NotAtFirstSite = 2
	}
}

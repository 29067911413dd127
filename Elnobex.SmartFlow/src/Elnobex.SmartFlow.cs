/*
 * Declares a root-namespace site visit update kind and the workflow identifier strings.
 */
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.SmartFlow
{
	/// <summary>
	/// This differs from Data.SmartFlow.SiteVisitUpdateType: here Delete is 0 and Replace 2, while
	/// there Replace is 0, so a value cast between the two changes its meaning.
	/// </summary>
	public enum SiteVisitUpdateType
	{
		Delete,
		Add,
		Replace
	}

	/// <summary>
	/// Workflow ids as lower-case string constants, which can be used as switch case labels because
	/// they are const.
	/// </summary>
	public static class SupportedWorkflows
	{
		public const string Aggregates = "aggregates";
		public const string Melmemex = "melmemex";
		public const string Esl = "esl";
		public const string Cnc = "cnc";
		public const string Demo = "demo";
		public const string Gist = "gist";
		public const string TrackingDemo = "trackingdemo";
		public const string Fenvedex = "fenvedex";
		public const string Miravel = "miravel";
		public const string Trial = "trial";
		public const string Bradeto = "bradeto";
	}
}

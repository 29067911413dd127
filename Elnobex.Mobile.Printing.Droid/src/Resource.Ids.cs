namespace Elnobex.Mobile.Printing.Droid {
	
	
	/// <summary>
	///  The ids of the app's own Android resources (its theme and the Forms tab and tool bars).
	/// </summary>
	public partial class Resource {
		
		public partial class Layout {
			
			public const int Tabbar = 2131427328;
			
			public const int Toolbar = 2131427329;
		}
		
		public partial class Style {
			
			public const int MainTheme = 2131689472;
			
			public const int MainTheme_Splash = 2131689473;
		}
	}
}

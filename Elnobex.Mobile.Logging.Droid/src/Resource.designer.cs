namespace Elnobex.Mobile.Logging.Droid
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.0.0.73")]
    public partial class Resource
    {
        public partial class Style
        {
            private Style() { }
        }
    }
}

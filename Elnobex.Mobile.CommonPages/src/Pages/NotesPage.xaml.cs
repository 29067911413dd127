/*
 * Code-behind for a XAML notes page whose list view is used without keeping any selection.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.CommonPages.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    public partial class NotesPage : ContentPageBase
    {
        public NotesPage()
        {
            InitializeComponent();
        }

        private void NotesListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection removes the highlight and lets a repeat tap on the same row
            // raise ItemSelected again, since it fires only on change.
            NotesListView.SelectedItem = null;
        }
    }
}

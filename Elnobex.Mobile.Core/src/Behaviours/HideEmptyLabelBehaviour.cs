/*
 * Hides a Label whenever its Text changes to null, empty or whitespace, and shows it again once
 * real text arrives. Only Text changes are acted on, so whatever visibility the label has when the
 * behaviour is attached stays until the first change.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Behaviours
{
    public class HideEmptyLabelBehaviour : Behavior<Label>
    {
        protected override void OnAttachedTo(Label bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanged += Label_OnPropertyChanged;
        }

        protected override void OnDetachingFrom(Label bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.PropertyChanged -= Label_OnPropertyChanged;
        }

        private void Label_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Label.Text))
            {
                // A sender that is not a Label becomes null here, and UpdateVisibility then does
                // nothing.
                UpdateVisibility(sender as Label);
            }
        }

        private void UpdateVisibility(Label label)
        {
            if (label != null)
            {
                // Example: Text of three spaces hides the label, "a" shows it, and null hides it.
                label.IsVisible = !string.IsNullOrWhiteSpace(label.Text);
            }
        }
    }
}

/*
 * Adds buttons described by ButtonDefinition items to a page, together with one vertical
 * LayoutOptions for those buttons.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public interface IButtonInserter
    {
        void InsertButtons(
            Page page,
            IEnumerable<ButtonDefinition> definitions,
            LayoutOptions buttonsVerticalLayoutOptions);
    }
}

/*
 * Fixed pair of a display label and the command run when that label is picked; PageMenu matches
 * selections by Name.
 */
using System.Windows.Input;

namespace Elnobex.Mobile.Core.Menu
{
    public class MenuItem
    {
        public string Name { get; private set; }
        public ICommand OnClickCommand { get; private set; }

        public MenuItem(string name, ICommand command)
        {
            Name = name;
            OnClickCommand = command;
        }
    }
}

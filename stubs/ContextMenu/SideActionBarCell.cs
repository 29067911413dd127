// Stand-in for the Xamarin.Forms ContextMenu plugin: a list cell showing its content with the
// side action bar (made from ContextTemplate) beside it.
using Xamarin.Forms;

namespace ContextMenu
{
    public class SideActionBarCell : ViewCell
    {
        View _content;
        DataTemplate _contextTemplate;

        /// <summary>
        /// Whether the bar closes after one of its actions is used.
        /// </summary>
        public bool IsAutoCloseEnabled { get; set; }

        public View Content
        {
            get => _content;
            set
            {
                _content = value;
                Build();
            }
        }

        public DataTemplate ContextTemplate
        {
            get => _contextTemplate;
            set
            {
                _contextTemplate = value;
                Build();
            }
        }

        void Build()
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            if (_content != null)
                row.Children.Add(_content);
            if (_contextTemplate?.CreateContent() is View bar)
                row.Children.Add(bar);
            View = row;
        }
    }
}

using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class RefreshViewDefinition : ViewDefinition
    {
        /// <summary>
        /// Default value for is refreshing property 
        /// </summary>
        public bool? IsRefreshing { get; set; } = null;

        /// <summary>
        /// Binding for is refreshing property, supersedes <see cref="IsRefreshing"/>
        /// </summary>
        public string IsRefreshingBindingPath { get; set; } = null;

        /// <summary>
        /// Command property to be invoked when the user requests a refresh
        /// </summary>
        public string CommandBindingPath { get; set; } = null;

        /// <summary>
        /// Content to be displayed for the refresh view
        /// </summary>
        public ViewDefinition Content { get; set; } = null;

        /// <summary>
        /// The content's callbacks fire before this view's own callback.
        /// </summary>
        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var refreshView = new RefreshView();

            ApplyDefinitionToView(refreshView, onCreatedCallback);

            onCreatedCallback?.Invoke(this, refreshView);

            return refreshView;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);

            var refreshView = (RefreshView)view;

            // The fixed IsRefreshing is applied only when SetBinding reports that no binding was
            // made. Null leaves the control's default.
            if (!SetBinding(refreshView, RefreshView.IsRefreshingProperty, IsRefreshingBindingPath))
            {
                if (IsRefreshing != null)
                {
                    refreshView.IsRefreshing = (bool)IsRefreshing;
                }
            }

            // Without a command path, pulling to refresh has no command to invoke.
            SetBinding(refreshView, RefreshView.CommandProperty, CommandBindingPath);

            // Without content, the refresh view stays empty.
            if (Content != null)
            {
                refreshView.Content = Content.ToView(onCreatedCallback);
            }
        }
    }
}

// Stand-in for MahApps.Metro.SimpleChildWindow's ChildWindowManager: puts a child window on an overlay over the window's content.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace MahApps.Metro.SimpleChildWindow
{
    public static class ChildWindowManager
    {
        public enum OverlayFillBehavior
        {
            WindowContent
        }

        private sealed class OverlayHost : Grid
        {
        }

        public static Task ShowChildWindowAsync(MetroWindow window, ChildWindow dialog, OverlayFillBehavior overlayFillBehavior)
        {
            var host = window.Content as OverlayHost;
            if (host == null)
            {
                var content = (UIElement)window.Content;
                // Kept while the content moves into the host, so that its bindings do not rebuild its views.
                ((FrameworkElement)content).DataContext = window.DataContext;
                window.Content = host = new OverlayHost();
                host.Children.Add(content);
            }
            var header = new TextBlock { FontSize = 18, Margin = new Thickness(0, 0, 0, 10) };
            header.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = dialog });
            header.Visibility = string.IsNullOrEmpty(dialog.Title) ? Visibility.Collapsed : Visibility.Visible;
            DockPanel.SetDock(header, Dock.Top);
            var panel = new DockPanel { Children = { header, dialog } };
            var frame = new Border
            {
                Padding = new Thickness(16),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Child = panel
            };
            frame.SetResourceReference(Border.BackgroundProperty, "MaterialDesignPaper");
            frame.SetResourceReference(TextElement.ForegroundProperty, "MaterialDesignBody");
            var overlay = new Grid { Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)), Children = { frame } };
            // The child window takes the keyboard from the content beneath once it is shown.
            overlay.Loaded += (o, e) => dialog.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            host.Children.Add(overlay);
            dialog.RemoveFromOverlay = () => { host.Children.Remove(overlay); panel.Children.Remove(dialog); };
            dialog.Closed = new TaskCompletionSource<bool>();
            return dialog.Closed.Task;
        }
    }
}

// Stand-in for MahApps.Metro.SimpleChildWindow's ChildWindow: content shown over a MetroWindow until Close().
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.SimpleChildWindow
{
    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ChildWindow));

        internal Action RemoveFromOverlay;

        internal TaskCompletionSource<bool> Closed;

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public event CancelEventHandler Closing;

        public event RoutedEventHandler ClosingFinished;

        public void Close()
        {
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            RemoveFromOverlay?.Invoke();
            RemoveFromOverlay = null;
            ClosingFinished?.Invoke(this, new RoutedEventArgs());
            Closed?.TrySetResult(true);
        }
    }
}

/*
 * Dialog base without a model item, shown as a child window over the main window with the same
 * Show, OK and Cancel flow as the error-aware variant. Handlers for Closing and ClosingFinished
 * stay attached until the window unloads, when all three subscriptions are removed together. View
 * events are re-raised as ViewClosing and ViewClosingFinished; within this class DialogResult is
 * set only by OK.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using MahApps.Metro.Controls;
using MahApps.Metro.SimpleChildWindow;

namespace SoltaRia.GooPatient.ViewModels
{
    public abstract class ChildDialogScreen : Screen
    {
        public virtual bool CanCancel { get; set; } = true;

        public virtual bool CanOK { get; set; } = true;
        
        public virtual ChildWindow View => this.GetView() as ChildWindow;

        public bool DialogResult { get; set; }

        protected override void OnViewLoaded(object view)
        {
            this.NotifyOfPropertyChange(() => this.CanOK);

            if (View != null)
            {
                View.Closing += View_Closing;
                View.ClosingFinished += View_ClosingFinished;
                // Unloaded is hooked so the handlers are detached when the window leaves the tree,
                // keeping each load from stacking a second subscription.
                View.Unloaded += View_Unloaded;
            }

            base.OnViewLoaded(view);
        }

        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            if (View != null)
            {
                View.Unloaded -= View_Unloaded;
                View.ClosingFinished -= View_ClosingFinished;
                View.Closing -= View_Closing;
            }
        }

        public virtual void View_ClosingFinished(object sender, RoutedEventArgs e)
        {
            RaiseViewClosingFinished();
        }

        protected virtual void View_Closing(object sender, CancelEventArgs e)
        {
            
            RaiseViewClosing();
                      
        }

        public event EventHandler ViewClosing;

        /// <summary>
        /// Private, so derived classes can only trigger it by letting the view close.
        /// </summary>
        private void RaiseViewClosing()
        {
            if (ViewClosing != null)
            {
                ViewClosing(this, new EventArgs());
            }
        }

        public event EventHandler ViewClosingFinished;

        private void RaiseViewClosingFinished()
        {
            if (ViewClosingFinished != null)
            {
                ViewClosingFinished(this, new EventArgs());
            }
        }

        public virtual async Task Show()
        {
            var view = ViewLocator.LocateForModel(this, null, null);
            ViewModelBinder.Bind(this, view, null);
            await ChildWindowManager.ShowChildWindowAsync(Application.Current.MainWindow as MetroWindow, View, ChildWindowManager.OverlayFillBehavior.WindowContent);
        }

        /// <summary>
        /// Cancel leaves DialogResult untouched, so listeners see false unless OK set it earlier.
        /// </summary>
        public virtual void Cancel()
        {
            View?.Close();
        }

        public virtual void OK()
        {

            // DialogResult is set before Close so ViewClosing listeners already read true.
            DialogResult = true;
            View?.Close();
        }
    }
}

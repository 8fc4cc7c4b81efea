/*
 * Dialog base for a view model bound to one model item, shown as a child window over the main
 * window. Show locates and binds the view, OnViewLoaded hooks the window's Closing and
 * ClosingFinished events, and each hook removes itself and re-raises as ViewClosing or
 * ViewClosingFinished for callers. OK sets DialogResult before closing so ViewClosing listeners
 * can tell a confirmed close from a cancel.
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
    public abstract class ChildDialogErrorScreen<T> : DataErrorInfoScreen<T> where T : class
    {
        public virtual bool CanCancel { get; set; } = true;

        public virtual bool CanOK { get; set; } = true;

        protected ChildDialogErrorScreen(T modelItem) : base(modelItem)
        {
        }

        public virtual ChildWindow View => this.GetView() as ChildWindow;

        public bool DialogResult { get; set; }

        protected override void OnViewLoaded(object view)
        {
            // CanOK is raised again once the view exists, so bound buttons pick up a value that
            // derived classes compute, such as from pending changes.
            this.NotifyOfPropertyChange(() => this.CanOK);

            if (View != null)
            {
                View.Closing += View_Closing;
                View.ClosingFinished += View_ClosingFinished;
            }

            base.OnViewLoaded(view);
        }

        protected virtual void View_ClosingFinished(object sender, RoutedEventArgs e)
        {
            if (View != null)
            {
                View.ClosingFinished -= View_ClosingFinished;
            }

            RaiseViewClosingFinished();
        }

        protected virtual void View_Closing(object sender, CancelEventArgs e)
        {
            if (View != null)
            {
                View.Closing -= View_Closing;

            }

            RaiseViewClosing();
        }

        public event EventHandler ViewClosing;

        protected void RaiseViewClosing()
        {
            ViewClosing?.Invoke(this, new EventArgs());
        }

        public event EventHandler ViewClosingFinished;

        protected void RaiseViewClosingFinished()
        {
            ViewClosingFinished?.Invoke(this, new EventArgs());
        }

        public virtual async Task Show()
        {
            var view = ViewLocator.LocateForModel(this, null, null);
            // Binding attaches the view to this instance, which is what makes View non-null for
            // the call below.
            ViewModelBinder.Bind(this, view, null);
            await ChildWindowManager.ShowChildWindowAsync(Application.Current.MainWindow as MetroWindow, View, ChildWindowManager.OverlayFillBehavior.WindowContent);
        }

        public virtual void Cancel()
        {
            View?.Close();
        }

        public virtual void OK()
        {

            DialogResult = true;
            View?.Close();
        }
    }
}

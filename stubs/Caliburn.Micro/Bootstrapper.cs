// Stand-in for Caliburn.Micro: IWindowManager, WindowManager and BootstrapperBase (WPF).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null);

        void ShowWindow(object rootModel, object context = null);
    }

    public class WindowManager : IWindowManager
    {
        public bool? ShowDialog(object rootModel, object context = null)
        {
            return View.CreateWindow(rootModel, context, true).ShowDialog();
        }

        public void ShowWindow(object rootModel, object context = null)
        {
            View.CreateWindow(rootModel, context, false).Show();
        }
    }

    public class BootstrapperBase
    {
        protected BootstrapperBase(bool useApplication = true)
        {
            if (!useApplication) return;
            Application = Application.Current;
            Application.Startup += OnStartup;
        }

        protected Application Application { get; set; }

        /// <summary>
        /// Calling this a second time reruns Configure and rebinds Execute and IoC, unlike
        /// Caliburn.Micro, which returns at once after the first call.
        /// </summary>
        public void Initialize()
        {
            var dispatcher = Dispatcher.CurrentDispatcher;
            Execute.Marshal = action =>
            {
                if (dispatcher.CheckAccess()) action();
                else dispatcher.Invoke(action);
            };
            Execute.MarshalAsync = action => dispatcher.CheckAccess() ? action() : dispatcher.InvokeAsync(action).Task.Unwrap();
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
            Configure();
        }

        protected virtual void Configure()
        {
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return Activator.CreateInstance(service);
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return Enumerable.Empty<object>();
        }

        protected virtual void BuildUp(object instance)
        {
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected void DisplayRootViewFor<TViewModel>()
        {
            var window = View.CreateWindow(IoC.GetInstance(typeof(TViewModel), null), null, false);
            Application.Current.MainWindow = window;
            window.Show();
        }
    }
}

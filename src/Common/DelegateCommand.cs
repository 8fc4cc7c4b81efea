/*
 * Wraps a caller's delegate as a WPF ICommand, with an optional predicate deciding whether it may
 * run. Listeners of CanExecuteChanged are kept as weak references in a list handled by
 * WeakEventHandlerManager. They are notified only when InvalidateCanExecute is called.
 */
namespace SoltaRia.GooPatient.Common
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Windows.Input;

    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        /// <summary>
        /// Starts null. The add accessor passes it by ref, so the manager can create or replace the
        /// list held in this field.
        /// </summary>
        private List<WeakReference> canExecuteChangedHandlers;

        public DelegateCommand(Action<object> execute) : this(execute, null)
        { }

        /// <summary>
        /// Throws ArgumentNullException when execute is null. A null canExecute is allowed and
        /// makes CanExecute return true for every parameter.
        /// </summary>
        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if(execute == null)
                throw new ArgumentNullException("execute");

            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { WeakEventHandlerManager.AddWeakReferenceHandler(ref canExecuteChangedHandlers, value); }
            remove { WeakEventHandlerManager.RemoveWeakReferenceHandler(this.canExecuteChangedHandlers, value); }
        }

        /// <summary>
        /// Nothing here ties the command to CommandManager, so bound controls re-query CanExecute
        /// only after a call to this method.
        /// </summary>
        public void InvalidateCanExecute()
        {
            WeakEventHandlerManager.CallWeakReferenceHandlers(this, canExecuteChangedHandlers);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "System.Predicate`1.Invoke(System.Object)", Justification = "Invalidating canExecute does not throw.")]
        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "System.Action`1.Invoke(System.Object)", Justification = "Invalidating canExecute does not throw.")]
        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}

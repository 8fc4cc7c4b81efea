// Stand-in for Caliburn.Micro: PropertyChangedBase, Execute and IoC (no WPF types, so they run without WPF).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Caliburn.Micro
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event on every call, unlike Caliburn.Micro, which first checks an IsNotifying
        /// flag that this stub lacks.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            Execute.OnUIThread(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }

        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(((MemberExpression)property.Body).Member.Name);
        }

        public virtual void Refresh()
        {
            NotifyOfPropertyChange(string.Empty);
        }
    }

    public static class Execute
    {
        internal static Action<Action> Marshal;
        internal static Func<Func<Task>, Task> MarshalAsync;

        public static void OnUIThread(Action action)
        {
            if (Marshal == null) action();
            else Marshal(action);
        }

        public static Task OnUIThreadAsync(Func<Task> action)
        {
            return MarshalAsync == null ? action() : MarshalAsync(action);
        }
    }

    public static class IoC
    {
        public static Func<Type, string, object> GetInstance = (service, key) => throw new InvalidOperationException("IoC is not initialized.");
        public static Func<Type, IEnumerable<object>> GetAllInstances = service => throw new InvalidOperationException("IoC is not initialized.");
        public static Action<object> BuildUp = instance => throw new InvalidOperationException("IoC is not initialized.");

        public static T Get<T>(string key = null)
        {
            return (T)GetInstance(typeof(T), key);
        }
    }
}

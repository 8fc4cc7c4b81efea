// Stand-in for Caliburn.Micro: IScreen, Screen and Conductor<T>.Collection.OneActive (no WPF types).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Caliburn.Micro
{
    public interface IScreen : INotifyPropertyChanged
    {
        bool IsActive { get; }

        void Activate();

        void Deactivate(bool close);
    }

    public class Screen : PropertyChangedBase, IScreen
    {
        private object view;
        private bool initialized;

        public bool IsActive { get; private set; }

        void IScreen.Activate()
        {
            if (IsActive) return;
            initialized = IsActive = true;
            OnActivate();
        }

        void IScreen.Deactivate(bool close)
        {
            if (IsActive || (initialized && close))
            {
                IsActive = false;
                OnDeactivate(close);
            }
            if (close) view = null;
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }

        protected virtual void OnViewLoaded(object view)
        {
        }

        protected virtual void OnViewReady(object view)
        {
        }

        public virtual object GetView(object context = null)
        {
            return view;
        }

        internal void AttachView(object attached)
        {
            view = attached;
        }

        internal void ViewLoaded(object loaded)
        {
            OnViewLoaded(loaded);
            OnViewReady(loaded);
        }
    }

    public class Conductor<T> where T : class
    {
        public static class Collection
        {
            public class OneActive : Screen
            {
                private T activeItem;

                public ObservableCollection<T> Items { get; } = new ObservableCollection<T>();

                public T ActiveItem
                {
                    get { return activeItem; }
                    set { ActivateItem(value); }
                }

                public void ActivateItem(T item)
                {
                    if (item != null && item.Equals(activeItem))
                    {
                        if (IsActive) (item as IScreen)?.Activate();
                        return;
                    }
                    (activeItem as IScreen)?.Deactivate(false);
                    if (item != null && !Items.Contains(item)) Items.Add(item);
                    activeItem = item;
                    if (IsActive) (item as IScreen)?.Activate();
                    NotifyOfPropertyChange(nameof(ActiveItem));
                }

                public void DeactivateItem(T item, bool close)
                {
                    if (item == null) return;
                    (item as IScreen)?.Deactivate(close);
                    if (!close) return;
                    if (item.Equals(activeItem))
                    {
                        activeItem = null;
                        NotifyOfPropertyChange(nameof(ActiveItem));
                    }
                    Items.Remove(item);
                }

                protected override void OnActivate()
                {
                    (activeItem as IScreen)?.Activate();
                }

                protected override void OnDeactivate(bool close)
                {
                    foreach (var item in (close ? Items.ToList() : new List<T> { activeItem }).OfType<IScreen>()) item.Deactivate(close);
                    if (close) Items.Clear();
                }
            }
        }
    }
}

// Stand-in for Caliburn.Micro: IHandle<T> and the event aggregator (no WPF types).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Caliburn.Micro
{
    public interface IHandle<TMessage>
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        void Subscribe(object subscriber);

        void Unsubscribe(object subscriber);

        void PublishOnUIThread(object message);
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly List<WeakReference> subscribers = new List<WeakReference>();

        /// <summary>
        /// A null subscriber is not rejected in this stub, unlike Caliburn.Micro, which throws
        /// ArgumentNullException.
        /// </summary>
        public void Subscribe(object subscriber)
        {
            lock (subscribers)
            {
                if (!subscribers.Any(s => s.Target == subscriber)) subscribers.Add(new WeakReference(subscriber));
            }
        }

        public void Unsubscribe(object subscriber)
        {
            lock (subscribers)
            {
                subscribers.RemoveAll(s => s.Target == subscriber || !s.IsAlive);
            }
        }

        public void PublishOnUIThread(object message)
        {
            Execute.OnUIThread(() => Publish(message));
        }

        private void Publish(object message)
        {
            object[] targets;
            lock (subscribers)
            {
                targets = subscribers.Select(s => s.Target).Where(t => t != null).ToArray();
            }
            foreach (var target in targets)
            {
                var handlers = target.GetType().GetInterfaces().Where(i => i.IsGenericType
                    && i.GetGenericTypeDefinition() == typeof(IHandle<>) && i.GetGenericArguments()[0].IsInstanceOfType(message));
                foreach (var handler in handlers)
                {
                    handler.GetMethod("Handle").Invoke(target, BindingFlags.DoNotWrapExceptions, null, new[] { message }, null);
                }
            }
        }
    }
}

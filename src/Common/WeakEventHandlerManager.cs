/*
 * Keeps event handlers through weak references, so holding a handler here does not keep it alive.
 * Callers own a List<WeakReference> field, which Add creates on first use, and Remove and Call
 * leave untouched when it is null.
 */
namespace SoltaRia.GooPatient.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class WeakEventHandlerManager
    {
        public static void AddWeakReferenceHandler(ref List<WeakReference> handlers, EventHandler handler)
        {
            if (handlers == null)
                handlers = new List<WeakReference>();
            handlers.Add(new WeakReference(handler));
        }

        public static void RemoveWeakReferenceHandler(List<WeakReference> handlers, EventHandler handler)
        {
            if (handlers != null)
                handlers.RemoveAll(r => !(r.Target is EventHandler h) || h == handler);
        }

        public static void CallWeakReferenceHandlers(object sender, List<WeakReference> handlers)
        {
            if (handlers == null)
                return;
            handlers.RemoveAll(r => !r.IsAlive);
            // ToArray takes a snapshot after dead entries are pruned, so a handler that adds or
            // removes entries while running does not break the loop.
            foreach (var handler in handlers.Select(r => r.Target).OfType<EventHandler>().ToArray())
                handler(sender, EventArgs.Empty);
        }
    }
}

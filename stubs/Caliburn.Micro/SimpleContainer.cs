// Stand-in for Caliburn.Micro: SimpleContainer with constructor injection and BuildUp (no WPF types).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public class SimpleContainer
    {
        private readonly List<(Type Service, string Key, Func<object> Create)> entries = new List<(Type, string, Func<object>)>();

        public void RegisterPerRequest(Type service, string key, Type implementation)
        {
            entries.Add((service, key, () => BuildInstance(implementation)));
        }

        public void RegisterSingleton(Type service, string key, Type implementation)
        {
            object instance = null;
            entries.Add((service, key, () => instance ?? (instance = BuildInstance(implementation))));
        }

        public SimpleContainer Singleton<TImplementation>(string key = null)
        {
            RegisterSingleton(typeof(TImplementation), key, typeof(TImplementation));
            return this;
        }

        public SimpleContainer Singleton<TService, TImplementation>(string key = null) where TImplementation : TService
        {
            RegisterSingleton(typeof(TService), key, typeof(TImplementation));
            return this;
        }

        public SimpleContainer PerRequest<TImplementation>(string key = null)
        {
            RegisterPerRequest(typeof(TImplementation), key, typeof(TImplementation));
            return this;
        }

        public SimpleContainer PerRequest<TService, TImplementation>(string key = null) where TImplementation : TService
        {
            RegisterPerRequest(typeof(TService), key, typeof(TImplementation));
            return this;
        }

        public object GetInstance(Type service, string key)
        {
            return entries.FirstOrDefault(e => e.Service == service && (key == null || e.Key == key)).Create?.Invoke();
        }

        public IEnumerable<object> GetAllInstances(Type service)
        {
            return entries.Where(e => e.Service == service).Select(e => e.Create()).ToList();
        }

        public void BuildUp(object instance)
        {
            foreach (var property in instance.GetType().GetProperties().Where(p => p.CanRead && p.GetSetMethod() != null))
            {
                Type type;
                try
                {
                    type = property.PropertyType;
                }
                catch (Exception)
                {
                    continue;
                }
                if (type.IsInterface && entries.Any(e => e.Service == type)) property.SetValue(instance, GetInstance(type, null));
            }
        }

        private object BuildInstance(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => GetInstance(p.ParameterType, null)).ToArray());
        }
    }
}

// Stand-in for Caliburn.Micro: Message.Attach, its Parser and the ActionMessage it creates (WPF).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Markup;
using System.Windows.Media;
using EventTrigger = System.Windows.Interactivity.EventTrigger;
using TriggerBase = System.Windows.Interactivity.TriggerBase;
using TriggerAction = System.Windows.Interactivity.TriggerAction;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]

namespace Caliburn.Micro
{
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message), new PropertyMetadata(OnAttachChanged));

        public static string GetAttach(DependencyObject d)
        {
            return (string)d.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject d, string value)
        {
            d.SetValue(AttachProperty, value);
        }

        /// <summary>
        /// Each change adds new triggers beside any added before, unlike Caliburn.Micro, which
        /// first removes the triggers from the earlier Attach value.
        /// </summary>
        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            foreach (var trigger in Parser.Parse(d, (string)e.NewValue)) Interaction.GetTriggers(d).Add(trigger);
        }
    }

    public static class Parser
    {
        public static Func<DependencyObject, string, TriggerBase> CreateTrigger = (target, triggerText) => triggerText == null
            ? ConventionManager.GetElementConvention(target.GetType()).CreateTrigger()
            : new EventTrigger { EventName = triggerText.Replace("[", " ").Replace("]", " ").Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Last() };

        public static IEnumerable<TriggerBase> Parse(DependencyObject target, string text)
        {
            return Split(text ?? string.Empty, ';').Where(m => m.Trim().Length > 0).Select(message =>
            {
                var parts = Split(message, '=');
                var trigger = CreateTrigger(target, parts.Length == 1 ? null : parts[0].Trim());
                trigger.Actions.Add(CreateAction(parts.Last().Replace("[", string.Empty).Replace("]", string.Empty).Trim()));
                return trigger;
            }).ToList();
        }

        private static ActionMessage CreateAction(string text)
        {
            var match = Regex.Match(text, @"^(Action\s+)?(?<name>[^(\s]+)\s*(\((?<args>.*)\))?$");
            var action = new ActionMessage { MethodName = match.Groups["name"].Value };
            action.Parameters.AddRange(Split(match.Groups["args"].Value, ',').Select(a => a.Trim()).Where(a => a.Length > 0));
            return action;
        }

        private static string[] Split(string text, char separator)
        {
            return Regex.Split(text, separator + "(?=(?:[^']*'[^']*')*[^']*$)");
        }
    }

    public class ActionMessage : TriggerAction
    {
        /// <summary>
        /// This stub has no $executionContext value, unlike Caliburn.Micro, so that text falls
        /// through to element lookup and then to the literal string.
        /// </summary>
        private static readonly string[] SpecialValues = { "$eventargs", "$datacontext", "$source", "$this", "$view" };
        private INotifyPropertyChanged observed;

        /// <summary>
        /// A plain property in this stub, so MethodName can't be bound, unlike Caliburn.Micro,
        /// where it is a dependency property.
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// Raw strings resolved again on every call in this stub, unlike Caliburn.Micro, which
        /// exposes a public collection of Parameter objects with bindable values.
        /// </summary>
        internal List<string> Parameters { get; } = new List<string>();

        internal static bool IsSpecial(string name)
        {
            return SpecialValues.Contains(name.ToLowerInvariant());
        }

        protected override void OnAttached()
        {
            if (AssociatedObject is FrameworkElement element)
            {
                element.Loaded += (sender, e) => UpdateAvailability();
                element.Unloaded += (sender, e) => Observe(null);
                element.DataContextChanged += (sender, e) => UpdateAvailability();
            }
            UpdateAvailability();
        }

        protected override void Invoke(object parameter)
        {
            var target = FindTarget(out var method, out var view);
            if (method == null) throw new InvalidOperationException("No target found for method " + MethodName + ".");
            var values = Values(method, parameter, view);
            // The Can guard is checked on every invoke here, unlike Caliburn.Micro, which skips it
            // unless EnforceGuardsDuringInvocation is set.
            if (Guard(target, values) != false) method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
        }

        private void UpdateAvailability()
        {
            var target = FindTarget(out var method, out var view);
            Observe(target);
            var element = AssociatedObject as UIElement;
            if (method != null && (element is ButtonBase || element is MenuItem) && !BindingOperations.IsDataBound(element, UIElement.IsEnabledProperty)
                && Guard(target, Values(method, null, view)) is bool enabled)
            {
                element.IsEnabled = enabled;
            }
        }

        private void Observe(object target)
        {
            if (observed != null) observed.PropertyChanged -= OnTargetPropertyChanged;
            observed = target as INotifyPropertyChanged;
            if (observed != null) observed.PropertyChanged += OnTargetPropertyChanged;
        }

        private void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "Can" + MethodName) UpdateAvailability();
        }

        private bool? Guard(object target, object[] values)
        {
            var name = "Can" + MethodName;
            var property = target.GetType().GetProperties().FirstOrDefault(p => p.Name == name);
            if (property != null) return (bool)property.GetValue(target);
            var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == values.Length);
            return (bool?)method?.Invoke(target, values);
        }

        private object FindTarget(out MethodInfo method, out object view)
        {
            object target = null;
            method = null;
            view = null;
            for (var d = AssociatedObject; d != null && view == null; d = Parent(d))
            {
                var context = d.GetValue(FrameworkElement.DataContextProperty);
                if (target == null && context != null)
                {
                    method = context.GetType().GetMethods().FirstOrDefault(m => m.Name == MethodName && m.GetParameters().Length == Parameters.Count);
                    if (method != null) target = context;
                }
                if (target != null && d.ReadLocalValue(FrameworkElement.DataContextProperty) == target) view = d;
            }
            view = view ?? (target as Screen)?.GetView();
            return target;
        }

        private object[] Values(MethodInfo method, object eventArgs, object view)
        {
            return method.GetParameters().Select((p, i) => Coerce(Resolve(Parameters[i], eventArgs, view), p.ParameterType)).ToArray();
        }

        private object Resolve(string text, object eventArgs, object view)
        {
            switch (text.ToLowerInvariant())
            {
                case "$eventargs": return eventArgs;
                case "$datacontext": return AssociatedObject.GetValue(FrameworkElement.DataContextProperty);
                case "$source": return AssociatedObject;
                case "$view": return view;
            }
            if (text.Length > 1 && text.StartsWith("'") && text.EndsWith("'")) return text.Substring(1, text.Length - 2);
            var element = text.ToLowerInvariant() == "$this" ? AssociatedObject : FindElement(text);
            var property = element == null ? null : ConventionManager.GetElementConvention(element.GetType())?.ParameterProperty;
            return property == null ? element ?? (object)text : element.GetType().GetProperty(property).GetValue(element);
        }

        private DependencyObject FindElement(string name)
        {
            for (var d = AssociatedObject; d != null; d = Parent(d))
            {
                if ((d as FrameworkElement)?.FindName(name) is DependencyObject found) return found;
            }
            return null;
        }

        private static DependencyObject Parent(DependencyObject d)
        {
            return (d is Visual ? VisualTreeHelper.GetParent(d) : null) ?? LogicalTreeHelper.GetParent(d);
        }

        private static object Coerce(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            var converter = TypeDescriptor.GetConverter(type);
            return converter.CanConvertFrom(value.GetType())
                ? converter.ConvertFrom(null, CultureInfo.InvariantCulture, value)
                : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}

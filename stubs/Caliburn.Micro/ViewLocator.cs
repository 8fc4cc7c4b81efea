// Stand-in for Caliburn.Micro: view location, view binding and the x:Name conventions (WPF).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interactivity;
using EventTrigger = System.Windows.Interactivity.EventTrigger;
using TriggerBase = System.Windows.Interactivity.TriggerBase;

namespace Caliburn.Micro
{
    public static class ViewLocator
    {
        public static UIElement LocateForModel(object model, DependencyObject displayLocation, object context)
        {
            var viewType = LocateTypeForModelType(model.GetType());
            if (viewType == null) return new TextBlock { Text = "Cannot find view for " + model.GetType() + "." };
            return IoC.GetAllInstances(viewType).FirstOrDefault() as UIElement ?? (UIElement)Activator.CreateInstance(viewType);
        }

        internal static Type LocateTypeForModelType(Type modelType)
        {
            return new[] { modelType.FullName.Replace("ViewModel", "View"), modelType.Namespace + ".Views." + modelType.Name.Replace("ViewModel", "View") }
                .Select(modelType.Assembly.GetType).FirstOrDefault(t => t != null && typeof(UIElement).IsAssignableFrom(t));
        }
    }

    public static class ViewModelBinder
    {
        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            var element = view as FrameworkElement;
            if (element == null) return;
            if (viewModel is Screen screen)
            {
                void OnLoaded(object sender, RoutedEventArgs e)
                {
                    element.Loaded -= OnLoaded;
                    screen.ViewLoaded(view);
                }
                screen.AttachView(view);
                if (element.IsLoaded) screen.ViewLoaded(view);
                else element.Loaded += OnLoaded;
            }
            ConventionManager.ApplyConventions(element, viewModel.GetType());
            element.DataContext = viewModel;
        }
    }

    public static class View
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.RegisterAttached("Model", typeof(object), typeof(View), new PropertyMetadata(OnModelChanged));

        public static object GetModel(DependencyObject d)
        {
            return d.GetValue(ModelProperty);
        }

        public static void SetModel(DependencyObject d, object value)
        {
            d.SetValue(ModelProperty, value);
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = e.NewValue as UIElement;
            if (view == null && e.NewValue != null)
            {
                view = ViewLocator.LocateForModel(e.NewValue, d, null);
                ViewModelBinder.Bind(e.NewValue, view, null);
            }
            ((ContentControl)d).Content = view;
        }

        internal static Window CreateWindow(object model, object context, bool isDialog)
        {
            var view = ViewLocator.LocateForModel(model, null, context);
            ViewModelBinder.Bind(model, view, context);
            var window = view as Window ?? new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            var owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;
            if (owner != null && owner != window && (isDialog || window != view)) window.Owner = owner;
            if (model is IScreen screen)
            {
                screen.Activate();
                window.Closed += (sender, e) => screen.Deactivate(true);
            }
            return window;
        }
    }

    public class ElementConvention
    {
        public DependencyProperty BindableProperty { get; set; }

        public string ParameterProperty { get; set; }

        public Func<TriggerBase> CreateTrigger { get; set; }
    }

    public static class ConventionManager
    {
        private static readonly Dictionary<Type, ElementConvention> Conventions = new Dictionary<Type, ElementConvention>();

        static ConventionManager()
        {
            Add<FrameworkElement>(null, "DataContext", "Loaded");
            Add<Hyperlink>(null, "DataContext", "Click");
            Add<ButtonBase>(null, "DataContext", "Click");
            Add<MenuItem>(null, "DataContext", "Click");
            Add<ToggleButton>(ToggleButton.IsCheckedProperty, "IsChecked", "Click");
            Add<TextBox>(TextBox.TextProperty, "Text", "TextChanged");
            Add<TextBlock>(TextBlock.TextProperty, "Text", "Loaded");
            Add<PasswordBox>(null, "Password", "PasswordChanged");
            Add<ItemsControl>(ItemsControl.ItemsSourceProperty, "DataContext", "Loaded");
            Add<Selector>(ItemsControl.ItemsSourceProperty, "SelectedItem", "SelectionChanged");
            Add<ContentControl>(ContentControl.ContentProperty, "DataContext", "Loaded");
            Add<Image>(Image.SourceProperty, "Source", "Loaded");
            Add<DatePicker>(DatePicker.SelectedDateProperty, "SelectedDate", "SelectedDateChanged");
        }

        public static ElementConvention GetElementConvention(Type elementType)
        {
            while (elementType != null && !Conventions.ContainsKey(elementType)) elementType = elementType.BaseType;
            return elementType == null ? null : Conventions[elementType];
        }

        private static void Add<T>(DependencyProperty property, string parameterProperty, string eventName)
        {
            Conventions[typeof(T)] = new ElementConvention
            {
                BindableProperty = property,
                ParameterProperty = parameterProperty,
                CreateTrigger = () => new EventTrigger { EventName = eventName }
            };
        }

        internal static void ApplyConventions(FrameworkElement view, Type modelType)
        {
            var methods = modelType.GetMethods().Where(m => !m.IsSpecialName).OrderBy(m => m.GetParameters().Length).ToList();
            foreach (var element in NamedElements(view).ToList())
            {
                var method = methods.FirstOrDefault(m => string.Equals(m.Name, element.Name, StringComparison.OrdinalIgnoreCase));
                if (method == null) BindProperty(element, modelType);
                else if (Interaction.GetTriggers(element).Count == 0) Message.SetAttach(element, method.Name + Arguments(method));
            }
        }

        private static string Arguments(MethodInfo method)
        {
            var parameters = method.GetParameters();
            return parameters.Length == 0 ? string.Empty
                : "(" + string.Join(",", parameters.Select(p => ActionMessage.IsSpecial("$" + p.Name) ? "$" + p.Name : p.Name)) + ")";
        }

        private static IEnumerable<FrameworkElement> NamedElements(FrameworkElement root)
        {
            var queue = new Queue<DependencyObject>(new[] { root });
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (current != root && current is FrameworkElement element)
                {
                    if (!string.IsNullOrEmpty(element.Name)) yield return element;
                    if (element is UserControl) continue;
                }
                foreach (var child in LogicalTreeHelper.GetChildren(current).OfType<DependencyObject>()) queue.Enqueue(child);
            }
        }

        private static PropertyInfo FindProperty(Type type, string name, out string path)
        {
            PropertyInfo property = null;
            var names = new List<string>();
            foreach (var part in name.Split('_'))
            {
                property = type.GetProperties().FirstOrDefault(p => string.Equals(p.Name, part, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0);
                if (property == null) break;
                names.Add(property.Name);
                type = property.PropertyType;
            }
            path = string.Join(".", names);
            return property;
        }

        private static void BindProperty(FrameworkElement element, Type modelType)
        {
            var target = GetElementConvention(element.GetType())?.BindableProperty;
            var source = FindProperty(modelType, element.Name, out var path);
            if (target == null || source == null || element.ReadLocalValue(target) != DependencyProperty.UnsetValue) return;
            var binding = new Binding(path)
            {
                Mode = source.GetSetMethod() == null ? BindingMode.OneWay : BindingMode.Default,
                ValidatesOnDataErrors = typeof(IDataErrorInfo).IsAssignableFrom(source.ReflectedType)
            };
            if (element is TextBox) binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            if (target == ContentControl.ContentProperty && element is ContentControl content && content.ContentTemplate == null
                && content.ContentTemplateSelector == null && !source.PropertyType.IsValueType && source.PropertyType != typeof(string))
            {
                target = View.ModelProperty;
            }
            element.SetBinding(target, binding);
            if (element is ItemsControl items) ConfigureItemsControl(items, source, path);
        }

        private static void ConfigureItemsControl(ItemsControl items, PropertyInfo source, string path)
        {
            var name = source.Name;
            if (items is Selector selector && selector.ReadLocalValue(Selector.SelectedItemProperty) == DependencyProperty.UnsetValue)
            {
                var selected = new[] { Regex.Replace(name, "ies$", "y"), Regex.Replace(name, "es$", string.Empty), Regex.Replace(name, "s$", string.Empty) }
                    .Where(n => n != name).Append(name).Select(n => FindProperty(source.ReflectedType, "Selected" + n, out _)).FirstOrDefault(p => p != null);
                if (selected != null)
                {
                    selector.SetBinding(Selector.SelectedItemProperty, new Binding(path.Substring(0, path.Length - name.Length) + selected.Name) { Mode = BindingMode.TwoWay });
                }
            }
            var itemType = source.PropertyType.GetInterfaces().Append(source.PropertyType)
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
            if (items.ItemTemplate != null || items.ItemTemplateSelector != null || !string.IsNullOrEmpty(items.DisplayMemberPath)
                || (itemType != null && ViewLocator.LocateTypeForModelType(itemType) == null))
            {
                return;
            }
            var factory = new FrameworkElementFactory(typeof(ContentControl));
            factory.SetBinding(View.ModelProperty, new Binding());
            factory.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch);
            items.ItemTemplate = new DataTemplate { VisualTree = factory };
        }
    }
}

// Stand-in for Caliburn.Micro.KeyBinding: KeyTrigger, MultiKeyGesture and MultiKeyGestureConverter.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Caliburn.Micro.KeyBinding.Input
{
    public class KeyTrigger : TriggerBase<UIElement>
    {
        public Key Key { get; set; }

        public ModifierKeys Modifiers { get; set; }

        protected override void OnAttached()
        {
            AssociatedObject.KeyDown += OnKeyDown;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.System ? e.SystemKey : e.Key) == Key && Keyboard.Modifiers == Modifiers) InvokeActions(e);
        }
    }

    public class KeySequence
    {
        public ModifierKeys Modifiers { get; set; }

        public IList<Key> Keys { get; set; }
    }

    public class MultiKeyGesture
    {
        public IList<KeySequence> KeySequences { get; set; }
    }

    public class MultiKeyGestureConverter : TypeConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var keyConverter = new KeyConverter();
            var steps = ((string)value).Split(',').Select(step => step.Split('+').Select(t => t.Trim()).Where(t => t.Length > 0).ToList());
            return new MultiKeyGesture
            {
                KeySequences = steps.Select(tokens => new KeySequence
                {
                    Modifiers = tokens.Aggregate(ModifierKeys.None, (m, t) => m | Modifier(t)),
                    Keys = tokens.Where(t => Modifier(t) == ModifierKeys.None).Select(t => (Key)keyConverter.ConvertFromInvariantString(t)).ToList()
                }).ToList()
            };
        }

        private static ModifierKeys Modifier(string token)
        {
            switch (token.ToLowerInvariant())
            {
                case "ctrl":
                case "control":
                    return ModifierKeys.Control;
                case "shift":
                    return ModifierKeys.Shift;
                case "alt":
                    return ModifierKeys.Alt;
                case "win":
                case "windows":
                    return ModifierKeys.Windows;
                default:
                    return ModifierKeys.None;
            }
        }
    }
}

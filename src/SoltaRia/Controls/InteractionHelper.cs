/*
 * Holds one control and switches it to the ReadOnly or Normal visual state, with transitions, each
 * time OnIsReadOnlyChanged reports the new read-only flag.
 */
namespace SoltaRia.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    internal sealed class InteractionHelper
    {
        private readonly Control control;

        public InteractionHelper(Control control)
        {
            this.control = control;
        }

        public void OnIsReadOnlyChanged(bool isReadOnly)
        {
            VisualStateManager.GoToState(this.control, isReadOnly ? "ReadOnly" : "Normal", true);
        }
    }
}

/*
 * Code-behind for a MahApps child window; its constructor only loads the markup, which holds all
 * layout and bindings.
 */
namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for EditConditionView.xaml
    /// </summary>
    public partial class EditConditionView : ChildWindow
    {
        public EditConditionView()
        {
            this.InitializeComponent();
        }
    }
}

/*
 * Code-behind for a MahApps child window whose constructor only loads the XAML, so layout and
 * bindings live in markup.
 */
namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for EditAllergieView.xaml
    /// </summary>
    public partial class EditAllergieView : ChildWindow
    {
        public EditAllergieView()
        {
            this.InitializeComponent();
        }
    }
}

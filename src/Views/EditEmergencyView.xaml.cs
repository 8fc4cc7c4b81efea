/*
 * Code-behind for a MahApps child window that only runs InitializeComponent, leaving layout and
 * bindings to the XAML file.
 */
namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for EditEmergencyView.xaml
    /// </summary>
    public partial class EditEmergencyView : ChildWindow
    {
        public EditEmergencyView()
        {
            this.InitializeComponent();
        }
    }
}

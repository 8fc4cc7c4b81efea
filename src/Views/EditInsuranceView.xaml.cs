/*
 * Code-behind for a MahApps child window; the constructor only loads the markup, where layout and
 * bindings are defined.
 */
namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for EditInsuranceView.xaml
    /// </summary>
    public partial class EditInsuranceView : ChildWindow
    {
        public EditInsuranceView()
        {
            this.InitializeComponent();
        }
    }
}

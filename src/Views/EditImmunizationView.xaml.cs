/*
 * Code-behind for a MahApps child window whose constructor just loads the XAML, so the markup
 * defines its layout and bindings.
 */
namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for EditImmunizationView.xaml
    /// </summary>
    public partial class EditImmunizationView : ChildWindow
    {
        public EditImmunizationView()
        {
            this.InitializeComponent();
        }
    }
}

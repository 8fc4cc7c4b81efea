/*
 * Code-behind for a MahApps child window whose constructor only loads its XAML-defined content.
 */
namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for EditProcedureView.xaml
    /// </summary>
    public partial class EditProcedureView : ChildWindow
    {
        public EditProcedureView()
        {
            this.InitializeComponent();
        }
    }
}

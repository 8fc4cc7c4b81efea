/*
 * Code-behind for a MahApps child window whose constructor only calls InitializeComponent, leaving
 * layout and bindings to the XAML markup.
 */
namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for SelectPrintProfileView.xaml
    /// </summary>
    public partial class SelectPrintProfileView : ChildWindow
    {
        public SelectPrintProfileView()
        {
            this.InitializeComponent();
        }
    }
}

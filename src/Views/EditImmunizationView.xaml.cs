using MahApps.Metro.SimpleChildWindow;

namespace SoltaRia.GooPatient.Views
{
    public partial class EditImmunizationView : ChildWindow
    {
        public EditImmunizationView()
        {
            InitializeComponent();
        }
    }
}

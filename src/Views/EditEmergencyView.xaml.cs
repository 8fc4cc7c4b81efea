using MahApps.Metro.SimpleChildWindow;

namespace SoltaRia.GooPatient.Views
{
    public partial class EditEmergencyView : ChildWindow
    {
        public EditEmergencyView()
        {
            InitializeComponent();
        }
    }
}

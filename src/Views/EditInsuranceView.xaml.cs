using MahApps.Metro.SimpleChildWindow;

namespace SoltaRia.GooPatient.Views
{
    public partial class EditInsuranceView : ChildWindow
    {
        public EditInsuranceView()
        {
            InitializeComponent();
        }
    }
}

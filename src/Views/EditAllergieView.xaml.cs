using MahApps.Metro.SimpleChildWindow;

namespace SoltaRia.GooPatient.Views
{
    public partial class EditAllergieView : ChildWindow
    {
        public EditAllergieView()
        {
            InitializeComponent();
        }
    }
}

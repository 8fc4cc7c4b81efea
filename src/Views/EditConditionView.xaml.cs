using MahApps.Metro.SimpleChildWindow;

namespace SoltaRia.GooPatient.Views
{
    public partial class EditConditionView : ChildWindow
    {
        public EditConditionView()
        {
            InitializeComponent();
        }
    }
}

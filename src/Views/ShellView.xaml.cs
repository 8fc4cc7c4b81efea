using MahApps.Metro.Controls;

namespace SoltaRia.GooPatient.Views
{
    public partial class ShellView : MetroWindow
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}

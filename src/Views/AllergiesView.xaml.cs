using System.Windows.Controls;

namespace SoltaRia.GooPatient.Views
{
    public partial class AllergiesView : UserControl
    {
        public AllergiesView()
        {
            InitializeComponent();
        }
    }
}

using MahApps.Metro.SimpleChildWindow;

namespace SoltaRia.GooPatient.Views
{
    public partial class BuyNowView : ChildWindow
    {
        public BuyNowView()
        {
            InitializeComponent();
        }
    }
}

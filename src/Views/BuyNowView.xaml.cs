namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for BuyNowView.xaml
    /// </summary>
    public partial class BuyNowView : ChildWindow
    {
        public BuyNowView()
        {
            this.InitializeComponent();
        }
    }
}

namespace SoltaRia.GooPatient.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AllergiesView.xaml
    /// </summary>
    public partial class AllergiesView : UserControl
    {
        public AllergiesView()
        {
            this.InitializeComponent();
        }
    }
}

namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.Controls;

    /// <summary>
    /// Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView : MetroWindow
    {
        public ShellView()
        {
            this.InitializeComponent();
        }
    }
}

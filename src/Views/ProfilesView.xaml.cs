namespace SoltaRia.GooPatient.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ProfilesView.xaml
    /// </summary>
    public partial class ProfilesView : UserControl
    {
        /// <summary>
        /// Code-behind has no logic; profile selection is in the XAML and its bindings.
        /// </summary>
        public ProfilesView()
        {
            this.InitializeComponent();
        }
    }
}

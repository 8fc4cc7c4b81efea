namespace SoltaRia.GooPatient.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for JournalView.xaml
    /// </summary>
    public partial class JournalView : UserControl
    {
        /// <summary>
        /// Code-behind has no logic; behaviour lives in the XAML and its bindings.
        /// </summary>
        public JournalView()
        {
            this.InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace SoltaRia.GooPatient.Views
{
    /// <summary>
    /// Interaction logic for FileView.xaml
    /// </summary>
    public partial class FileView : UserControl
    {
        /// <summary>
        /// Code-behind only builds the XAML-defined tree; no handlers are attached here.
        /// </summary>
        public FileView()
        {
            this.InitializeComponent();
        }
    }
}

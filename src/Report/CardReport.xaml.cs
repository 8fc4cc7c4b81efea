/*
 * User control exported through MEF as a non-shared part, so every import creates a new instance
 * that only loads its markup.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace SoltaRia.GooPatient.Report
{
    /// <summary>
    /// Interaction logic for CardReport.xaml
    /// </summary>
    [Export(typeof(CardReport))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CardReport : UserControl
    {
        public CardReport()
        {
            InitializeComponent();
        }
    }
}

using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Controllers;
using Caliburn.Micro;

namespace SoltaRia.GooPatient.Report
{
    /// <summary>
    /// Interaction logic for JournalReport.xaml
    /// </summary>
    [Export(typeof(JournalReport))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class JournalReport : UserControl
    {
        /// <summary>
        /// Non-shared export, so each print gets its own control.
        /// </summary>
        public JournalReport()
        {
            InitializeComponent();
        }
    }
}

/*
 * Report control that rebuilds its journals flow content whenever its data context changes. Each
 * journal of a PrintViewModel becomes its own block, shown through the journalTemplate resource,
 * and a context that is not a PrintViewModel or has no journals leaves the content empty.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using SoltaRia.GooPatient.Domain;
using SoltaRia.GooPatient.Controllers;
using Caliburn.Micro;
using SoltaRia.GooPatient.ViewModels;

namespace SoltaRia.GooPatient.Report
{
    /// <summary>
    /// Interaction logic for JournalReport.xaml
    /// </summary>
    [Export(typeof(JournalReport))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class JournalReport : UserControl
    {
        public JournalReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One block per entry, so that the printout carries the entries over to the next pages.
        /// </summary>
        private void JournalReport_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Cleared first so that a new data context replaces the earlier entries instead of
            // adding to them.
            journals.Blocks.Clear();
            var print = e.NewValue as PrintViewModel;
            if (print?.Journals == null)
            {
                return;
            }
            foreach (Journal journal in print.Journals)
            {
                // The direct cast throws if the resource is something other than a DataTemplate.
                var entry = new ContentPresenter { Content = journal, ContentTemplate = (DataTemplate)Resources["journalTemplate"] };
                journals.Blocks.Add(new BlockUIContainer(entry));
            }
        }
    }
}

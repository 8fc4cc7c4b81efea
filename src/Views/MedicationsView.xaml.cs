/*
 * Code-behind for a UserControl that loads its XAML layout and handles a data grid's selection
 * changes by iterating first over the removed items, then over the added ones.
 */
namespace SoltaRia.GooPatient.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MedicationsView.xaml
    /// </summary>
    public partial class MedicationsView : UserControl
    {
        public MedicationsView()
        {
            this.InitializeComponent();
        }

        private void DataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var currentcell in e.RemovedItems)
            {
            }
            foreach (var currentcell in e.AddedItems)
            {
            }
        }
    }
}

/*
 * User control code-behind: its constructor loads the XAML-declared layout, and a selection
 * handler receives the rows a DataGrid dropped from and added to its selection.
 */
using SoltaRia.GooPatient.Resources;
using SoltaRia.GooPatient.ViewModels;
using Caliburn.Micro;
using MessageBox = System.Windows.MessageBox;
using System.Windows;
using System.Windows.Controls;


namespace SoltaRia.GooPatient.Views
{
    /// <summary>
    /// Interaction logic for ImmunizationsView.xaml
    /// </summary>
    public partial class ImmunizationsView : UserControl
    {
       
        public ImmunizationsView()
        {
            // Named elements from the XAML exist only after this call builds the tree.
            InitializeComponent();
        }
        private void DataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (object item in e.RemovedItems)
            {
            }
            foreach (object item in e.AddedItems)
            {
            }

        }
    }
}

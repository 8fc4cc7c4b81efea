/*
 * Code-behind for a XAML-defined user control: the constructor loads the markup, and a handler
 * receives the DataGrid rows leaving and entering the selection.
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
    /// Interaction logic for InsurancesView.xaml
    /// </summary>
    public partial class InsurancesView : UserControl
    {
        public InsurancesView()
        {
            // Until this call runs, fields for named XAML elements stay null.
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

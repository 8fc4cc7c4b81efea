/*
 * WPF user control code-behind: the constructor loads the layout declared in XAML, and a
 * selection-changed handler receives the rows a DataGrid removed from and added to its selection.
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
    /// Interaction logic for ConditionsView.xaml
    /// </summary>
    public partial class ConditionsView : UserControl
    {
        public ConditionsView()
        {
            // Named XAML elements are null until this call builds the tree.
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

/*
 * User control code-behind whose layout is declared in XAML and loaded by the constructor, with a
 * handler that receives a DataGrid's deselected and newly selected rows.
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
    /// Interaction logic for EmergencysView.xaml
    /// </summary>
    public partial class EmergencysView : UserControl
    {
        public EmergencysView()
        {
            // Builds the element tree from the XAML; named elements are null before this call.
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

/*
 * Mirrors a DataGrid's selection into the view model's SelectedItems and opens hyperlinks through
 * the operating system shell; the view model is read from DataContext on Loaded, which must happen
 * before selection events.
 */
using SoltaRia.GooPatient.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace SoltaRia.GooPatient.Views
{
    /// <summary>
    /// Interaction logic for JournalHealthView.xaml
    /// </summary>
    public partial class JournalHealthView : UserControl
    {
        private JournalHealthViewModel viewModel;
        public JournalHealthView()
        {
            this.InitializeComponent();
            Loaded += JournalHealthViewLoaded;
            Unloaded += new RoutedEventHandler(JournalHealthView_Unloaded);
        }

        private void JournalHealthView_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        void JournalHealthViewLoaded(object sender, RoutedEventArgs e)
        {
            // The as cast leaves viewModel null if DataContext is not a JournalHealthViewModel.
            this.viewModel = this.DataContext as JournalHealthViewModel;
          
        }

        private JournalHealthViewModel ViewModel
        {
            get { return this.viewModel; }
        }

        private void DataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Removals are applied before additions; the foreach casts each row to
            // JournalViewModel, throwing InvalidCastException for any other item type.
            foreach (JournalViewModel item in e.RemovedItems)
            {
                this.ViewModel.SelectedItems.Remove(item);
            }
            foreach (JournalViewModel item in e.AddedItems)
            {
                this.ViewModel.SelectedItems.Add(item);
            }

        }

        private void btnAdverstingClose_Click(object sender, RoutedEventArgs e)
        {

        }

        private void hlAdversting_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Links without a URI are ignored; UseShellExecute set to true hands the URI to the
            // shell, which opens it in its default handler.
            if (e.Uri != null)
            {
                Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
            }
        }
    }
}

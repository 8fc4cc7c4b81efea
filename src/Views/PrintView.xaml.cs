/*
 * Code-behind for a print window that sets its localized title on load and hides the find toolbar
 * of its docViewer control.
 */
namespace SoltaRia.GooPatient.Views
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PrintView.xaml
    /// </summary>
    public partial class PrintView : Window
    {
        public PrintView()
        {
            this.InitializeComponent();
            this.Loaded += this.PrintWindowLoaded;
        }

        private void PrintWindowLoaded(object sender, RoutedEventArgs e)
        {
            this.Title = SoltaRia.GooPatient.Resources.Strings.PrintWindowTitle;

            // The toolbar host is a named part of docViewer's control template, so it is looked up
            // on Loaded once the template is applied; if the template has no such part, the cast
            // gives null and nothing is hidden.
            var contentControl = this.docViewer.Template.FindName("PART_FindToolBarHost", this.docViewer) as ContentControl;

            if (contentControl != null)
            {
                contentControl.Visibility = Visibility.Collapsed;
            }
        }
    }
}

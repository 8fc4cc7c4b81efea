/*
 * Dialog view model holding two report-type flags seeded from the IsCardReport setting; when the
 * view finishes closing, IsCardReport is written back so a later instance starts with the same
 * choice.
 */
using System.Windows;

namespace SoltaRia.GooPatient.ViewModels
{
    /// <summary>
    /// Supports the print view.
    /// </summary>
    public class SelectPrintProfileViewModel : ChildDialogScreen
    {
        #region Constructor

        public SelectPrintProfileViewModel()
        {
            // The two flags start as opposites.
            IsProfileHealthReport = !Properties.Settings.Default.IsCardReport;
            IsCardReport = Properties.Settings.Default.IsCardReport;
        }

        #endregion

        public override void View_ClosingFinished(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.IsCardReport = IsCardReport;
            base.View_ClosingFinished(sender, e);
        }

        public bool IsProfileHealthReport { get; set; }

        public bool IsCardReport { get; set; }
    }
}

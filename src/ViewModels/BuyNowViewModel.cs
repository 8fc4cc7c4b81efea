/*
 * Opens a fixed web address through the shell so the default browser handles it; any launch
 * failure is shown via ShellViewModel.ShowError.
 */
using SoltaRia.GooPatient.Properties;
using System;
using System.Diagnostics;

namespace SoltaRia.GooPatient.ViewModels
{
    public class BuyNowViewModel : ChildDialogScreen
    {
        public static void Buy()
        {
            try
            {
                Process.Start(new ProcessStartInfo("http://www.product-site.example/download/") { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ShellViewModel.ShowError(ex.Message);
            }
        }
    }
}

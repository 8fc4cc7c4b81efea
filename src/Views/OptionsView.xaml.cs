/*
 * Code-behind for an options UserControl where a button opens a Windows Forms folder browser and
 * stores the chosen folder in the FilesPath setting.
 */
namespace SoltaRia.GooPatient.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using MaterialDesignColors;

    /// <summary>
    /// Interaction logic for OptionsView.xaml
    /// </summary>
    public partial class OptionsView : UserControl
    {
        public OptionsView()
        {
            this.InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The using block disposes the Windows Forms dialog once it closes, whatever the user
            // chose.
            using (var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // Only an OK result changes the setting; cancelling leaves the previous path in
                // place.
                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Properties.Settings.Default.FilesPath = folderBrowserDialog.SelectedPath;
                }
            }
        }
    }
}

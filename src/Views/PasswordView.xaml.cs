/*
 * Code-behind for a UserControl that loads its XAML and then puts keyboard focus in its password
 * box.
 */
namespace SoltaRia.GooPatient.Views
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PasswordView.xaml
    /// </summary>
    public partial class PasswordView : UserControl
    {
        public PasswordView()
        {
            this.InitializeComponent();

            this.Loaded += this.PasswordView_Loaded;
            
        }

        /// <summary>
        /// Focus is moved on Loaded, once the control is part of the displayed tree and can take
        /// it.
        /// </summary>
        void PasswordView_Loaded(object sender, RoutedEventArgs e)
        {
            this.PasswordBox.Focus();
        }


    }
}

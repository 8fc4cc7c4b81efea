/*
 * Code-behind for a user control whose constructor only builds the XAML-declared layout; any
 * behaviour lives in the markup and its bindings.
 */
using SoltaRia.GooPatient.Common;
using SoltaRia.GooPatient.Controllers;
using SoltaRia.GooPatient.ViewModels;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRia.GooPatient.Views
{
    /// <summary>
    /// Interaction logic for ProfileView.xaml
    /// </summary>
    public partial class ProfileView : UserControl
    {
        public ProfileView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a window shown as a child dialog; the constructor only builds the layout
 * declared in XAML, so its behaviour comes from markup and bindings.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRia.GooPatient.Helpers;
using SoltaRia.GooPatient.ViewModels;
using SoltaRia.GooPatient.WebcamPlayer;
using SoltaRia.GooPatient.Properties;
using MahApps.Metro.SimpleChildWindow;
using Microsoft.Win32;

namespace SoltaRia.GooPatient.Views
{
    /// <summary>
    /// Interaction logic for EditProfileView.xaml
    /// </summary>
    public partial class EditProfileView : ChildWindow
    {
        public EditProfileView()
        {
            InitializeComponent();
        }
    }
}

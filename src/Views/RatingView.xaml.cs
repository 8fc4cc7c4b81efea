/*
 * Code-behind for a user control that only loads its XAML-declared layout in the constructor.
 */
using System.Windows.Controls;
using SoltaRia.GooPatient.ViewModels;

namespace SoltaRia.GooPatient.Views
{
    /// <summary>
    /// Interaction logic for RatingView.xaml
    /// </summary>
    public partial class RatingView : UserControl
    {
        public RatingView()
        {
            InitializeComponent();
        }
    }
}

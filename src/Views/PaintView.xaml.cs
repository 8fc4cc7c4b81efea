namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for PaintView.xaml
    /// </summary>
    public partial class PaintView : ChildWindow
    {
        /// <summary>
        /// Drawing window with no code-behind logic; the XAML defines it.
        /// </summary>
        public PaintView()
        {
            this.InitializeComponent();
        }
    }
}

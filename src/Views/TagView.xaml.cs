namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for TagView.xaml
    /// </summary>
    public partial class TagView : ChildWindow
    {
        public TagView()
        {
            this.InitializeComponent();
        }
    }
}

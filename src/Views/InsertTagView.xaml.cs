namespace SoltaRia.GooPatient.Views
{
    using MahApps.Metro.SimpleChildWindow;

    /// <summary>
    /// Interaction logic for InsertTagView.xaml
    /// </summary>
    public partial class InsertTagView : ChildWindow
    {
        public InsertTagView()
        {
            this.InitializeComponent();
        }
    }
}

namespace SoltaRia.GooPatient.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TagsView.xaml
    /// </summary>
    public partial class TagsView : UserControl
    {
        public TagsView()
        {
            this.InitializeComponent();
        }
    }
}

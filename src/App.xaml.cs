using System.Windows;

namespace SoltaRia.GooPatient
{
    public partial class App : Application
    {
    }
}

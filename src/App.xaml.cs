using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace SoltaRia.GooPatient
{
    public partial class App : Application
    {
    }
}

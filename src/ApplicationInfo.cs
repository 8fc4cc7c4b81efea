/*
 * Reads the product name and a three-part version, for example "2.1.0", from this assembly's
 * attributes and name.
 */
using System.Reflection;

namespace SoltaRia.GooPatient
{
    public static class ApplicationInfo
    {
        public static string ProductName
        {
            get { return typeof(ApplicationInfo).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product; }
        }

        public static string Version
        {
            get { return typeof(ApplicationInfo).Assembly.GetName().Version.ToString(3); }
        }
    }
}

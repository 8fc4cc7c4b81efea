/*
 * Converts a double to three quarters of its value, giving 0 for non-positive input or for any
 * value that cannot be unboxed as a double.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;

namespace SoltaRia.GooPatient.Converters
{
    [ValueConversion(typeof(Double), typeof(Double))]
    public class ThreeFourthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double temp = 0;
            try
            {
                // Unboxing needs an actual boxed double; a boxed int such as 8 throws and takes
                // the error path.
                temp = (double)value;
            } catch (Exception)
            {
                Trace.TraceError("Failed to cast '{0}' to Double", value);
                return 0;
            }
            // For example, 200 gives 150, while -5 and 0 both give 0.
            return temp > 0 ? (temp / 4 * 3) : 0;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

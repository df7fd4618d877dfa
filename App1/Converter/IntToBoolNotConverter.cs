using System;
using System.Globalization;
using Xamarin.Forms;

namespace App1.Converter
{
    /// <summary>
    /// The complement of IntToBool2Converter: zero is true, so the diviner's messages (Who 0) show
    /// in the received bubble.
    /// </summary>
    public class IntToBoolNotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

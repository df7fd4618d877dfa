/*
 * Converts an int binding value to bool and back for Xamarin.Forms bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.ViewModels
{
    public class IntToBool2Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
           // Any non-zero value is true: 0 gives false and 5 gives true, and ConvertBack then
           // returns 1, not 5.
           return (int)value != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}

/*
 * Maps an int binding value to a hex colour string for Xamarin.Forms.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.ViewModels
{
    public class IntToStrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
            string str = "#d0ad9a";
            // Only 1 selects "#FF0000"; every other int, 0 or 2 alike, keeps the default colour. A
            // null or non-int value throws at the cast.
            if ((int)value == 1)
            {
                str = "#FF0000";
            }
            return str;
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

using System;
using System.Globalization;
using Xamarin.Forms;

namespace App1.Converter
{
    /// <summary>
    /// The sender's icon for a message: Who 1 the asker, 0 the diviner.
    /// </summary>
    public class IntToImgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromFile((int)value == 1 ? "user.png" : "guashi.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

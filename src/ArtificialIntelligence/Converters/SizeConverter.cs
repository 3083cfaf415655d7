/*
 * A binding converter that multiplies a number by App.gScale toward the view and divides by it on
 * the way back: with gScale 1.5, 20 becomes 30 and ConvertBack turns 30 into 20.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace artificialintelligence.Converters
{
    // Scales a size given for the reference screen by the device's scale.
    public class SizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) * App.gScale;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) / App.gScale;
        }
    }
}

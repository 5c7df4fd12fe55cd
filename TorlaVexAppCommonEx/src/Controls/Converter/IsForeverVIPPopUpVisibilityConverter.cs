/*
 * Passes a bound boolean through unchanged as a boxed bool rather than a Visibility value; null or
 * non-bool input makes the unboxing cast throw, and ConvertBack is unsupported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace TorlaVex.AppCommonEx.Controls.Converter
{
    class IsForeverVIPPopUpVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

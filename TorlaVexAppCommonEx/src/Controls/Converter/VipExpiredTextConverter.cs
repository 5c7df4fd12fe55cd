/*
 * Turns any bound value into text with its own ToString, ignoring culture and parameter; a null
 * value throws, and ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TorlaVex.AppCommonEx.Controls.Converter
{
    class VipExpiredTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Maps a boolean to an image: true loads Resources/Images/IsVIP.png and false loads
 * Resources/Images/VIP.png, both from this library's own assembly. A null or non-bool value makes
 * the cast throw.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace TorlaVex.AppCommonEx.Controls.Converter
{
    class IsVipBtnVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var assembly = Assembly.GetExecutingAssembly();

            string key = "TorlaVex.AppCommonEx.Resources.Images.IsVIP.png";
            if ((bool)value)
            {
                key = $"Resources/Images/IsVIP.png";
            }
            else
            {
                key = $"Resources/Images/VIP.png";
            }

            var ResImg = new Uri($"pack://application:,,,/{assembly.GetName().Name};component/{key}");

            return new BitmapImage(ResImg);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

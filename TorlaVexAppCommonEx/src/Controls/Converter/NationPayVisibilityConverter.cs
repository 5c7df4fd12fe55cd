/*
 * Hides an element only for the Evritra publish platform: PublishPlatform.Evritra gives Collapsed
 * and every other platform gives Visible, the exact inverse of EvritraPayVisibilityConverter. Input
 * that is not a PublishPlatform makes the cast throw.
 */
using Torlavex.Models.App;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TorlaVex.AppCommonEx.Controls.Converter
{
    class NationPayVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if ((PublishPlatform)value == PublishPlatform.Evritra)
            {
                return Visibility.Collapsed;

            }
            return Visibility.Visible;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

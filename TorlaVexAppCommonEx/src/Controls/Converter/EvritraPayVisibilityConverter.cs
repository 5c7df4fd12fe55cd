/*
 * Shows an element only for the Evritra publish platform: PublishPlatform.Evritra gives Visible and
 * every other platform gives Collapsed, the exact inverse of NationPayVisibilityConverter. Input
 * that is not a PublishPlatform makes the cast throw.
 */
using Torlavex.Models.App;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TorlaVex.AppCommonEx.Controls.Converter
{
    class EvritraPayVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((PublishPlatform)value == PublishPlatform.Evritra)
            {
                return Visibility.Visible;

            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

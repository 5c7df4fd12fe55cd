/*
 * One-way converter that turns a ContentPresenter into a margin whose right side is minus the
 * presenter's current height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorlaVex.AudioClips.Windows.Converter
{
    public class ContentToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Example: a presenter with an ActualHeight of 20 gives Thickness(0, 0, -20, 0). Any
            // value that is not a ContentPresenter makes the cast throw.
            return new Thickness(0, 0, -((ContentPresenter)value).ActualHeight, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back is not supported, so only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}

/*
 * A TextBox subclass adding a PlaceHolder string, null by default, and a CornerRadius defaulting
 * to 5 on every corner; it stores both and draws neither, leaving that to a bound template.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AppCommonEx.Controls
{
    public class MarkTextBox : TextBox
    {
        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        /// <summary>
        /// nameof keeps the registered name in step with the wrapper if the property is renamed.
        /// </summary>
        public static readonly DependencyProperty PlaceHolderProperty =
            DependencyProperty.Register(nameof(PlaceHolder), typeof(string), typeof(MarkTextBox), new PropertyMetadata(null));




        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(MarkTextBox), new PropertyMetadata(new CornerRadius(5)));



    }
}

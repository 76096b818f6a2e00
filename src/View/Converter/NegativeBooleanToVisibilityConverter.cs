/*
 * Inverts the usual bool-to-visibility mapping: true collapses the element and false shows it, and
 * ConvertBack just returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Win11PrivacyFix.View.Converter
{
    public class NegativeBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value makes the cast throw.
            if ((bool) value)
                return Visibility.Collapsed;
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

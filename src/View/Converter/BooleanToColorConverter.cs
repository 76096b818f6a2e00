/*
 * Turns a bool into a brush: true gives the application's BlueBrush resource and false gives a
 * transparent brush. It converts only one way.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

#endregion

namespace Win11PrivacyFix.View.Converter
{
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects a non-null bool; the unboxing cast throws otherwise.
            // ReSharper disable once PossibleNullReferenceException
            if ((bool) value)
                return (Brush) Application.Current.FindResource("BlueBrush");
            else
                return Brushes.Transparent;
        }

        /// <summary>
        /// There is no reverse conversion; every value maps back to null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

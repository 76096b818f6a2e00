/*
 * Turns a recommendation state into the visibility of one indicator, chosen by the converter
 * parameter. Each parameter name shows its element only for its matching states, and everything
 * else collapses.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using WinPrivacyFixLibrary;

#endregion

namespace Win11PrivacyFix.View.Converter
{
    public class RecommendationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed States; any other type makes the cast throw.
            ActionObject.States state = (ActionObject.States) value;
            if (parameter != null)
            {
                // The checks compare the exact, case-sensitive parameter text, so an unknown or
                // misspelled parameter always yields Collapsed.
                if (parameter.ToString().Equals("ToolTipCheck"))
                {
                    // Only the tooltip check treats None as a pass, so an action without a
                    // recommendation shows it while the title check stays hidden.
                    if (state == ActionObject.States.On || state == ActionObject.States.None)
                    {
                        return Visibility.Visible;
                    }
                }
                if (parameter.ToString().Equals("ToolTipError"))
                {
                    if (state == ActionObject.States.Off)
                    {
                        return Visibility.Visible;
                    }
                }
                if (parameter.ToString().Equals("TitleCheck"))
                {
                    if (state == ActionObject.States.On)
                    {
                        return Visibility.Visible;
                    }
                }
                if (parameter.ToString().Equals("TitleError"))
                {
                    if (state == ActionObject.States.Off)
                    {
                        return Visibility.Visible;
                    }
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

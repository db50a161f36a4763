using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace TORTARIX.Helpers
{
    /// <summary>
    /// Converts a colour held by a view model as #AARRGGBB text to the <see cref="Color"/> a colour picker holds, and back.
    /// </summary>
    public class HexColorConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts #AARRGGBB text to a colour; no text leaves the picker's own colour.
        /// </summary>
        /// <param name="value">The colour as #AARRGGBB text.</param>
        /// <param name="targetType">The type of the target property.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The colour.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string hexColor = value as string;
            if (string.IsNullOrEmpty(hexColor))
            {
                return DependencyProperty.UnsetValue;
            }

            return ColorConverter.ConvertFromString(hexColor);
        }

        /// <summary>
        /// Converts a colour to #AARRGGBB text.
        /// </summary>
        /// <param name="value">The colour.</param>
        /// <param name="targetType">The type of the source property.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The colour as #AARRGGBB text.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((Color)value).ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}

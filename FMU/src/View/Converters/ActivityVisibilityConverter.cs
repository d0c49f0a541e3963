/*
 * Maps a Boolean binding value to Visibility for one-way WPF bindings. Only a true value gives
 * Visible; false or null gives Collapsed, and ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace FMU.View.Converters
{
    /// <summary>
    /// Converts a Boolean value to Visible or Collapsed.
    /// </summary>
    class ActivityVisibilityConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;
            // The null test comes first, so a null binding value stays Collapsed and never reaches
            // the unboxing cast.
            if (value != null && (Boolean)value == true)
            {
                visibility = Visibility.Visible;
            }

            return visibility;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture) 
        { 
            throw new NotSupportedException(); 
        }
    }
}

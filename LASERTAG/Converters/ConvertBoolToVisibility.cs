/*
 * Maps a bool to Visible or Collapsed for WPF bindings, with a static switch shared by every
 * instance that shows everything while it is off.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LASERTAG.Converters
{
    /// <summary>
    /// true - Visible, false - Collapsed; пока конвертер не включён - всегда Visible
    /// </summary>
    public class ConvertBoolToVisibility : IValueConverter
    {
        public static bool isConverterEnabled;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With isConverterEnabled false, even false gives Visible; once it is enabled, a
            // non-bool value such as null gives Collapsed.
            return !isConverterEnabled || (value is bool && (bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}

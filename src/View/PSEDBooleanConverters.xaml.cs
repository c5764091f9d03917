/*
 * Two converters map between booleans and localised texts. The first reads a localised true text
 * as true; the second turns a negate flag into the "is" or "is not" filter label and reads it
 * back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Brimeto.PSED;

namespace PSED_Civil3D_Plugin.View
{
    /// <summary>
    /// Converter between localised boolean texts and boolean values.
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    public class PSEDBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Matching ignores case under invariant rules. Null, or text other than the localised true
        /// text, gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null) return false;
            return string.Equals(value as string, LocalisedTexts.True, StringComparison.InvariantCultureIgnoreCase);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives the true text. False, null and non-boolean values all give
            // the false text.
            if ((value as bool?) == true) return LocalisedTexts.True;
            return LocalisedTexts.False;
        }
    }
    [ValueConversion(typeof(string), typeof(bool))]
    public class PSEDNegateFilterConverter : IValueConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null) return false;
            return string.Equals(value as string, LocalisedTexts.FilterIsNot, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// A true negate flag shows the "is not" label, and anything else shows "is". ConvertBack
        /// reverses this by comparing the text with the "is not" label.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value as bool?) == true) return LocalisedTexts.FilterIsNot;
            return LocalisedTexts.FilterIs;
        }
    }
}

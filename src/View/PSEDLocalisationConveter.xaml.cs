using System;
using System.Globalization;
using System.Resources;
using System.Windows.Data;
using Brimeto.PSED;

namespace PSED_Civil3D_Plugin.View
{
    /// <summary>
    /// Converter used to localise program labels.
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class PSEDLocalizationConverter : IValueConverter
    {
        /// <param name="referenceName">The resource key.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>A string depending on the current culture selected.</returns>
        public object Convert(object referenceName, Type targetType, object parameter, CultureInfo culture)
        {
            // Lookup uses the resource manager's current UI culture; the culture argument is
            // ignored.
            ResourceManager rm = LocalisedTexts.ResourceManager;
            // A non-string key becomes null, which GetString rejects by throwing.
            return rm.GetString(referenceName as string);
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

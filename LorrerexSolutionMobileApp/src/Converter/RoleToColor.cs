/*
 * Maps short role codes to colours for XAML bindings through an ordered chain of exact,
 * case-sensitive comparisons. Unlike ModuleToColor, there is no fallback colour, so unknown codes
 * and non-string values both yield Transparent.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.Converter
{
    public class RoleToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string v && v != null)
            {
                // Codes must match exactly as written in lowercase; "Emp" or " emp" match nothing.
                if (v == "emp")
                {
                    return Color.FromHex("#169ef2");
                }

                if (v == "sup")
                {
                    return Color.FromHex("#26bdf0");
                }

                if (v == "entry")
                {
                    return Color.FromHex("#29e2f0");
                }
                
                if (v == "hr")
                {
                    return Color.FromHex("#25e6bf");
                }

                if (v == "admin")
                {
                    return Color.FromHex("#39e38b");
                }

                if (v == "viewer")
                {
                    return Color.FromHex("#73d925");
                }

                // An unrecognised role string, including an empty one, leaves the bound colour
                // fully transparent.
                return Color.Transparent;
                
            }

            return Color.Transparent;
        }

        /// <summary>
        /// ConvertBack throws, so only one-way bindings can use this converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

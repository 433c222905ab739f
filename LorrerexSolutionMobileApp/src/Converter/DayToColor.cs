/*
 * Maps a day string to a background colour for XAML bindings: the two weekend codes get one
 * colour, every other string gets another, and non-strings or null get Transparent.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.Converter
{
    public class DayToColor: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string v && v != null)
            {
                // Matching is exact and case-sensitive, so "sat" or "Saturday" falls through to
                // the weekday colour.
                if (v == "Sat" || v == "Sun")
                {
                    return Color.FromHex("#f5ca64");
                }

                return Color.FromHex("#97d9f7");
            }

            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

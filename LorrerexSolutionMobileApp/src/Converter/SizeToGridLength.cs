using System;
using System.Globalization;
using Lorrerex.Misc;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.Converter
{
    public class SizeToGridLength : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Equals(value, null))
            {
                return new GridLength(0, GridUnitType.Absolute);
            }

            var v = value.ToString().ToLower();
            if (v == "*")
            {
                return new GridLength(1, GridUnitType.Star);
            }

            // A parse failure is swallowed and falls through to zero, so "auto" yields 0 absolute.
            try
            {
                return new GridLength(v.ToDouble(), GridUnitType.Absolute);
            }
            catch
            {
            }

            return new GridLength(0, GridUnitType.Absolute);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Only one way bindings are supported with this converter");
        }
    }
}

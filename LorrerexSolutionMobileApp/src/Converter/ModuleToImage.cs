/*
 * Turns a module name into an image file name for bindings by lowercasing it and wrapping it in a
 * fixed prefix and extension.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.Converter
{
	public class ModuleToImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string v && v != null)
            {
                // For example, "TimeSheet" gives "module_timesheet.png".
                return $"module_{v.ToLower()}.png";
            }

            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

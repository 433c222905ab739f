/*
 * Picks a colour for a module name string in XAML bindings by checking a fixed chain of exact,
 * case-sensitive names in order. Unmatched strings get a fallback colour, and non-strings or null
 * get Transparent. Conversion is one-way only, because ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.Converter
{
    public class ModuleToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string v && v != null)
            {
                // Each name is tested in turn, and the first match returns immediately.
                if (v == "TimeSheet")
                {
                    return Color.FromHex("#4473c5");
                }

                if (v == "Leave")
                {
                    return Color.FromHex("#70ad46");
                }

                if (v == "Claim")
                {
                    return Color.FromHex("#ed7d31");
                }

                if (v == "Booking")
                {
                    return Color.FromHex("#f2c811");
                }

                if (v == "Hris")
                {
                    return Color.FromHex("#7030a0");
                }

                if (v == "PaySlip")
                {
                    return Color.FromHex("#a5a5a5");
                }

                if (v == "CasualLabour")
                {
                    return Color.FromHex("#008272");
                }

                // Any other string lands here rather than on Transparent, including an empty one
                // or a differently cased name such as "timesheet".
                return Color.FromHex("#0051b3");
            }

            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

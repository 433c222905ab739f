/*
 * Turns a status code into its display text through Resource.ApprovalStatusText. Unknown codes
 * pass through unchanged, and null or non-string values give an empty string.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Lorrerex.Solution.Shared;

namespace Lorrerex.Solution.Mobile.App.Converter
{
    public class StringToString : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var returnText = string.Empty;
            if (value is string && value != null)
            {
                var status = (string)value;
                returnText = status;
                // The out argument overwrites returnText even when the key is missing, so the
                // original status is restored here.
                if (!Resource.ApprovalStatusText.TryGetValue(status, out returnText))
                {
                    returnText = status;
                }
            }
            return returnText;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}

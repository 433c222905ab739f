/*
 * Converts a claim status string into a Xamarin.Forms color for data binding by comparing it with
 * the status labels held in Resource.GetClaimStatus. The conversion is one-way.
 */
namespace Lorrerex.Solution.Mobile.Claim.Converter
{
    using System;
    using System.Globalization;
    using Lorrerex.Solution.Claim.Core;
    using Xamarin.Forms;

    public class StatusToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-string input falls through to Color.Transparent.
            if (value is string && value != null)
            {
                var statusValue = (string)value;
                // The check uses exact, case-sensitive string equality against the label stored
                // under each key. A value matching none of the four labels gives Transparent.
                if (statusValue == Resource.GetClaimStatus["A"])
                    return Color.FromHex("#5cb85c");
                else if (statusValue == Resource.GetClaimStatus["P"])
                    return Color.FromHex("#f0ad4e");
                else if (statusValue == Resource.GetClaimStatus["R"])
                    return Color.FromHex("#d9534f");
                else if (statusValue == Resource.GetClaimStatus["D"])
                    return Color.FromHex("#999999");
                else
                    return Color.Transparent;
            }
            else
                return Color.Transparent;
        }

        public object ConvertBack(object value, object compare, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both ConvertBack overloads throw, so bindings using this converter must not write back
        /// to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Maps an approval status string to a display colour by testing whether it contains the text
 * stored in Resource.ApprovalStatusText under the keys A, P, R, W and C. Non-strings, null and
 * unmatched text produce Transparent, and only one-way conversion is implemented.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Lorrerex.Solution.Shared;

namespace Lorrerex.Solution.Mobile.App.Converter
{
    public class StringToColor : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string && value != null)
            {
                var approvalStatus = (string)value;
                // These substring tests run in order and the first hit wins, so text containing
                // both the A and P entries gets the A colour.
                if (approvalStatus.Contains(Resource.ApprovalStatusText["A"]))
                {
                    return Color.FromHex("#5cb85c");
                }
                else if (approvalStatus.Contains(Resource.ApprovalStatusText["P"]))
                {
                    return Color.FromHex("#f0ad4e");
                }
                else if (approvalStatus.Contains(Resource.ApprovalStatusText["R"]))
                {
                    return Color.FromHex("#d9534f");
                }
                else if (approvalStatus.Contains(Resource.ApprovalStatusText["W"]))
                {
                    // W and C share the same grey.
                    return Color.FromHex("#999999");
                }
                else if (approvalStatus.Contains(Resource.ApprovalStatusText["C"]))
                {
                    return Color.FromHex("#999999");
                }
                else
                {
                    return Color.Transparent;
                }
            }
            else
            {
                return Color.Transparent;
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}

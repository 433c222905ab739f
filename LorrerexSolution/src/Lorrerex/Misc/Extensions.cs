using System;
using System.Globalization;

namespace Lorrerex.Misc
{
    /// <summary>
    /// Loose conversions used across the app. Each one accepts any value (a string, a number, a
    /// boxed nullable, an image source) and gives a default instead of throwing when the value
    /// does not convert.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The value's text without surrounding blanks; null gives an empty string.
        /// </summary>
        public static string ToTrim(this object value)
        {
            return value == null ? string.Empty : value.ToString().Trim();
        }

        public static bool Contain(this string value, string part)
        {
            return value != null && part != null && value.Contains(part);
        }

        public static bool IsInt(string value)
        {
            return int.TryParse(value.ToTrim(), out _);
        }

        /// <summary>
        /// Whole numbers parse as they are and decimals are truncated; anything else gives 0.
        /// </summary>
        public static int ToInt(this object value)
        {
            return ToIntNull(value) ?? 0;
        }

        public static int? ToIntNull(this object value)
        {
            if (value is int i) return i;
            if (int.TryParse(value.ToTrim(), out i)) return i;
            double? d = ToDoubleNull(value);
            return d.HasValue ? (int?)(int)d.Value : null;
        }

        public static double ToDouble(this object value)
        {
            return ToDoubleNull(value) ?? 0;
        }

        public static double? ToDoubleNull(this object value)
        {
            if (value is double d) return d;
            if (value is IConvertible && !(value is string))
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            return double.TryParse(value.ToTrim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? (double?)d : null;
        }

        public static bool ToBoolean(this object value)
        {
            if (value is bool b) return b;
            string text = value.ToTrim();
            return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("Y", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsDateTime(this object value)
        {
            return ToDateTimeNull(value).HasValue;
        }

        /// <summary>
        /// Reads a DateTime or a text such as "yyyy-MM-dd HH:mm:ss"; anything else gives
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime ToDateTime(this object value)
        {
            return ToDateTimeNull(value) ?? DateTime.MinValue;
        }

        /// <summary>
        /// The date part only; a value that is not a date gives null.
        /// </summary>
        public static DateTime? ToDate(this object value)
        {
            return ToDateTimeNull(value)?.Date;
        }

        private static DateTime? ToDateTimeNull(object value)
        {
            if (value is DateTime date) return date;
            string text = value.ToTrim();
            if (DateTime.TryParseExact(text, new[] { "yyyy-MM-dd HH:mm:ss", "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return date;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? (DateTime?)date : null;
        }

        public static TimeSpan ToTime(this object value)
        {
            return ToTimeNull(value) ?? TimeSpan.Zero;
        }

        /// <summary>
        /// Reads "HH:mm", "HH:mm:ss" or a TimeSpan; a DateTime gives its time of day; anything
        /// else gives null.
        /// </summary>
        public static TimeSpan? ToTimeNull(this object value)
        {
            if (value is TimeSpan time) return time;
            if (value is DateTime date) return date.TimeOfDay;
            return TimeSpan.TryParse(value.ToTrim(), CultureInfo.InvariantCulture, out time) ? (TimeSpan?)time : null;
        }
    }
}

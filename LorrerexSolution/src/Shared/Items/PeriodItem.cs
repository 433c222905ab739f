/*
 * Value type that reads Year and Month from a yyyyMM period string, or from a DateTime formatted
 * that way. When the period is null or empty, the getters fall back to values stored by the
 * setters.
 */
using System;

namespace Lorrerex.Solution.Shared.Items
{
    public struct PeriodItem 
    {
        private readonly string _period;
        private string _year;
        private string _month;

        public PeriodItem(string period)
        {
            _period = period;
            _year = string.Empty;
            _month = string.Empty;
        }

        public PeriodItem(DateTime date)
        {
            _period = date.ToString("yyyyMM");
            _year = string.Empty;
            _month = string.Empty;
        }

        public string Year
        {
            get
            {
                // Setters fill only the fallback fields. Once _period is non-empty they are
                // ignored, so setting Year on PeriodItem("202403") still returns "2024".
                // default(PeriodItem) returns null here.
                if (string.IsNullOrEmpty(_period))
                {
                    return _year;
                }

                return _period.Substring(0, 4);
            }
            set { _year = value; }
        }

        public string Month
        {
            get
            {
                if (string.IsNullOrEmpty(_period))
                {
                    return _month;
                }

                // For "202403" this gives "03". A period shorter than six characters makes
                // Substring throw.
                return _period.Substring(4, 2);
            }
            set { _month = value; }
        }
    }
}

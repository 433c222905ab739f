/*
 * Holds one leave record mapped to the EMPLEAVE table, keyed on its ID column. Every property
 * setter calls the base Set with its column name before storing the value, so the base class
 * receives each assigned column. The Field attributes name the same columns. The Status setter
 * also drives the Approved column.
 */
using System;
using Lorrerex.Misc.Attributes;

namespace Lorrerex.Solution.Shared.Entities
{
    public class LeaveEntity : BaseEntity
    {
        /// <summary>
        /// Both constants go to the base constructor. The key constant is also the column name the
        /// Id setter passes to Set.
        /// </summary>
        private const string _table = "EMPLEAVE";
        private const string _key = "ID";

        /// <summary>
        /// Nullable fields stay null until assigned, so an unset number or date can be told apart
        /// from zero.
        /// </summary>
        private int? _autoInc;
        private int? _id;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private double? _day;
        private double? _hour;
        private double? _trnId;
        /// <summary>
        /// String fields start as empty strings rather than null. These initializers write the
        /// fields directly, so they make no Set calls.
        /// </summary>
        private string _approved = string.Empty;
        private string _status = string.Empty;
        private string _empNo = string.Empty;
        private string _leaveCode = string.Empty;
        private string _amPm = string.Empty;
        private string _year = string.Empty;
        private string _month = string.Empty;
        private string _period = string.Empty;
        private string _remark = string.Empty;
        private string _supRemark = string.Empty;
        private string _reference = string.Empty;
        private string _etcLink = string.Empty;

        /// <summary>
        /// The body is empty, so a new entity has made no Set calls.
        /// </summary>
        public LeaveEntity() : base(_table, _key)
        {
        }

        [Field("AUTOINC")]
        public int? AutoInc
        {
            get { return _autoInc; }
            set
            {
                Set("AUTOINC");
                _autoInc = value;
            }
        }

        [Field("ID")]
        public int? Id
        {
            get { return _id; }
            set
            {
                // The key constant equals the ID column in the Field attribute. Changing one
                // without the other would split the mapped column from the one passed to Set.
                Set(_key);
                _id = value;
            }
        }

        /// <summary>
        /// This column name string and the one in the Set call below must stay identical for the
        /// mapping and the Set call to agree.
        /// </summary>
        [Field("APRROVED")]
        public string Approved
        {
            get { return _approved; }
            set
            {
                Set("APRROVED");
                _approved = value;
            }
        }

        [Field("STATUS")]
        public string Status
        {
            get { return _status; }
            set
            {
                Set("STATUS");
                // The field is stored before the switch so that the switch reads the new value.
                _status = value;

                // Status codes map to the approval flag: A gives Y, R gives N, P gives an empty
                // string, C gives Z. The flag is assigned through the Approved property, so
                // APRROVED is also passed to Set. Any other code, including null, leaves Approved
                // as it was. For example, setting Status to R passes STATUS and then APRROVED to
                // Set and leaves Approved as N.
                switch (_status)
                {
                    case "A":
                        Approved = "Y";
                        break;
                    case "R":
                        Approved = "N";
                        break;
                    case "P":
                        Approved = "";
                        break;
                    case "C":
                        Approved = "Z";
                        break;
                }
            }
        }

        [Field("EMPCODE")]
        public string EmpNo
        {
            get { return _empNo; }
            set
            {
                Set("EMPCODE");
                _empNo = value;
            }
        }

        [Field("LEAVE_CODE")]
        public string LeaveCode
        {
            get { return _leaveCode; }
            set
            {
                Set("LEAVE_CODE");
                _leaveCode = value;
            }
        }

        [Field("START_DATE")]
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                Set("START_DATE");
                _startDate = value;
            }
        }

        [Field("END_DATE")]
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                Set("END_DATE");
                _endDate = value;
            }
        }

        /// <summary>
        /// Day and Hour are doubles, so they can hold fractional amounts.
        /// </summary>
        [Field("DAY")]
        public double? Day
        {
            get { return _day; }
            set
            {
                Set("DAY");
                _day = value;
            }
        }

        [Field("HOUR")]
        public double? Hour
        {
            get { return _hour; }
            set
            {
                Set("HOUR");
                _hour = value;
            }
        }

        [Field("AMPM")]
        public string AmPm
        {
            get { return _amPm; }
            set
            {
                Set("AMPM");
                _amPm = value;
            }
        }

        /// <summary>
        /// Year, Month and Period are kept as strings and stored exactly as given, with no parsing
        /// or range check.
        /// </summary>
        [Field("YEAR")]
        public string Year
        {
            get { return _year; }
            set
            {
                Set("YEAR");
                _year = value;
            }
        }

        [Field("MONTH")]
        public string Month
        {
            get { return _month; }
            set
            {
                Set("MONTH");
                _month = value;
            }
        }

        [Field("PERIOD")]
        public string Period
        {
            get { return _period; }
            set
            {
                Set("PERIOD");
                _period = value;
            }
        }

        [Field("REMARKS")]
        public string Remark
        {
            get { return _remark; }
            set
            {
                Set("REMARKS");
                _remark = value;
            }
        }

        /// <summary>
        /// SupRemark maps to REMARKS2, a column separate from Remark's REMARKS.
        /// </summary>
        [Field("REMARKS2")]
        public string SupRemark
        {
            get { return _supRemark; }
            set
            {
                Set("REMARKS2");
                _supRemark = value;
            }
        }

        [Field("REFERENCE")]
        public string Reference
        {
            get { return _reference; }
            set
            {
                Set("REFERENCE");
                _reference = value;
            }
        }

        [Field("ETC_LINK")]
        public string EtcLink
        {
            get { return _etcLink; }
            set
            {
                Set("ETC_LINK");
                _etcLink = value;
            }
        }

        /// <summary>
        /// TrnId maps to TRN_ID and, like the other numeric fields, is null until set.
        /// </summary>
        [Field("TRN_ID")]
        public double? TrnId
        {
            get { return _trnId; }
            set
            {
                Set("TRN_ID");
                _trnId = value;
            }
        }
    }
}

/*
 * Maps rows of the LEAV_TRX table, keyed on AUTOINC, to one leave transaction: employee, leave
 * code, date, day and hour amounts, period and pay-cycle fields. Column setters call the inherited
 * Set with their column name before storing, except Id's. The Status setter also drives Approved,
 * so a recognised status sets Approved through its own setter as well.
 */
using System;
using Lorrerex.Misc.Attributes;

namespace Lorrerex.Solution.Shared.Entities
{
    public class LeaveDetailsEntity : BaseEntity
    {
        private const string _table = "LEAV_TRX";
        private const string _key = "AUTOINC";
        private string _approved = string.Empty;
        private int? _linkId;
        private string _status = string.Empty;
        private string _empNo = string.Empty;
        private string _leaveCode = string.Empty;
        /// <summary>
        /// Nullable fields start null, so an unassigned date, day or hour stays distinct from a
        /// zero value.
        /// </summary>
        private DateTime? _date = null;
        private double? _day = null;
        private double? _hour = null;
        private string _amPm = string.Empty;
        private string _period = string.Empty;
        private string _cycle = string.Empty;
        private int? _year = null;
        private int? _month = null;
        private string _payPeriod = string.Empty;
        private string _payCycle = string.Empty;
        private string _cl_type = string.Empty;
        /// <summary>
        /// TrnId is held as a nullable double and starts null.
        /// </summary>
        private double? _trnId = null;
        private string _etcLink = string.Empty;

        /// <summary>
        /// Hands LEAV_TRX and AUTOINC to the base as table and key.
        /// </summary>
        public LeaveDetailsEntity() : base(_table, _key) { }

        /// <summary>
        /// Id maps to the AUTOINC key column, while the column named ID is exposed as LinkId below.
        /// </summary>
        [Field("AUTOINC")]
        public int? Id { get; set; }

        [Field("ID")]
        public int? LinkId
        {
            get { return this._linkId; }
            set { Set("ID"); this._linkId = value; }
        }

        [Field("APPROVED")]
        public string Approved
        {
            get { return this._approved; }
            // Assigning Approved directly after Status overrides the value Status chose.
            set { Set("APPROVED"); this._approved = value; }
        }

        [Field("STATUS")]
        public string Status
        {
            get { return this._status; }
            set
            {
                // The new value is stored before the switch, which reads the field, and Set for
                // STATUS runs before any Set for APPROVED.
                Set("STATUS"); this._status = value;

                // Case-sensitive mapping through the Approved setter: "A" gives "Y", "R" gives
                // "N", "P" gives an empty string, "C" gives "Z". Any other value, lower-case "a"
                // or null included, leaves Approved as it was, e.g. after Status = "A" then Status
                // = "X", Approved is still "Y".
                switch (this._status)
                {
                    case "A":
                        this.Approved = "Y";
                        break;
                    case "R":
                        this.Approved = "N";
                        break;
                    case "P":
                        this.Approved = "";
                        break;
                    case "C":
                        this.Approved = "Z";
                        break;
                }
            }
        }

        /// <summary>
        /// EmpNo is stored in the EMPCODE column, not EMP_NO as in EmpEntity.
        /// </summary>
        [Field("EMPCODE")]
        public string EmpNo
        {
            get { return this._empNo; }
            set { Set("EMPCODE"); this._empNo = value; }
        }

        [Field("LEAVE_CODE")]
        public string LeaveCode
        {
            get { return this._leaveCode; }
            set { Set("LEAVE_CODE"); this._leaveCode = value; }
        }

        [Field("DATE")]
        public DateTime? Date
        {
            get { return this._date; }
            set { Set("DATE"); this._date = value; }
        }

        /// <summary>
        /// DAY and HOUR are nullable doubles, null until set.
        /// </summary>
        [Field("DAY")]
        public double? Day
        {
            get { return this._day; }
            set { Set("DAY"); this._day = value; }
        }

        [Field("HOUR")]
        public double? Hour
        {
            get { return this._hour; }
            set { Set("HOUR"); this._hour = value; }
        }

        [Field("AM_PM")]
        public string AmPm
        {
            get { return this._amPm; }
            set { Set("AM_PM"); this._amPm = value; }
        }

        [Field("YEAR")]
        public int? Year
        {
            get { return this._year; }
            set { Set("YEAR"); this._year = value; }
        }

        [Field("MONTH")]
        public int? Month
        {
            get { return this._month; }
            set { Set("MONTH"); this._month = value; }
        }

        [Field("PERIOD")]
        public string Period
        {
            get { return this._period; }
            set { Set("PERIOD"); this._period = value; }
        }

        [Field("CYCLE")]
        public string Cycle
        {
            get { return this._cycle; }
            set { Set("CYCLE"); this._cycle = value; }
        }

        [Field("PAY_PERIOD")]
        public string PayPeriod
        {
            get { return this._payPeriod; }
            set { Set("PAY_PERIOD"); this._payPeriod = value; }
        }

        [Field("PAY_CYCLE")]
        public string PayCycle
        {
            get { return this._payCycle; }
            set { Set("PAY_CYCLE"); this._payCycle = value; }
        }

        [Field("C_L_TYPE")]
        public string ClType
        {
            get { return this._cl_type; }
            set { Set("C_L_TYPE"); this._cl_type = value; }
        }

        [Field("ETC_LINK")]
        public string EtcLink
        {
            get { return this._etcLink; }
            set { Set("ETC_LINK"); this._etcLink = value; }
        }

        [Field("TRN_ID")]
        public double? TrnId
        {
            get { return this._trnId; }
            set { Set("TRN_ID"); this._trnId = value; }
        }
    }
}

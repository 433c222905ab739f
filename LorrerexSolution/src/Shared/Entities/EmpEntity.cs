/*
 * Maps rows of the EMPLOYEE table, keyed on EMP_NO, to an employee object with one property per
 * column, from personal details and dates to organisation codes. Every column setter calls the
 * inherited Set with its column name before storing the value; Id is the one mapped property that
 * does not. Two computed read-only properties sit on top of the stored values: Active decides from
 * EmpNo, TerminationDate and HiredDate whether the employee counts as current, and EmpAliasName
 * picks a display name. EmpName and EmpAlias are redeclared with new, so they hide rather than
 * override the base properties.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Misc;
using Lorrerex.Misc.Attributes;

namespace Lorrerex.Solution.Shared.Entities
{
    public class EmpEntity : BaseEntity
    {
        private const string _table = "EMPLOYEE";
        private const string _key = "EMP_NO";
        private string _empNo = string.Empty;
        private string _empName = string.Empty;
        private string _empAlias = string.Empty;
        private string _sex = string.Empty;
        private DateTime? _dob;
        private string _newIc = string.Empty;
        /// <summary>
        /// Nullable and starting null; Active skips its hire-date test while this is null.
        /// </summary>
        private DateTime? _hiredDate;
        private DateTime? _confirmationDate;
        /// <summary>
        /// Starting null means no termination as far as Active is concerned.
        /// </summary>
        private DateTime? _terminationDate;
        private string _emailAddress = string.Empty;
        private string _companyCode = string.Empty;
        private string _departmentCode = string.Empty;
        private string _sectionCode = string.Empty;
        private string _divisionCode = string.Empty;
        private string _branchCode = string.Empty;
        private string _locationCode = string.Empty;
        private string _costCentreCode = string.Empty;
        private string _classificationCode = string.Empty;
        private string _jobGradeCode = string.Empty;
        private string _categoryCode = string.Empty;
        private string _occupationCode = string.Empty;
        private string _winId = string.Empty;
        private string _ePass = string.Empty;
        private string _payGroup = string.Empty;
        private string _maritalStatus = string.Empty;
        private DateTime? _changeDate;
        /// <summary>
        /// Non-nullable, so an unassigned value reads as 0 rather than null, unlike the date
        /// fields.
        /// </summary>
        private double _dayWorkPerWeek;
        private string _nationalCode = string.Empty;
        private string _mobilePhone = string.Empty;
        /// <summary>
        /// Public field with no initializer: null until a caller assigns a dictionary.
        /// </summary>
        public Dictionary<string, string> EmpField;

        /// <summary>
        /// Fixes EMPLOYEE and EMP_NO as the table and key handed to the base.
        /// </summary>
        public EmpEntity() : base(_table, _key) { }

        /// <summary>
        /// Plain auto-property outside the Set calls; the key for this entity is EMP_NO, not ID.
        /// </summary>
        [Field("ID")]
        public string Id { get; set; }

        [Field("EMP_NO", true, "Emp No", 1)]
        public string EmpNo
        {
            get { return this._empNo; }
            // Set gets _key, whose value "EMP_NO" matches this property's column name.
            set { Set(_key); this._empNo = value; }
        }

        /// <summary>
        /// Hides the base EmpName with a separate backing field: a value assigned through a
        /// BaseEntity-typed reference lands in the base field and is not seen here, and the reverse
        /// holds too.
        /// </summary>
        [Field("EMP_NAME")]
        public new string EmpName
        {
            get { return this._empName; }
            set { Set("EMP_NAME"); this._empName = value; }
        }

        /// <summary>
        /// Hides the base EmpAlias the same way; EmpAliasName reads this version.
        /// </summary>
        [Field("EMP_ALIAS")]
        public new string EmpAlias
        {
            get { return this._empAlias; }
            set { Set("EMP_ALIAS"); this._empAlias = value; }
        }

        [Field("SEX")]
        public string Sex
        {
            get { return this._sex; }
            set { Set("SEX"); this._sex = value; }
        }

        [Field("DOB")]
        public DateTime? Dob
        {
            get { return this._dob; }
            set { Set("DOB"); this._dob = value; }
        }

        [Field("NEW_IC")]
        public string NewIc
        {
            get { return this._newIc; }
            set { Set("NEW_IC"); this._newIc = value; }
        }


        [Field("HIRED_DATE")]
        public DateTime? HiredDate
        {
            get { return this._hiredDate; }
            set { Set("HIRED_DATE"); this._hiredDate = value; }
        }

        /// <summary>
        /// ConfirmationDate maps to the CONFIRM_ON_DATE column.
        /// </summary>
        [Field("CONFIRM_ON_DATE")]
        public DateTime? ConfirmationDate
        {
            get { return this._confirmationDate; }
            set { Set("CONFIRM_ON_DATE"); this._confirmationDate = value; }
        }

        [Field("TERMINATION_DATE")]
        public DateTime? TerminationDate
        {
            get { return this._terminationDate; }
            set { Set("TERMINATION_DATE"); this._terminationDate = value; }
        }

        /// <summary>
        /// Column name differs from the property: EmailAddress is stored as EMAIL_AC_NO.
        /// </summary>
        [Field("EMAIL_AC_NO")]
        public string EmailAddress
        {
            get { return this._emailAddress; }
            set { Set("EMAIL_AC_NO"); this._emailAddress = value; }
        }

        [Field("COMPANY_CODE")]
        public string CompanyCode
        {
            get { return this._companyCode; }
            set { Set("COMPANY_CODE"); this._companyCode = value; }
        }

        [Field("DEPARTMENT_CODE")]
        public string DepartmentCode
        {
            get { return this._departmentCode; }
            set { Set("DEPARTMENT_CODE"); this._departmentCode = value; }
        }

        [Field("SECTION_CODE")]
        public string SectionCode
        {
            get { return this._sectionCode; }
            set { Set("SECTION_CODE"); this._sectionCode = value; }
        }

        [Field("DIVISION_CODE")]
        public string DivisionCode
        {
            get { return this._divisionCode; }
            set { Set("DIVISION_CODE"); this._divisionCode = value; }
        }

        [Field("BRANCH_CODE")]
        public string BranchCode
        {
            get { return this._branchCode; }
            set { Set("BRANCH_CODE"); this._branchCode = value; }
        }

        [Field("LOCATION_CODE")]
        public string LocationCode
        {
            get { return this._locationCode; }
            set { Set("LOCATION_CODE"); this._locationCode = value; }
        }

        [Field("COST_CENTRE_CODE")]
        public string CostCentreCode
        {
            get { return this._costCentreCode; }
            set { Set("COST_CENTRE_CODE"); this._costCentreCode = value; }
        }

        [Field("CLASSIFICATION_CODE")]
        public string ClassificationCode
        {
            get { return this._classificationCode; }
            set { Set("CLASSIFICATION_CODE"); this._classificationCode = value; }
        }

        [Field("JOB_GRADE_CODE")]
        public string JobGradeCode
        {
            get { return this._jobGradeCode; }
            set { Set("JOB_GRADE_CODE"); this._jobGradeCode = value; }
        }

        [Field("CATEGORY_CODE")]
        public string CategoryCode
        {
            get { return this._categoryCode; }
            set { Set("CATEGORY_CODE"); this._categoryCode = value; }
        }

        [Field("OCCUPATION_CODE")]
        public string OccupationCode
        {
            get { return this._occupationCode; }
            set { Set("OCCUPATION_CODE"); this._occupationCode = value; }
        }

        [Field("WIN_ID")]
        public string WinId
        {
            get { return this._winId; }
            set { Set("WIN_ID"); this._winId = value; }
        }

        [Field("E_PASS")]
        public string EPass
        {
            get { return this._ePass; }
            set { Set("E_PASS"); this._ePass = value; }
        }

        [Field("PAY_GROUP")]
        public string PayGroup
        {
            get { return this._payGroup; }
            set { Set("PAY_GROUP"); this._payGroup = value; }
        }

        [Field("MARITAL_STATUS")]
        public string MaritalStatus
        {
            get { return this._maritalStatus; }
            set { Set("MARITAL_STATUS"); this._maritalStatus = value; }
        }

        [Field("CHANGE_DATE")]
        public DateTime? ChangeDate
        {
            get { return this._changeDate; }
            set { Set("CHANGE_DATE"); this._changeDate = value; }
        }

        [Field("DAY_WORK_PERWEEK")]
        public double DayWorkPerWeek
        {
            get { return this._dayWorkPerWeek; }
            set { Set("DAY_WORK_PERWEEK"); this._dayWorkPerWeek = value; }
        }

        [Field("NATIONAL_CODE")]
        public string NationalCode
        {
            get { return this._nationalCode; }
            set { Set("NATIONAL_CODE"); this._nationalCode = value; }
        }

        [Field("MOBILE_PHONE")]
        public string MobilePhone
        {
            get { return this._mobilePhone; }
            set { Set("MOBILE_PHONE"); this._mobilePhone = value; }
        }

        /// <summary>
        /// Derived, not mapped: it has no Field attribute and no setter.
        /// </summary>
        public bool Active
        {
            get
            {
                // An empty or null EmpNo counts as inactive before any date is checked.
                if (string.IsNullOrEmpty(this.EmpNo))
                {
                    return false;
                }
                else if (this.TerminationDate != null && this.TerminationDate.ToDateTime() < DateTime.Today)
                {
                    // Termination test: the converted TerminationDate is compared with
                    // DateTime.Today, which is midnight, so a value equal to today's midnight is
                    // not earlier and leaves the employee active.
                    return false;
                }
                else if (this.HiredDate != null && this.HiredDate > DateTime.Now)
                {
                    // Hiring test compares with DateTime.Now, including time of day: with
                    // HiredDate today 00:00 and the clock at 10:30 the date is not later, so this
                    // passes; a HiredDate of tomorrow returns false here. A null HiredDate skips
                    // the test.
                    return false;
                }

                // Reached only with an EmpNo, no past termination and no future hire date.
                return true;
            }
        }

        public string EmpAliasName
        {
            get
            {
                // Null or empty alias falls back to EmpName: alias "" with EmpName "X" gives "X";
                // a non-empty alias is returned as is, even when EmpName is also set.
                if (string.IsNullOrEmpty(this.EmpAlias))
                {
                    return EmpName;
                }
                return this.EmpAlias;
            }
        }
    }
}

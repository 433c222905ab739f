/*
 * Defines shared constants for the time-sheet module: role codes with labels, email and
 * push-notification subjects, action names, adjustment and component codes, method enums, table
 * names and other keys, each grouped in a nested struct, class or enum. Resource derives from the
 * shared Resource, and the API-layer Resource derives from it, so these names can also be reached
 * through that class unless it declares a nested type of the same name. Many groups reuse the same
 * strings, so a value alone does not tell which group it came from.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Core
{
    public class Resource : Shared.Resource
    {
        /// <summary>
        /// This string equals the namespace's name, but renaming the namespace leaves the constant
        /// unchanged.
        /// </summary>
        public const string ModuleNameSpace = "Lorrerex.Solution.TimeSheet";

        /// <summary>
        /// Each get builds a new dictionary, so a caller may change the one it receives without
        /// affecting later reads, at the cost of one allocation per access. Keys are short codes
        /// and values are labels; for example, Roles["hr"] gives "HR", while an unknown key such as
        /// "guest" throws KeyNotFoundException through the indexer.
        /// </summary>
        public static Dictionary<string, string> Roles
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    { "emp", "Employee" },
                    { "sup", "Supervisor" },
                    { "entry", "Entry Officer" },
                    { "hr", "HR" },
                    { "admin", "Administrator" },
                };
            }
        }

        /// <summary>
        /// The email subjects are fixed text with no placeholders, unlike the PushSubject Pending
        /// strings below.
        /// </summary>
        public class EmailSubject
        {
            public struct OtRequisition
            {
                public const string Withdraw = "OT Request Has Been Withdrawn";
                public const string Pending = "OT Request For Approval";
                public const string Approve = "OT Request Has Been Approved";
                public const string Reject = "OT Request Has Been Rejected";
            }

            public struct TimeSheet
            {
                public const string Pending = "Timesheet For Approval";
                public const string Approve = "Timesheet Has Been Approved";
                public const string Reject = "Timesheet Has Been Rejected";
            }
        }

        public class PushSubject
        {
            public struct OtRequisition
            {
                public const string Submit = "Online Overtime Requisition";
                public const string ReSubmit = "Resubmit Online OT Request Application";
                /// <summary>
                /// This string has a {0} slot, so it must go through string.Format with one
                /// argument; for example, string.Format(Pending, "final") yields "Overtime
                /// Requisition is pending for final approver". Used unformatted, the braces appear
                /// literally.
                /// </summary>
                public const string Pending = "Overtime Requisition is pending for {0} approver";
                public const string Recommended = "Overtime Requisition Has Been Recommended";
                public const string Verify = "Overtime Requisition Has Been Verified";
                public const string Approve = "Overtime Requisition Has Been Approved";
                public const string Reject = "Overtime Requisition Has Been Rejected";
                public const string Update = "Overtime Requisition Has Been Amended";
            }

            public struct TimeSheet
            {
                public const string Submit = "Online TimeSheet Application";
                public const string ReSubmit = "Resubmit Online TimeSheet Application";
                /// <summary>
                /// This follows the same one-slot pattern as the overtime Pending text above.
                /// </summary>
                public const string Pending = "TimeSheet Amendment is pending for {0} approver";
                public const string Approve = "TimeSheet Amendment Has Been Approved";
                public const string Reject = "TimeSheet Amendment Has Been Rejected";
                public const string Update = "Online TimeSheet Amendment";
            }
        }

        /// <summary>
        /// Generic action names come first, then the overtime ones, each of which is a generic name
        /// with OtReq appended; for example, Approve becomes ApproveOtReq.
        /// </summary>
        public struct Action
        {
            // generic
            public const string Save = "Save";
            public const string ReSave = "ReSave";
            public const string Submit = "Submit";
            public const string ReSubmit = "ReSubmit";
            public const string Approve = "Approve";
            public const string Reject = "Reject";
            public const string Cancel = "Cancel";
            public const string Search = "Search";
            public const string Sort = "Sort";
            public const string Withdraw = "Withdraw";
            public const string Send = "Send";

            public const string Update = "Update";
            public const string Pending = "Pending";

            // otReq
            public const string ApproveOtReq = "ApproveOtReq";
            public const string RejectOtReq = "RejectOtReq";
            public const string WithdrawOtReq = "WithdrawOtReq";
            public const string UpdateOtReq = "UpdateOtReq";
            public const string SubmitOtReq = "SubmitOtReq";
            public const string PendingOtReq = "PendingOtReq";
        }

        /// <summary>
        /// The Clear codes share values with TimeSheetComponent where they overlap (LT, UT, OT,
        /// OTTI, MEAL, ML). The two Get codes are the ClearOverTime and ClearEarlyOverTime codes
        /// with a leading '!', so a check that strips that character would read them as the Clear
        /// codes.
        /// </summary>
        public struct AdjustType
        {
            public const string ClearOdd = "ODD";
            public const string ClearMeal = "MEAL";
            public const string ClearLate = "LT";
            public const string ClearUnderTime = "UT";
            public const string ClearMealLate = "ML";
            public const string ClearBreak1Late = "BK1LATE";
            public const string ClearBreak2Late = "BK2LATE";
            public const string ClearOverTime = "OT";
            public const string ClearEarlyOverTime = "OTTI";
            public const string GetOverTime = "!OT";
            public const string GetEarlyOverTime = "!OTTI";
        }

        /// <summary>
        /// Values run 0 through 13 with no gaps, and each member has an explicit value, so
        /// reordering the lines changes nothing, whereas reusing or renumbering a value changes
        /// what stored numbers select.
        /// </summary>
        public enum AllowanceMethod
        {
            WorkHours = 0,
            NormalHours = 1,
            OvertimeHours = 2,
            OvertimeHoursForTimeIn = 3,
            OvertimeHoursForTimeOut = 4,
            OvertimeHoursForTimeInOut = 5,
            WorkHoursEquivalent = 6,
            OvertimeHoursEquivalent = 7,
            TotalOtHoursEquivalent = 8,
            TimeIn = 9,
            TimeOut = 10,
            OutOfTimeRange = 11,
            OutOfTimeRangeEquivalent = 12,
            TimeLineEquivalent = 13,
        }

        /// <summary>
        /// Break1Method and Break2Method both give InOut the value 1, but as separate enum types
        /// they cannot be compared without a cast.
        /// </summary>
        public enum Break1Method
        {
            FourthFifth = 0,
            InOut = 1
        }

        public enum Break2Method
        {
            SixthSeventh = 0,
            InOut = 1
        }

        public struct CodeCategory
        {
            public const string WorkGroup = "WGP";
            public const string LeaveProfile = "LVP";
            public const string Adjust = "ADJ";
            public const string EmployeeField = "EFL";
            public const string Country = "CTT";
        }

        /// <summary>
        /// These case-sensitive strings mix styles, such as "timesheet", "shiftSetup" and
        /// "timesheetMobile". TimeSheet, OtReq and JobSheet equal the matching FlowType strings, so
        /// a bare value cannot show which group it came from.
        /// </summary>
        public struct DataType
        {
            public const string TimeSheet = "timesheet";
            public const string SumSheet = "sumsheet";
            public const string WeeklySheet = "weeklysheet";
            public const string JobSheet = "jobsheet";
            public const string Journal = "journal";
            public const string ShiftSetup = "shiftSetup";

            public const string TimeSheetBreak = "timesheetBreak";
            public const string TimeSheetMobile = "timesheetMobile";
            public const string JobSheetMobile = "jobsheetMobile";

            public const string TimeSheetInBatchApprove = "timesheetInBatchApprove";
            public const string TimeSheetInBatchDetails = "timesheetInBatchDetails";
            public const string TimeSheetInUpdateStatus = "timesheetInUpdateStatus";
            public const string TimeSheetNotifyDetails = "timesheetInNotifyDetails";
            public const string TimeSheetInputBulk = "timesheetInInputBulk";

            public const string OtReq = "otreq";
            public const string OtReqNotifyDetails = "otreqInNotifyDetails";
            public const string OtReqInputBulk = "otreqInInputBulk";

            public const string CodeSetup = "codeSetup";
            public const string OtReqMobile = "otreqMobile";
        }

        /// <summary>
        /// "WORKGROUP" is a different string from CodeCategory.WorkGroup ("WGP") and
        /// ParamValue.Workgroup ("Workgroup").
        /// </summary>
        public struct EmpsField
        {
            public const string WorkGroup = "WORKGROUP";
        }

        public struct FilterType
        {
            public const string Day = "DAY";
            public const string List = "LIST";
        }

        public struct FlowType
        {
            public const string TimeSheet = "timesheet";
            public const string OtRequisition = "otreq";
            public const string JobSheet = "jobsheet";
            public const string Employee = "employee";
        }

        /// <summary>
        /// In and Out are bare words, while lunch and break entries put the prefix L_, B1_ or B2_
        /// before In or Out.
        /// </summary>
        public struct InOutType
        {
            public const string In = "In";
            public const string Out = "Out";
            public const string LunchIn = "L_In";
            public const string LunchOut = "L_Out";
            public const string Break1In = "B1_In";
            public const string Break1Out = "B1_Out";
            public const string Break2In = "B2_In";
            public const string Break2Out = "B2_Out";
        }

        /// <summary>
        /// None is 0, so an unset LeaveType field reads as None.
        /// </summary>
        public enum LeaveType
        {
            None = 0,
            FullDay = 1,
            HalfDay = 2,
            TwoHalfDay = 3
        }

        public struct LocationCategory
        {
            public const string Wifi = "wifi";
            public const string Radius = "radius";
        }

        /// <summary>
        /// TimeRange is 0 and is therefore the value of an unset MealMethod field.
        /// </summary>
        public enum MealMethod
        {
            TimeRange = 0,
            SecondThird = 1,
            InOut = 2
        }

        /// <summary>
        /// These codes are digit strings, not numbers, so they match by string equality: "1"
        /// matches AfterRound, but the int 1 does not. MinusMealLate uses the same four codes, so a
        /// code alone does not say which setting it belongs to.
        /// </summary>
        public struct MinusLate
        {
            public const string AfterRound = "1";
            public const string BeforeRound = "2";
            public const string AfterRoundWithClearLate = "3";
            public const string BeforeRoundWithClearLate = "4";
        }

        public struct MinusMealLate
        {
            public const string AfterRound = "1";
            public const string BeforeRound = "2";
            public const string AfterRoundWithClearLate = "3";
            public const string BeforeRoundWithClearLate = "4";
        }

        /// <summary>
        /// Page names are camel case, so Page.TimeSheet ("timeSheet") differs from
        /// DataType.TimeSheet ("timesheet") under ordinal comparison.
        /// </summary>
        public struct Page
        {
            public const string TimeSheet = "timeSheet";
            public const string BatchApprove = "batchApprove";
            public const string DutyRoster = "dutyRoster";
            public const string DutyCopy = "dutyCopy";
            public const string Report = "report";
            public const string Chart = "chart";
            public const string OtRequisition = "otRequisition";
            public const string Journal = "journal";

            public const string ImportTiming = "importTiming";
            public const string EmpPeriodSetup = "empPeriodSetup";
            public const string ShiftSchedule = "shiftSchedule";
            public const string EmpCalendar = "empCalendar";

            public const string ApprovalSetup = "approvalSetup";
        }

        public struct ParamCategory
        {
            public const string Raw = "raw";
        }

        /// <summary>
        /// ParamValue.OtReq is "OtReq" while DataType.OtReq is "otreq", so the two differ under
        /// ordinal comparison.
        /// </summary>
        public struct ParamValue
        {
            public const string Id = "Id";
            public const string IdIds = "IdIds";
            public const string IdRange = "IdRange";
            public const string Value = "Value";
            public const string ValuePopup = "ValuePopup";

            public const string Role = "Role";
            public const string Workgroup = "Workgroup";
            public const string WorkgroupShift = "WorkgroupShift";
            public const string EmpDateRange = "EmpDateRange";

            public const string OtReq = "OtReq";

            public const string TimeSheetInputBulk = "TimeSheetInputBulk";
            public const string OtReqInputBulk = "OtReqInputBulk";
        }

        public struct PeriodCategory
        {
            public const string DutyRoster = "DutyRoster";
            public const string Report = "Report";
            public const string Chart = "Chart";
        }

        /// <summary>
        /// The values are lower case, so PostBackType.Save ("save") differs from Action.Save
        /// ("Save") under ordinal comparison.
        /// </summary>
        public struct PostBackType
        {
            public const string Add = "add";
            public const string Edit = "edit";
            public const string Save = "save";
        }

        public struct ShiftType
        {
            public const string Week = "W";
        }

        public struct Sorts
        {
            public const string Date = "Date";
            public const string EmpNo = "EmpNo";
            public const string Status = "Status";
        }

        /// <summary>
        /// BlankPending is a string of its own, so an equality test against Blank or Pending does
        /// not match it.
        /// </summary>
        public struct Status
        {
            public const string Blank = "Blank";
            public const string Pending = "Pending";
            public const string Approved = "Approved";
            public const string Rejected = "Rejected";

            public const string BlankPending = "BlankPending";
        }

        /// <summary>
        /// TimeSheet, JobSheet, OtRequisition, SumSheet and WeeklySheet all begin with TMS_TRANS,
        /// and both journal tables begin with TMS_JOURNAL, so a prefix test on TMS_JOURNAL matches
        /// both.
        /// </summary>
        public struct TableName
        {
            public const string Approval = "TMS_APPROVAL";

            public const string Journal = "TMS_JOURNAL";
            public const string JournalImage = "TMS_JOURNAL_IMAGE";

            public const string TimeSheet = "TMS_TRANS";
            public const string JobSheet = "TMS_TRANS_JOB";
            public const string OtRequisition = "TMS_TRANS_REQ";
            public const string SumSheet = "TMS_TRANS_SUM";
            public const string WeeklySheet = "TMS_TRANS_WEEK";
        }

        /// <summary>
        /// Several codes combine others: CNPH is CN followed by PH, and OTTI begins with OT, so a
        /// test for a leading "OT" also matches Total.
        /// </summary>
        public struct TimeSheetComponent
        {
            public const string TimeIn = "TI";
            public const string TimeOut = "TO";
            public const string Late = "LT";
            public const string UnderTime = "UT";
            public const string OverTime = "OT";
            public const string Total = "OTTI";
            public const string DayRate = "DR";
            public const string Allowance = "ALW";
            public const string Entitlement = "ET";
            public const string CrossNight = "CN";
            public const string PublicHoliday = "PH";
            public const string CrossNightToPublicHoliday = "CNPH";
            public const string Meal = "MEAL";
            public const string Normal = "NM";
            public const string Round = "RND";
            public const string Ratio = "RATIO";
            public const string MealLate = "ML";
            public const string Lieu = "LIEU";
            public const string PublicHolidayDayRate = "PR";
        }
    }
}

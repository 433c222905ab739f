/*
 * Holds the string constants the time-sheet API layer uses: controller and action names, control
 * and token keys, image file names, layout codes, sort keys and location categories. They are
 * grouped into nested structs that contain only const fields. Resource derives from the core
 * time-sheet Resource, so nested types declared only in the base, such as TableName or Status, can
 * also be reached through this class's name. Where a nested type here shares a name with one in
 * the base (FlowType, LocationCategory, Sorts), code that names it through this class gets the
 * version declared here.
 */
namespace Lorrerex.Solution.TimeSheet.Api.Core
{
    /// <summary>
    /// Every member is a compile-time constant, so an assembly that uses one keeps the value it was
    /// built with; after changing a value here, those callers must be rebuilt to see it.
    /// </summary>
    public class Resource : Lorrerex.Solution.TimeSheet.Core.Resource
    {
        /// <summary>
        /// The ClockIn keys read the same as the ScanItem properties JobNo, ActivityNo, TaskNo and
        /// SubCategory.
        /// </summary>
        public struct ControlKeys
        {
            public struct ClockIn
            {
                public const string JobNo = "JobNo";
                public const string ActivityNo = "ActivityNo";
                public const string TaskNo = "TaskNo";
                public const string SubCategory = "SubCategory";
            }

            public struct Duty
            {
                public const string Shift = "Shift";
                public const string Save = "Save";
            }
        }

        /// <summary>
        /// Controller names sit directly in Controllers, and their action names sit in
        /// Controllers.Actions under one struct per area, so a full reference reads like
        /// Resource.Controllers.Actions.Journal.Scan.
        /// </summary>
        public struct Controllers
        {
            public const string Journal = "Journal";
            public const string TimeSheet = "TimeSheet";
            public const string OtReq = "OtReq";
            public const string TimeSheetPage = "TimeSheetPage";
            public const string Shift = "Shift";
            public const string Calendar = "Calendar";
            public const string WeeklySheet = "WeeklySheet";
            public const string JobSheet = "JobSheet";

            /// <summary>
            /// Action groups and controller constants do not pair one-to-one. Code and Page have no
            /// controller constant of the same name, Shift has no action group, and the OTReq group
            /// differs in case from the OtReq controller.
            /// </summary>
            public struct Actions
            {
                public struct Calendar
                {
                    public const string Get = "Get";
                    public const string Update = "Update";
                }

                public struct Code
                {
                    public const string GetWorkGroup = "GetWorkGroup";
                    public const string GetShift = "GetShift";
                }

                public struct JobSheet
                {
                    public const string Get = "Get";
                    public const string Delete = "Delete";
                    public const string GetDetails = "GetDetails";
                    public const string Insert = "Insert";
                    public const string Update = "Update";
                }

                public struct Journal
                {
                    public const string Scan = "Scan";
                    public const string Get = "Get";
                    public const string GetImage = "GetImage";
                    public const string InsertImage = "InsertImage";
                    public const string GetLocation = "GetLocation";
                    public const string CheckRadius = "CheckRadius";
                    public const string InsertDetails = "InsertDetails";
                    public const string GetDetails = "GetDetails";
                    public const string GetSubCategory = "GetSubCategory";
                }

                public struct OTReq
                {
                    public const string Get = "Get";
                    public const string GetInbox = "GetInbox";
                    public const string GetNew = "GetNew";
                    public const string GetOtReq = "GetOtReq";
                    public const string GetDetails = "GetDetails";
                    public const string AdjustApprove = "AdjustApprove";
                    public const string AdjustReject = "AdjustReject";
                    public const string Approve = "Approve";
                    public const string Reject = "Reject";
                    public const string Adjust = "Adjust";
                    public const string Insert = "Insert";
                }

                /// <summary>
                /// Page and TimeSheetPage hold the same five action strings, so a value taken from
                /// either compares equal.
                /// </summary>
                public struct Page
                {
                    public const string GetClockIn = "GetClockIn";
                    public const string GetDuty = "GetDuty";
                    public const string GetTimeSheet = "GetTimeSheet";
                    public const string GetJobSheet = "GetJobSheet";
                    public const string GetOtReq = "GetOtReq";
                }

                public struct TimeSheet
                {
                    public const string Get = "Get";
                    public const string GetTimeSheet = "GetTimeSheet";
                    public const string GetDetails = "GetDetails";
                    public const string Adjust = "Adjust";
                    public const string Approve = "Approve";
                    public const string Reject = "Reject";
                    public const string AdjustApprove = "AdjustApprove";
                    public const string AdjustReject = "AdjustReject";
                    public const string Insert = "Insert";
                    public const string Delete = "Delete";
                    public const string GetCallback = "GetCallback";
                }

                public struct TimeSheetPage
                {
                    public const string GetDuty = "GetDuty";
                    public const string GetClockIn = "GetClockIn";
                    public const string GetTimeSheet = "GetTimeSheet";
                    public const string GetJobSheet = "GetJobSheet";
                    public const string GetOtReq = "GetOtReq";
                }

                public struct WeeklySheet
                {
                    public const string Get = "Get";
                    public const string GetPeriods = "GetPeriods";
                }
            }
        }

        /// <summary>
        /// The values are lower case and equal the base FlowType's TimeSheet and OtRequisition
        /// strings, so an ordinal comparison treats a value from either struct as the same flow.
        /// </summary>
        public struct FlowType
        {
            public const string Timesheet = "timesheet";
            public const string OtReq = "otreq";
        }

        public struct ImageName
        {
            public const string LateHour = "hour_late.png";
            public const string UndertimeHour = "hour_undertime.png";
            public const string WorkHour = "hour_work.png";
            public const string NormalHour = "hour_normal.png";
            public const string OvertimeHour = "hour_overtime.png";
        }

        /// <summary>
        /// Several codes equal strings in the base TimeSheetComponent (NM, LT, UT, OT, DR, ALW).
        /// WK, TIMEIN and TIMEOUT have no equal there; the base uses TI and TO for time in and out.
        /// </summary>
        public struct LayoutCode
        {
            public const string Work = "WK";
            public const string Normal = "NM";
            public const string Undertime = "UT";
            public const string Late = "LT";
            public const string Overtime = "OT";
            public const string TimeIn = "TIMEIN";
            public const string TimeOut = "TIMEOUT";
            public const string Allowance = "ALW";
            public const string DayRate = "DR";
        }

        /// <summary>
        /// The member names and values are the same as the base LocationCategory, so editing only
        /// one copy makes the two names yield different strings.
        /// </summary>
        public struct LocationCategory
        {
            public const string Wifi = "wifi";
            public const string Radius = "radius";
        }

        public struct Module
        {
            public const string TimeSheet = "TimeSheet";
        }

        /// <summary>
        /// In and Out equal the base InOutType.In and InOutType.Out, which also lists the lunch and
        /// break variants.
        /// </summary>
        public struct ScanInOut
        {
            public const string In = "In";
            public const string Out = "Out";
        }

        /// <summary>
        /// These sort keys differ from the base Sorts, which has Date where this struct has
        /// EmpName.
        /// </summary>
        public struct Sorts
        {
            public const string EmpName = "EmpName";
            public const string EmpNo = "EmpNo";
            public const string Status = "Status";
        }

        /// <summary>
        /// The members mirror Sorts by name and hold the display text for each key; for example,
        /// SortsDesc.EmpNo gives "Employee No" for the Sorts.EmpNo key, so a new sort key has no
        /// label until one is added here.
        /// </summary>
        public struct SortsDesc
        {
            public const string EmpName = "Employee Name";
            public const string EmpNo = "Employee No";
            public const string Status = "Status";
        }

        /// <summary>
        /// TokenKeys.ClockIn.Radius is "Radius" while LocationCategory.Radius is "radius", so the
        /// two do not compare equal under ordinal comparison.
        /// </summary>
        public struct TokenKeys
        {
            public const string CallBack = "CallBack";
            public const string ImportJob = "ImportJob";
            public const string HoursDuration = "HoursDuration";
            public const string BackDate = "BackDate";
            public const string CalEditBackDate = "CalEditBackDate";
            public const string FilePick = "FilePick";

            public struct ClockIn
            {
                public const string WifiLocation = "WifiLocation";
                public const string InOutCamera = "InOutCamera";
                public const string InOutLogin = "InOutLogin";
                public const string Radius = "Radius";
                public const string JobEmpSetup = "JobEmpSetup";
                public const string OnInOutEmps = "OnInOutEmps";
                public const string SafeEntry = "SafeEntry";
                public const string ImportMeal = "ImportMeal";
                public const string ImportBreak1 = "ImportBreak1";
                public const string ImportBreak2 = "ImportBreak2";
            }
        }
    }
}

/*
 * Gathers the leave module's fixed codes and display texts: nested structs of string or int
 * constants for statuses, roles, pages, leave types, calculation settings and message templates.
 * Static methods turn a stored code into the text shown to users. Each text method switches on the
 * constants of one struct here, so a code and its label stay tied together, and an unknown value
 * gives an empty string. GetStatusText combines an approval status, a request type and a stage
 * into one label. Roles and Pages build a new dictionary on every read. Many texts are
 * string.Format templates whose {0}, {1} and {2} markers need matching arguments.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Misc;
using Lorrerex.Misc.Utils;

namespace Lorrerex.Solution.Leave.Core
{
    /// <summary>
    /// Derives from Shared.Resource, so static members declared there can also be reached through
    /// this class.
    /// </summary>
    public class Resource : Shared.Resource
    {
        /// <summary>
        /// Like every const here, the value is copied into each calling assembly at compile time,
        /// so callers built against an older value keep it until they are rebuilt.
        /// </summary>
        public const string ModuleNameSpace = "Lorrerex.Solution.Leave";

        /// <summary>
        /// Expression-bodied, so each read builds a new dictionary. Changes a caller makes are gone
        /// on the next read, and a duplicate key would throw ArgumentException at read time, not
        /// earlier. The "sa" key is a literal with no Role constant behind it.
        /// </summary>
        public static Dictionary<string, string> Roles => new Dictionary<string, string>
        {
            { Role.Employee , "Employee" },
            { Role.Supervisor , "Supervisor" },
            { Role.EntryOfficer , "Entry Officer" },
            { Role.Hr, "HR" },
            { Role.Admin, "Administrator" },
            { "sa", "Super Account" },
            { Role.Viewer, "Viewer" }
        };

        /// <summary>
        /// Maps a stored ChildMethod code to its label, and the stored strings differ from the
        /// labels. A switch on a null string matches no case, so null, like any unknown value,
        /// returns an empty string.
        /// </summary>
        public static string ChildMethodText(string value)
        {
            switch (value)
            {
                case ChildMethod.Calendar:
                    return "Calendar";
                case ChildMethod.Anniversary:
                    return "Anniversary";
                case ChildMethod.ExactAnn:
                    return "Exact Anniversary";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Turns one of the three CcRequired digit codes into its label. For example, "3" gives
        /// "Self Input", while "4" or null give an empty string.
        /// </summary>
        public static string CcRequiredText(string value)
        {
            switch (value)
            {
                case CcRequired.Auto:
                    return "Auto";
                case CcRequired.Optional:
                    return "Optional";
                case CcRequired.Self:
                    return "Self Input";
                default:
                    return "";
            }
        }

        /// <summary>
        /// WorkMethod.Day is stored as "W", so "W" returns "Day(s)". String switches compare
        /// exactly and case-sensitively, so "w" falls to the empty default.
        /// </summary>
        public static string WorkMethodText(string value)
        {
            switch (value)
            {
                case WorkMethod.Hour:
                    return "Hour(s)";
                case WorkMethod.Day:
                    return "Day(s)";
                case WorkMethod.Calendar:
                    return "Calendar";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Every LeaveType member has a case here, and PaidPate and Pate share one label through
        /// stacked case labels. Case labels must be distinct constants, so two LeaveType members
        /// given the same string would stop this switch from compiling.
        /// </summary>
        public static string LeaveTypeText(string value)
        {
            switch (value)
            {
                case LeaveType.Adoption:
                    return "Adoption Leave";
                case LeaveType.Compassionate:
                    return "Compasionate Leave";
                case LeaveType.PaidPate:
                case LeaveType.Pate:
                    return "Paternity Leave";
                case LeaveType.Mate:
                    return "Maternity Leave";
                case LeaveType.Hospital:
                    return "Hosp Leave";
                case LeaveType.Oil:
                    return "OIL Leave";
                case LeaveType.Ro:
                    return "RO Leave";
                case LeaveType.SharedParental:
                    return "Shared Parental Leave";
                case LeaveType.Sick:
                    return "Sick Leave";
                case LeaveType.Annual:
                    return "Annual Leave";
                case LeaveType.Child:
                    return "Child Care Leave";
                case LeaveType.Birthday:
                    return "Birthday Leave";
                case LeaveType.NS:
                    return "National Service";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Picks the label by status first, then by type and stage. Stages 0, 1 and 2 have fixed
        /// labels, and any other stage, including null, goes to the default branch. That branch
        /// formats an ordinal of stage plus one. Example: status "P", a type other than "C" and
        /// stage 3 give PendingFor filled with StrUtil.GetOrdinal(4). An unknown or null status
        /// matches no case and ends at the empty-string return.
        /// </summary>
        public static string GetStatusText(string status, string type, int? stage)
        {
            switch (status)
            {
                case ApprovalStatus.Planned:
                    return StatusText.Planned;
                // This guarded case must stay above the plain Pending case. Otherwise the plain
                // case would already cover it, and the compiler rejects a case that an earlier
                // case subsumes.
                case ApprovalStatus.Pending when type == "C":
                    switch (stage)
                    {
                        case 0:
                            return StatusText.PendingCancel;
                        case 1:
                            return StatusText.RecommendCancel;
                        case 2:
                            return StatusText.VerifyCancel;
                        default:
                            // Example: stage 5 passes 6 to StrUtil.GetOrdinal, and the result
                            // fills the single {0} of PendingCancelFor.
                            return string.Format(StatusText.PendingCancelFor, StrUtil.GetOrdinal(stage.ToInt() + 1));
                    }
                case ApprovalStatus.Pending:
                    switch (stage)
                    {
                        case 0:
                            return StatusText.Pending;
                        case 1:
                            return StatusText.Recommended;
                        case 2:
                            return StatusText.Verified;
                        default:
                            // Same default rule as the cancellation branch, but the ordinal fills
                            // PendingFor.
                            return string.Format(StatusText.PendingFor, StrUtil.GetOrdinal(stage.ToInt() + 1));
                    }
                case ApprovalStatus.Rejected:
                    return StatusText.Rejected;
                case ApprovalStatus.Cancel:
                    return StatusText.Cancelled;
                case ApprovalStatus.Withdraw:
                    return StatusText.Withdraw;
                // An approved record with type "C" gets the cancellation labels by stage, the same
                // as a pending one, not "Approved". It must stay above the plain Approved case for
                // the same ordering reason as the Pending pair.
                case ApprovalStatus.Approved when type == "C":
                    switch (stage)
                    {
                        case 0:
                            return StatusText.PendingCancel;
                        case 1:
                            return StatusText.RecommendCancel;
                        case 2:
                            return StatusText.VerifyCancel;
                        default:
                            return string.Format(StatusText.PendingCancelFor, StrUtil.GetOrdinal(stage.ToInt() + 1));
                    }
                case ApprovalStatus.Approved:
                    return StatusText.Approved;
            }

            // Reached only when the status matches none of the cases above.
            return "";
        }

        /// <summary>
        /// True only for a Pending status with pendingLevel exactly 0. A null level compares
        /// unequal to 0 under lifted int? comparison, so it returns false, as do every other status
        /// and any level other than 0.
        /// </summary>
        public static bool AllowEdit(string status, int? pendingLevel)
        {
            return status == ApprovalStatus.Pending && pendingLevel == 0;
        }

        /// <summary>
        /// Built anew on each read, like Roles. Every Page member has exactly one entry, so the
        /// indexer succeeds for each of them and throws KeyNotFoundException for any other key.
        /// </summary>
        public static Dictionary<string, string> Pages => new Dictionary<string, string>()
        {
            { Page.Adjustment, "Adjustment" },
            { Page.Apply, "Apply Leave" },
            { Page.Approval, "Approval" },
            { Page.BatchProcess, "Batch Process" },
            { Page.BfUpdate, "B/F Cut Off" },
            { Page.Calculation, "Calculation" },
            { Page.Calendar, "Calendar" },
            { Page.Chart, "Chart" },
            { Page.Entitlement, "Entitlement" },
            { Page.InitializeNewYear, "Initialize New Year" },
            { Page.Report, "Report" },
            { Page.View, "View Leave" },
            { Page.YearlyCal, "Yearly Calendar" }
        };

        /// <summary>
        /// Email subject lines, grouped into Leave and Lieu structs of constants. Only the Leave
        /// group has entries with a {0} slot.
        /// </summary>
        public class EmailSubject
        {
            public struct Leave
            {
                public const string Submit = "Online Leave Application";
                public const string ReSubmit = "Resubmit Online Leave Application";
                public const string Withdraw = "Leave Application Has Been Withdrawn";
                public const string Recommend = "Leave Application Has Been Recommended";
                public const string Verify = "Leave Application Has Been Verified";
                /// <summary>
                /// Has one {0} slot, and string.Format throws FormatException if no argument is
                /// given for it.
                /// </summary>
                public const string Pending = "Leave application is pending for {0} approver";
                public const string Approve = "Leave Application Has Been Approved";
                public const string AutoApprove = "Leave Application Has Been Auto Approved";
                public const string Reject = "Leave Application Has Been Rejected";

                public const string ApproveCancel = "Leave Cancellation Has Been Approved";
                public const string AutoCancel = "Leave Cancellation Has Been Auto Approved";
                public const string RecommendCancel = "Leave Cancellation Has Been Recommended";
                public const string VerifyCancel = "Leave Cancellation Has Been Verified";
                public const string Cancel = "Online Leave Cancellation";
                public const string PendingCancel = "Leave cancellation is pending for {0} approver";
                public const string ApproveCDO = "Leave is Approved By Cover Duty";
                public const string RejectCancel = "Leave Cancellation Has Been Rejected";
            }

            /// <summary>
            /// None of the Lieu subjects holds a format placeholder.
            /// </summary>
            public struct Lieu
            {
                public const string Submit = "Online Lieu Application";
                public const string ReSubmit = "Resubmit Online Lieu Application";
                public const string Withdraw = "Lieu Application Has Been Withdrawal";
                public const string Recommend = "Lieu Application Has Been Recommended";
                public const string Verify = "Lieu Application Has Been Verified";
                public const string Approve = "Lieu Application Has Been Approved";
                public const string Reject = "Lieu Application Has Been Rejected";

                public const string ApproveCancel = "Lieu Cancellation Has Been Approved";
                public const string RecommendCancel = "Lieu Cancellation Has Been Recommended";
                public const string VerifyCancel = "Lieu Cancellation Has Been Verified";
                public const string Cancel = "Online Lieu Cancellation";
            }
        }

        /// <summary>
        /// Push notification texts kept apart from EmailSubject.Leave. Some entries match the email
        /// wording, while others, such as Withdraw and Cancel, differ. Editing one set leaves the
        /// other unchanged, and equal member names can give different text.
        /// </summary>
        public class PushSubject
        {
            public struct Leave
            {
                public const string Submit = "Online Leave Application";
                public const string ReSubmit = "Resubmit Online Leave Application";
                public const string Withdraw = "Withdrawal of Leave Application";
                public const string Recommend = "Leave Application Has Been Recommended";
                public const string Verify = "Leave Application Has Been Verified";
                public const string Pending = "Leave application is pending for {0} approver";
                public const string Approve = "Leave Application Has Been Approved";
                public const string AutoApprove = "Leave Application Has Been Auto Approved";
                public const string Reject = "Leave Application Has Been Rejected";

                public const string ApproveCancel = "Leave Cancellation Has Been Approved";
                public const string RejectCancel = "Leave Cancellation Has Been Rejected";
                public const string AutoCancel = "Leave Cancellation Has Been Auto Approved";
                public const string RecommendCancel = "Leave Cancellation Has Been Recommended";
                public const string VerifyCancel = "Leave Cancellation Has Been Verified";
                public const string Cancel = "Cancellation of Leave Application";
                /// <summary>
                /// Needs one string.Format argument for its {0}, like Pending above.
                /// </summary>
                public const string PendingCancel = "Leave cancellation is pending for {0} approver";
            }
        }

        /// <summary>
        /// Each value equals its member name; for example, Action.ReSubmit is "ReSubmit".
        /// Comparison is case-sensitive, so "resubmit" would not match.
        /// </summary>
        public struct Action
        {
            public const string Save = "Save";
            public const string Submit = "Submit";
            public const string ReSubmit = "ReSubmit";
            public const string Approve = "Approve";
            public const string Reject = "Reject";
            public const string Cancel = "Cancel";
            public const string Withdraw = "Withdraw";
            public const string Plan = "Plan";
            public const string RePlan = "RePlan";
            public const string Activate = "Activate";
            public const string Search = "Search";
            public const string Sort = "Sort";
            public const string Copy = "Copy";
        }

        /// <summary>
        /// Codes are the digit strings "1" to "3". Compare them as strings, since the int 1 is not
        /// equal to "1".
        /// </summary>
        public struct AdjustmentType
        {
            public const string Adjustment = "1";
            public const string Bf = "2";
            public const string Forfeit = "3";
        }

        /// <summary>
        /// AmPm.Am and WorkUnitItem.Am hold the same string "AM", so a value taken from one set
        /// equals its twin in the other.
        /// </summary>
        public struct AmPm
        {
            public const string Am = "AM";
            public const string Pm = "PM";
        }

        /// <summary>
        /// One-letter status codes that GetStatusText and AllowEdit read. Planned uses "L" because
        /// "P" belongs to Pending. Cancel is the status "C", which is separate from the type
        /// argument "C" that GetStatusText also tests.
        /// </summary>
        public struct ApprovalStatus
        {
            public const string Pending = "P";
            public const string Approved = "A";
            public const string Rejected = "R";
            public const string Withdraw = "W";
            public const string Cancel = "C";
            public const string Planned = "L";
        }

        /// <summary>
        /// Each member is a distinct digit string from "0" to "3", with None as "0".
        /// </summary>
        public struct BfMethod
        {
            public const string Annual = "3";
            public const string Perpetual = "2";
            public const string Ordinary = "1";
            public const string None = "0";
        }

        /// <summary>
        /// One-letter codes "A" to "L" in member order, each used once. A new method needs a letter
        /// not already taken here.
        /// </summary>
        public struct CalculationMethod
        {
            public const string Local2Other2 = "A";
            public const string Local3Other2 = "B";
            public const string Local3Other0 = "C";
            public const string Local4Other0 = "D";
            public const string PayGroup8 = "E";
            public const string EntPerChildMax4 = "F";
            public const string ChildLocal6Other2 = "G";
            public const string UseEntDays = "H";
            public const string NoEnt = "I";
            public const string Local42Other0 = "J";
            public const string Local32Other0 = "K";
            public const string LeaveProrateDetail = "L";
        }

        /// <summary>
        /// Read by CcRequiredText, so a value added here also needs a case there, or it shows as an
        /// empty string.
        /// </summary>
        public struct CcRequired
        {
            public const string Auto = "1";
            public const string Optional = "2";
            public const string Self = "3";
        }

        /// <summary>
        /// Unlike most structs here these are int constants, so they cannot be compared directly
        /// with the string Cdo property of ApplyRequest.
        /// </summary>
        public struct Cdo
        {
            public const int Department = 1;
            public const int All = 2;
            public const int Section = 3;
        }

        /// <summary>
        /// A value added here needs a matching case in ChildMethodText. Stored data must hold these
        /// constants, not the labels that method returns, or no case will match on the next read.
        /// </summary>
        public struct ChildMethod
        {
            public const string Calendar = "Calendar";
            public const string Anniversary = "Annivesary";
            public const string ExactAnn = "ExactAnnivesary";
        }

        /// <summary>
        /// Labels for list choices. Four members hold the text "All", while All itself is "- ALL -
        /// " with a trailing space, so matching a selected label needs the exact member.
        /// </summary>
        public struct ComponentText
        {
            public const string AllCodeDdl = "All";
            public const string AllLeaveCodeDdl = "ALL TYPE OF LEAVE";
            public const string AllStatusDdl = "All";
            public const string AllEmpDdl = "All";
            public const string All = "- ALL - ";
            public const string Default = "- DEFAULT -";
            public const string Select = "- PLEASE SELECT -";
        }

        /// <summary>
        /// Leave is "leave", the same string as FlowType.Leave, so values from the two sets compare
        /// equal.
        /// </summary>
        public struct DataType
        {
            public new const string Leave = "leave";
            public const string LeaveCheck = "leaveCheck";
        }

        /// <summary>
        /// Only two codes, so any other value, such as "N", matches neither member.
        /// </summary>
        public struct DayInc
        {
            public const string Yes = "Y";
            public const string Double = "D";
        }

        /// <summary>
        /// BfCutOff holds the same text as the Pages label for Page.BfUpdate.
        /// </summary>
        public struct DefaultText
        {
            public const string SystemInitNewYearRemarks = "System Initialize New Year";
            public const string BfCutOff = "B/F Cut Off";
        }

        /// <summary>
        /// Upper-case field keys, one per employee attribute. As plain strings, they match a
        /// caller's keys only when case and spelling are identical.
        /// </summary>
        public struct EmpField
        {
            public const string EmpNo = "EMP_NO";
            public const string EmpName = "EMP_NAME";
            public const string Company = "COMPANY_CODE";
            public const string Branch = "BRANCH_CODE";
            public const string Division = "DIVISION_CODE";
            public const string Department = "DEPARTMENT_CODE";
            public const string Section = "SECTION_CODE";
            public const string Category = "CATEGORY_CODE";
            public const string CostCentre = "COST_CENTRE_CODE";
            public const string Location = "LOCATION_CODE";
            public const string JobGrade = "JOB_GRADE_CODE";
            public const string Classification = "CLASSIFICATION_CODE";
            public const string Occupation = "OCCUPATION_CODE";
            public const string PayType = "PAY_TYPE";
            public const string NewIc = "NEW_IC";
            public const string LeaveScheme = "LEAVE_SCHEME";
        }

        /// <summary>
        /// NoLeaveSetRecord and SetHiredDate each take one string.Format argument. The four Calc
        /// entries share the same lead text and differ only by the tag in brackets.
        /// </summary>
        public struct ErrorMessage
        {
            public const string NoEmployeeRecord = "Employee not found.";
            public const string NoLeaveSetRecord = "Initialize new year for {0} has not been done. Please contact HR staff.";
            public const string NoCodeRecord = "Code not found.";
            public const string SetHiredDate = "Please check {0} hired date.";
            public const string CalcSetAverEnt = "There is an error in calculation. (Error#SetAverageEnt)";
            public const string CalcGetYearEnt = "There is an error in calculation. (Error#GetYearlyEnt)";
            public const string CalcCurrentEnt = "There is an error in calculation. (Error#CalculateCurrentEnt)";
            public const string CalcSetAverEntMth = "There is an error in calculation. (Error#SetAverageEntCalMethod)";
            public const string CalcLeaveAdpTake = "There is an error in leave adapter - set Take settings";
        }

        /// <summary>
        /// One-letter codes, each distinct within this struct. Letters such as "L" and "B" also
        /// appear in other structs here with unrelated members.
        /// </summary>
        public struct EtcLink
        {
            public const string Toil = "O";
            public const string RoLvCode = "L";
            public const string BatchUpdate = "B";
            public const string Migrate = "M";
        }

        /// <summary>
        /// Leave, Lieu and Plan are lower-case names, and Leave equals DataType.Leave.
        /// </summary>
        public struct FlowType
        {
            public new const string Leave = "leave";
            public const string Lieu = "lieu";
            public const string Plan = "plan";
            public new const string All = "";
        }

        /// <summary>
        /// Every value except Lieu ("LIEU") also appears in LeaveType, so LeaveTypeText returns an
        /// empty string for LeaveCode.Lieu and a label for the rest.
        /// </summary>
        public struct LeaveCode
        {
            public const string Annual = "ANNU";
            public const string Sick = "SICK";
            public const string Hospital = "HOSP";
            public const string Child = "CHILDLVE";
            public const string Compassionate = "COMP";
            public const string Lieu = "LIEU";
        }

        /// <summary>
        /// Values must stay distinct, because LeaveTypeText uses each one as a case label. A member
        /// added here needs a case there to get a label.
        /// </summary>
        public struct LeaveType
        {
            public const string Annual = "ANNU";
            public const string Adoption = "ADOP";
            public const string Birthday = "BIRTH";
            public const string Child = "CHILDLVE";
            public const string Compassionate = "COMP";
            public const string PaidPate = "EPAT";
            public const string Mate = "MATE";
            public const string Pate = "PATE";
            public const string Sick = "SICK";
            public const string Hospital = "HOSP";
            public const string SharedParental = "SHAR";
            public const string Oil = "OIL";
            public const string Ro = "RO";
            public const string NS = "NS";
        }

        /// <summary>
        /// SelectRecord, SelectOption, InputNumeric and LeaveSetting each take one string.Format
        /// argument; the other entries take none.
        /// </summary>
        public struct Message
        {
            public new const string Done = "Done.";
            public const string Success = "Success.";
            public new const string Failed = "Failed.";
            public const string Reason = "Please input the reason.";
            public const string SelectAtLeastOne = "Please select the record.";
            public const string SelectRecord = "Please select the {0} record.";
            public const string SelectOption = "Please select the {0}.";
            public const string InputNumeric = "Please input the {0} (numeric).";
            public const string SetProrateAlloc = "Please set prorate allocation for default.";
            public const string CutOffQryHiredCalc = "Leave Adapter - checking Hired Date query.";
            public const string CutOffQryTermCalc = "Leave Adapter - checking Termination Date Query";
            public const string ResubmitLeave = "Please select pending leave to resubmit.";
            public const string WithdrawLeave = "Please select pending leave to withdraw.";
            public const string CancelLeave = "Please select approved leave to cancel.";
            public const string ApproveLeave = "Please select pending leave to approve.";
            public const string LeaveSetting = "Please set leave setting of {0} record.";
            public const string DraftLieu = "Please select new application to draft lieu.";
            public const string Drafted = "Record has been drafted.";
        }

        /// <summary>
        /// Page keys, each with one entry in Pages. A member added here without an entry there
        /// makes the Pages indexer throw for it.
        /// </summary>
        public struct Page
        {
            public const string Apply = "apply";
            public const string Adjustment = "adjustment";
            public const string Chart = "chart";
            public const string View = "view";
            public const string Calendar = "calendar";
            public const string Calculation = "calculation";
            public const string Entitlement = "entitlement";
            public const string InitializeNewYear = "initializeNewYear";
            public const string Report = "report";
            public const string BatchProcess = "batchProcess";
            public const string BfUpdate = "bfUpdate";
            public const string Approval = "approval";
            public const string YearlyCal = "yearlyCal";
        }

        /// <summary>
        /// New is the string "0", while AllowEdit takes its level as int?. This constant must be
        /// converted before it can be passed there.
        /// </summary>
        public struct PendingLevel
        {
            public const string New = "0";
        }

        /// <summary>
        /// One-character codes, all distinct, including the symbol "$" for ServiceYear1StMonth.
        /// Comparisons are exact, so lower-case letters match none of them.
        /// </summary>
        public struct ProrateMethod
        {
            public const string ServiceMonth = "M";
            public const string ServiceMonth1StMonth = "N";
            public const string FullEntitlement = "F";
            public const string CalendarDay = "D";
            public const string CalendarDay1StMonth = "C";
            public const string CalendarDayFull = "E";
            public const string ServiceYear = "Y";
            public const string ServiceYear1StMonth = "$";
            public const string ServiceYearFinancial = "J";
            public const string ServiceYearJuly = "S";
            public const string AnniversaryFull = "A";
            public const string Anniversary1StProrate2NdFull = "B";
            public const string Anniversary = "Z";
            public const string WorkingDay1StMonth = "W";
            public const string FullNoProrate = "P";
        }

        /// <summary>
        /// Yes is "S" and ProrateHospSick is "H", so a check for "Y" matches none of the three
        /// codes.
        /// </summary>
        public struct ProrateSickHosp
        {
            public const string Yes = "S";
            public const string No = "N";
            public const string ProrateHospSick = "H";
        }

        /// <summary>
        /// The Roles dictionary has no entry for StandInSupervisor or CoverDuty, so
        /// Roles[Role.CoverDuty] throws KeyNotFoundException. TryGetValue returns false for them
        /// instead.
        /// </summary>
        public struct Role
        {
            public new const string Admin = "admin";
            public const string Hr = "hr";
            public const string StandInSupervisor = "ssup";
            public const string Supervisor = "sup";
            public const string Employee = "emp";
            public new const string EntryOfficer = "entry";
            public const string CoverDuty = "duty";
            public const string Viewer = "viewer";
        }

        /// <summary>
        /// Sixteen one-letter codes, each used once. Several letters, such as "A", "C" and "F",
        /// also occur in other structs with other members, so a value must be read against the
        /// struct its field belongs to.
        /// </summary>
        public struct Roundings
        {
            public const string Round = "R";
            public const string RoundUp = "A";
            public const string RoundDown = "C";
            public const string Quarterly = "Q";
            public const string Half2575 = "K";
            public const string Half051 = "G";
            public const string Half0505 = "L";
            public const string Half0511 = "X";
            public const string Half05051 = "Z";
            public const string Half05052 = "S";
            public const string Half05074 = "V";
            public const string Half05075 = "Y";
            public const string Half7475 = "W";
            public const string Half = "H";
            public const string Full = "F";
            public const string None = "N";
        }

        /// <summary>
        /// Cdo here is the string "CDO", unlike the int constants in the Cdo struct.
        /// </summary>
        public struct SelectSup
        {
            public const string Cdo = "CDO";
            public const string All = "ALL";
            public const string Dep = "DEP";
            public const string Profile = "PROFILE";
        }

        /// <summary>
        /// Labels that GetStatusText returns. PendingFor and PendingCancelFor are filled there with
        /// one ordinal. Draft, Endorsed, Finalized, MobilePendingCancel, EndorseCancel,
        /// FinalizeCancel, RejectCancel, Imported and AutoApproved are never among its results.
        /// </summary>
        public struct StatusText
        {
            public new const string Draft = "Draft";
            public new const string Pending = "Pending";
            public const string Recommended = "Recommended";
            public const string Verified = "Verified";
            public const string Endorsed = "Endorsed";
            public const string Finalized = "Finalized";
            public const string PendingFor = "Pending for {0} approver";
            public const string Approved = "Approved";
            public const string Rejected = "Rejected";
            public new const string Cancelled = "Cancelled";
            public const string PendingCancel = "Pending for cancellation";
            public const string PendingCancelFor = "Pending Cancel for {0} approver";
            public const string MobilePendingCancel = "Pending (C)";
            public const string RecommendCancel = "Recommended for cancellation";
            public const string VerifyCancel = "Verified for cancellation";
            public const string EndorseCancel = "Endorsed for cancellation";
            public const string FinalizeCancel = "Finalized for cancellation";
            public const string RejectCancel = "Rejected for cancellation";
            public new const string Imported = "Imported";
            public const string AutoApproved = "AutoApproved";
            /// <summary>
            /// Holds "Withdrawn", which GetStatusText returns for status "W".
            /// </summary>
            public const string Withdraw = "Withdrawn";
            public const string Planned = "Planned";
        }

        /// <summary>
        /// Upper-case names kept as plain string constants.
        /// </summary>
        public struct TableName
        {
            public const string Empleave = "EMPLEAVE";
            public const string LeavTrx = "LEAV_TRX";
        }

        public struct TemplatePath
        {
            public const string Email = "Leave at {0} already exist.";
        }

        /// <summary>
        /// Validation texts, each needing as many string.Format arguments as it has markers.
        /// InYearRange, AdvanceDay, PendingForApproval, LowestPeriodBalance, DeniedDateRange and
        /// ContainInvalidChar take two. NumericBetween takes three, and formatting it with only two
        /// throws FormatException.
        /// </summary>
        public struct VaidateMessage
        {
            public const string IsExist = "Leave on {0} already exists.";
            public const string IsExistPlanned = "Planned Leave on {0} is exists.";
            public const string ExceedEntitle = "Exceed entitlement.";
            public const string ExceedAdjustment = "Exceed adjustment.";
            public const string DateIsNull = "{0} is null.";
            public const string InvalidDateRange = "End date cannot earlier than start date.";
            public const string InvalidDetails = "Leave details must in between start and end date.";
            public const string ExceedHired = "You are not allowed to apply before hired date.";
            public const string InYearRange = "You can apply leave from {0} to {1} only.";
            public const string ApplyZero = "0 {0} leave can not be submitted.";
            public const string RequireReason = "Please input the reason.";
            public const string RequireUrgentReason = "Please input the reason for urgent leave.";
            public const string RequireReference = "Please input the reference.";
            public const string RequireChild = "Please select child.";
            public const string ServiceMonth = "This leave is only applicable to staff who at least serve {0} months of service.";
            public const string ServiceDay = "This leave is only applicable to staff who at least serve {0} days of service.";
            public const string ConfirmApplicable = "This leave is only applicable to confirmed staff.";
            public const string CheckPastYear = "You are not allowed to apply past year leave.";
            public const string MaxBackDay = "Exceed maximum back date limit.";
            public const string MaxDayPerApp = "Please apply not more than {0}.";
            public const string MaxDayPerYear = "You have reached total {0} taken per year.";
            public const string NoAdvanceApply = "You are not allowed to apply {0} in advance.";
            public const string AdvanceDay = "{0} end date can't be later than {1}.";
            public const string NoPastYearApply = "Exceed maximum back date limit for past year.";
            public const string NoNextYearApply = "Exceed maximum advance date limit for next year.";
            public const string NationalCode = "This leave is only applicable to staff with nationality as {0}.";
            public const string CategoryCode = "This leave is only applicable to staff with category as {0}.";
            public const string MaritalStatus = "This leave is only applicable to staff with marital status as {0}.";
            public const string RequireAttachment = "Please attach the supporting document for leave application.";
            public const string ChildMax = "Days taken exceed maximum per child.";
            public const string ConsumeEntitle = "You must consume the balance of {0}.";
            public const string NumericValue = "Please input numeric value into {0}.";
            public const string NumericBetween = "{0} must between {1} and {2}.";
            public const string OffDay = "The selected day is off day.";
            public const string RelationMax = "Days taken exceed maximum per relation. ({0})";
            public const string ExceedGroupEntitle = "Exceed entitlement in group leave.";
            public const string PendingForApproval = "{0} pending {1} for approval.";
            public const string LastPeriodBalance = "Balance {0} on last period of this year.";
            public const string LowestPeriodBalance = "Balance {0} on {1} period of this year.";
            public const string DeniedDateRange = "You are not allowed to apply leave from {0} to {1}.";
            public const string DeniedDateSingle = "You are not allowed to apply leave on {0}.";
            public const string NoEligibleChild = "No Eligible Child.";
            public const string BirthDay = "You are only allowed to apply birthday leave on your birth month.";
            public const string ContainInvalidChar = "{0} can't contain these characters : {1}";
            public const string InvalidTerminationDateRange = "You are not allowed to apply leave after the termination date ({0}).";
            public const string Empty = "{0} is empty. Please contact HR staff.";
            /// <summary>
            /// The \n escape puts a newline into the text after the first sentence.
            /// </summary>
            public const string NoUrgentLeave = "Apply date must be {0} day(s) in advance of leave start date.\n Please apply Emergency Leave.";
            /// <summary>
            /// The number is fixed in the text, not passed as a format argument.
            /// </summary>
            public const string MaxChild = "Maternity Leave is available for maximum 5 surviving child";
            public const string LieuFutureDate = "You are not allowed to apply future LIEU.";
        }

        /// <summary>
        /// Calendar is "C" and Anniversary "A" here, unlike the full-word values of ChildMethod for
        /// the same member names.
        /// </summary>
        public struct VarBudget
        {
            public const string Calendar = "C";
            public const string Anniversary = "A";
        }

        /// <summary>
        /// Am and Pm are the single letters "A" and "P" here, while AmPm and WorkUnitItem use "AM"
        /// and "PM", so values from these sets never compare equal.
        /// </summary>
        public struct WeeklyPattern
        {
            public const string Am = "A";
            public const string Pm = "P";
            public const string Working = "W";
            public const string FollowDefault = "F";
            public const string FullOnly = "L";
        }

        /// <summary>
        /// FullOnly is "P" here but "L" in WeeklyPattern, so the same member name maps to different
        /// letters in the two structs.
        /// </summary>
        public struct WorkCode
        {
            public const string Full = "F";
            public const string Half = "H";
            public const string Off = "O";
            public const string FullOnly = "P";
        }

        /// <summary>
        /// Read by WorkMethodText, so a member added here needs a case there to get a label.
        /// </summary>
        public struct WorkMethod
        {
            public const string Hour = "H";
            public const string Day = "W";
            public const string Calendar = "C";
        }

        /// <summary>
        /// Am and Pm equal the AmPm values, while NoChange and OnlyOneZero are two-letter codes
        /// found nowhere else here.
        /// </summary>
        public struct WorkUnitItem
        {
            public const string NoChange = "NC";
            public const string OnlyOneZero = "OZ";
            public const string Am = "AM";
            public const string Pm = "PM";
        }
    }
}

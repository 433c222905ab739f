/*
 * Gathers fixed codes and display labels into one class that extends Lorrerex.Shared.Resource.
 * Nested structs hold only const strings or ints and act purely as named groups, one enum numbers
 * audit keys, and static dictionaries at the end turn codes into column names or readable text.
 * Nothing here runs logic beyond field initialisers: callers compare stored values with these
 * constants and look codes up in the dictionaries. Every dictionary uses the default string
 * comparer, so lookups are case-sensitive; the indexer throws KeyNotFoundException for an absent
 * key, while TryGetValue returns false.
 */
using System.Collections.Generic;
using Lorrerex.Shared;

namespace Lorrerex.Solution.Shared
{
    /// <summary>
    /// Raw codes and names shared across the system. Ordinal string comparison is case-sensitive,
    /// so values that differ only in case, such as Action and Action2, are not interchangeable.
    /// </summary>
    public class Resource : Lorrerex.Shared.Resource
    {
        /// <summary>
        /// A const value is copied into each calling assembly when that assembly is compiled, so
        /// after changing it every assembly that reads it has to be rebuilt. Its prefix "eSolution"
        /// is the same text as Maintain.OldSolutionName.
        /// </summary>
        public const string CookiePageThemeKey = "eSolution_CookiePageTheme";
        /// <summary>
        /// Joined with a module name it gives a namespace root seen in this solution. For example,
        /// NameSpace + "." + Modules.Purchase yields "Lorrerex.Solution.Purchase", and NameSpace +
        /// "." + Modules.Shared yields "Lorrerex.Solution.Shared", the namespace of this class.
        /// </summary>
        public const string NameSpace = "Lorrerex.Solution";

        /// <summary>
        /// Upper-case action names. Action2 holds Pascal-case forms, has Reset, and lacks the
        /// insert, update, delete, search and sort entries.
        /// </summary>
        public struct Action      
        {
            /// <summary>
            /// Each value is its member name in upper case with no separator, so ReSubmit becomes
            /// "RESUBMIT". Comparing Action.Approve ("APPROVE") with Action2.Approve ("Approve") by
            /// ordinal equality gives false.
            /// </summary>
            public const string Insert = "INSERT";
            public const string Update = "UPDATE";
            public const string Delete = "DELETE";
            public const string Approve = "APPROVE";
            public const string Reject = "REJECT";
            public const string Save = "SAVE";
            public const string Submit = "SUBMIT";
            public const string ReSubmit = "RESUBMIT";
            public const string Cancel = "CANCEL";
            public const string Withdraw = "WITHDRAW";
            public const string Search = "SEARCH";
            public const string Sort = "SORT";
            public const string View = "VIEW";
        }

        /// <summary>
        /// Each value here is exactly its member name. Eight of its nine names also exist in
        /// Action, so only a case-insensitive comparison treats the two groups as equal; Reset has
        /// no counterpart there.
        /// </summary>
        public struct Action2
        {
            public const string View = "View";
            public const string Save = "Save";
            public const string Submit = "Submit";
            public const string ReSubmit = "ReSubmit";
            public const string Approve = "Approve";
            public const string Reject = "Reject";
            public const string Cancel = "Cancel";
            public const string Withdraw = "Withdraw";
            public const string Reset = "Reset";
        }

        public struct ActiveStatus
        {
            /// <summary>
            /// Only these two letters are defined, so any other stored value, including a
            /// lower-case "a", matches neither constant.
            /// </summary>
            public const string Active = "A";
            public const string InActive = "I";
        }

        public struct ApprovalMethod
        {
            /// <summary>
            /// The values are not the member names: MasterFlow is "MASTER" and TransactionFlow is
            /// "TRANS", so a check must use these exact strings.
            /// </summary>
            public const string MasterFlow = "MASTER";
            public const string TransactionFlow = "TRANS";
        }

        /// <summary>
        /// Single-letter approval codes. ApprovalStatusText below maps the same letters to display
        /// text and has to gain an entry whenever a code is added here. The same letter means
        /// different things elsewhere: "A" is Approved here, Active in ActiveStatus and Completed
        /// in ReportStatus.
        /// </summary>
        public struct ApprovalStatus
        {
            public const string Blank = "B";
            /// <summary>
            /// ReportStatus.Pending uses the same letter, and both ApprovalStatusText and
            /// ReportStatusText map "P" to "Pending".
            /// </summary>
            public const string Pending = "P";
            public const string Approved = "A";
            public const string Rejected = "R";
            public const string AcknowledgedAgree = "K";
            public const string AcknowledgedDisAgree = "N";
            public const string Withdraw = "W";
            /// <summary>
            /// Through ApprovalStatusText, "C" reads as "Cancelled" but "W" reads as "Withdraw", so
            /// the labels are not all in the same word form.
            /// </summary>
            public const string Cancel = "C";
            public const string Deleted = "D";
        }

        /// <summary>
        /// Values start at 1, so default(AuditKey), which is 0, names no member.
        /// </summary>
        public enum AuditKey
        {
            /// <summary>
            /// Each number equals its name's suffix. C# still allows any int to be cast to
            /// AuditKey, so (AuditKey)4 is a valid value without a name, and Enum.IsDefined returns
            /// false for it.
            /// </summary>
            Key1 = 1,
            Key2 = 2,
            Key3 = 3
        }

        public struct CcType
        {
            /// <summary>
            /// The Approve value here is spelled like Action2.Approve and unlike Action.Approve
            /// ("APPROVE").
            /// </summary>
            public const string Apply = "Apply";
            public const string Approve = "Approve";
        }

        public struct ChartMethod
        {
            /// <summary>
            /// Matching is exact, so "javascript" in lower case equals neither value.
            /// </summary>
            public const string Excel = "Excel";
            public const string JavaScript = "JavaScript";
        }

        /// <summary>
        /// Numbering starts at 1, so 0 is not a chart type.
        /// </summary>
        public struct ChartType
        {
            /// <summary>
            /// The six values run without gaps, so an int v is a chart type exactly when 1 &lt;= v
            /// &lt;= 6.
            /// </summary>
            public const int Line = 1;
            public const int Radar = 2;
            public const int Bar = 3;
            public const int Doughnut = 4;
            public const int Pie = 5;
            public const int PolarArea = 6;
        }

        /// <summary>
        /// Mostly three-letter category codes. Similar names carry different codes: Category is CAT
        /// but Categories is CTG, and Module is MDL but Module2 is MOD. EmpCodes maps a subset of
        /// these to employee column names.
        /// </summary>
        public struct CodeCategory
        {
            #region HRIS/Payroll
            /// <summary>
            /// Codes are compared as plain strings, so a lookup of "dep" in EmpCodes finds nothing
            /// while "DEP" yields "DEPARTMENT_CODE".
            /// </summary>
            public const string Department = "DEP";			
            public const string CostCentre = "CST";			
            public const string LeaveCode = "LEA";           
            public const string LeaveScheme = "LSC";		
            public const string Booking = "WBC";			
            /// <summary>
            /// In EmpCodes this code maps to "WORKGROUP", the only column name there without the
            /// "_CODE" suffix.
            /// </summary>
            public const string WorkGroup = "WGP";			
            public const string Occupation = "OCU";			
            public const string JobLevel = "LVL";			
            public const string JobGrade = "JOB";			
            public const string Company = "COM";			
            /// <summary>
            /// Like Grade ("GR1") and AppraisalRank ("RN1"), this code ends in a digit rather than
            /// a letter.
            /// </summary>
            public const string CompanyJobHistory = "CO1";	
            public const string Category = "CAT";			
            public const string Categories = "CTG";			
            public const string Section = "SEC";
            public const string Location = "LOC";
            /// <summary>
            /// EmpCodes maps NAT to "NATIONAL_CODE", a column that has no EmpField constant; RAC,
            /// REL and WGP are the other keys whose columns are also absent from EmpField.
            /// </summary>
            public const string Nationality = "NAT";
            public const string Race = "RAC";
            public const string Benefit = "BEF";            
            public const string Country = "CTY";          
            public const string Religion = "REL";          
            /// <summary>
            /// The category code is "SEX" whatever the member name says; the letters stored for a
            /// person's sex are in the Sex struct.
            /// </summary>
            public const string GenderTitle = "SEX";    
            public const string Module = "MDL";				
            public const string Module2 = "MOD";			
            public const string Email = "EMT";				
            /// <summary>
            /// Only two letters long, so any prefix match on "RE" would also hit REL, RES, REA, REQ
            /// and RET.
            /// </summary>
            public const string Relationship = "RE";		
            public const string SpouseJob = "SOU";			
            public const string Branch = "BRH";				
            public const string Division = "DIV";			
            public const string Classification = "CLS";		
            public const string MaritalStatus = "MAS";	
            public const string Language = "LAN";
            public const string Hobby = "HOB";
            public const string Fund = "FND";			
            public const string PassHolder = "HOL";
            public const string EPass = "EPC";		
            public const string Progression = "PRO";		
            public const string SalaryRange = "SAL";		
            /// <summary>
            /// The codes do not follow the member names: AppraisalGrade is "OVL" while
            /// AppraisalCode is "GRD", so a code must be taken from this list and not inferred from
            /// a name.
            /// </summary>
            public const string AppraisalGrade = "OVL";		
            public const string AppraisalCode = "GRD";		
            public const string Criteria = "FIL";			
            public const string JobRating = "JRA";			
            public const string GradeCode = "GRP";	
            public const string BloodType = "BLT";			
            /// <summary>
            /// Begins with an underscore, unlike the other codes.
            /// </summary>
            public const string ApprovalGroup = "_AG";		
            public const string EntWritten = "WRI";		
            public const string EntBirthCountry = "COB";	
            public const string Offence = "OFN";			
            public const string Action = "ACT";			
            public const string DegreeType = "DEG";			
            public const string Grade = "GR1";				
            public const string Result = "RES";				
            /// <summary>
            /// Two letters long and a prefix of "EDU", so a prefix match on it would also hit
            /// Qualification.
            /// </summary>
            public const string CourseCode = "ED";			
            public const string Sponsor = "SPO";			
            public const string OldLeaveScheme = "LVY";	   
            public const string AppraisalScheme = "APR";	
            public const string AppraisalResult = "ART";	
            public const string AppraisalHeader = "APH";	
            public const string AppraisalRank = "RN1";		
            public const string CompanyMapping = "CMP";		
            public const string Achievement = "ACH";		
            public const string Award = "AWD";				
            public const string AccidentType = "TYE";		
            public const string Site = "SIE";				
            public const string AccidentCause = "CAU";		
            public const string BodyPart = "BOD";			
            public const string Agent = "AGE";				
            public const string Asset = "AST";				
            public const string Insurance = "INS";			
            public const string WcType = "WCT";			    
            public const string PlanClass = "PCL";			
            /// <summary>
            /// Resign uses "TER", and School further down uses "COU", so here too the code cannot
            /// be read off the member name.
            /// </summary>
            public const string Resign = "TER";			
            public const string MedicalReturnType = "RET";
            public const string MedicalHic = "HIC";							
            public const string NationalServiceStatus = "NST";	  
            public const string NationalServiceVocation = "VOC";
            public const string NationalServiceType = "TPE";	  
            public const string NationalServiceRank = "RNK";	 	
            public const string NationalServiceRating = "RAT";	   
            public const string NationalServiceUnit = "UNI";	
            public const string Project = "PRJ";			
            public const string ProjectStatus = "STA";		
            public const string Vaccination = "VAC";		
            /// <summary>
            /// "REA" starts with "RE", Relationship's two-letter code, as do REL, RES, REQ and RET.
            /// </summary>
            public const string JobHistoryReason = "REA";	
            public const string MembershipStatus = "MST";
            public const string EmploymentStatus = "ESS";			     
            public const string ServiceGrade = "SVS";		
            public const string TenureService = "TEN";
            public const string Unit = "UNT";
            public const string Currency = "CUR";
            /// <summary>
            /// Qualification's "EDU" begins with CourseCode's "ED".
            /// </summary>
            public const string Qualification = "EDU";
            public const string School = "COU";
            public const string Major = "MAJ";
            public const string Skill = "SKL";
            public const string LanguageRating = "LRA";
            public const string NationalService = "NSI";
            public const string Employment = "EMC";
            public const string ApplicationSource = "ADV";
            public const string DrivingLicense = "LIC";
            public const string InterviewStatusReason = "IRE";
            public const string Rig = "RIG";
            public const string Crew = "CRW";
            public const string Shift = "SHF";
            public const string CourseProvider = "PDR";
            public const string CertifiedBy = "CBY";
            public const string ProjectType = "PRT";
            public const string BenefitScheme = "BEN";
            public const string Claim = "CLM";
            public const string Family = "FAM";
            /// <summary>
            /// ClaimCode is "MED", and Criteria is "FIL", Booking "WBC"; these codes differ from
            /// the words in their names.
            /// </summary>
            public const string ClaimCode = "MED";
            public const string SubClaim = "SUB";
            public const string Template = "TEM";
            public const string TravelType = "TTT";
            public const string TravelRequest = "REQ";
            public const string TravelExpense = "EXP";
            public const string ScanLocation = "SLC";
            public const string MapDayHour = "MDH";
            /// <summary>
            /// Checked entry by entry, no two constants in this group share a value, so each code
            /// leads back to exactly one member name.
            /// </summary>
            public const string GoogleCalendar = "GCA";
            #endregion HRIS/Payroll
        }

        public struct ControlTypes
        {
            /// <summary>
            /// Four values differ from their names: TableRow is "Row", RadioButton "Radio", DivTag
            /// "Div" and TableColumn "Column". The other five equal their names.
            /// </summary>
            public const string TableRow = "Row";
            public const string Label = "Label";
            public const string RadioButton = "Radio";
            public const string TextBox = "TextBox";
            public const string DropDownList = "DropDownList";
            public const string DivTag = "Div";
            public const string GridView = "GridView";
            public const string TableColumn = "Column";
            public const string UiDatePicker = "UiDatePicker";
        }

        /// <summary>
        /// Html is upper case while the other values are lower case.
        /// </summary>
        public struct DashboardType
        {
            public const string Html = "HTML";
            public const string Page = "page";
            public const string Box = "box";
            /// <summary>
            /// CountBox is "cbox" and not "countbox", so the stored value has to match this string
            /// exactly.
            /// </summary>
            public const string CountBox = "cbox";
        }

        /// <summary>
        /// Column names. These have to stay identical to the values in EmpCodes and the keys in
        /// EmpCodesKey.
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
            /// <summary>
            /// PayType, together with EmpNo, EmpName and NewIc, has no entry in EmpCodes or
            /// EmpCodesKey. Reading EmpCodesKey["PAY_TYPE"] therefore throws KeyNotFoundException,
            /// and TryGetValue returns false.
            /// </summary>
            public const string PayType = "PAY_TYPE";
            public const string NewIc = "NEW_IC";
        }

        public struct LoginMethod
        {
            /// <summary>
            /// All eight values equal their member names. Link and Switch also appear in
            /// RedirectAction, but there in lower case, so "Link" and "link" are not equal under
            /// ordinal comparison.
            /// </summary>
            public const string LoginPage = "LoginPage";
            public const string PayrollLogin = "PayrollLogin";
            public const string MobileLogin = "MobileLogin";
            public const string AdSignOn = "AdSignOn";
            public const string AdAuthenticate = "AdAuthenticate";
            public const string Link = "Link";
            public const string Switch = "Switch";
            public const string Fail = "Fail";
        }

        public struct Maintain
        {
            public const string OldSolutionName = "eSolution";
            public const string TimeSolutionName = "TimeSolution";
            /// <summary>
            /// System.IO does not treat the leading "~/" as a root. Passed unchanged to a file API,
            /// "~" becomes an ordinary folder name relative to the current directory.
            /// </summary>
            public const string LogPath = "~/Maintain/Log/Check";
            /// <summary>
            /// Contains a space. For example, 5 March 2024 14:25:30 formats as "20240305 142530".
            /// </summary>
            public const string LogFileDateFormat = "yyyyMMdd HHmmss";
        }

        public struct Marital
        {
            /// <summary>
            /// "M" is also Sex.Male, so these letters mean something only together with the field
            /// they come from.
            /// </summary>
            public const string Married = "M";
            public const string Single = "S";
        }

        /// <summary>
        /// CasualLabor and CasualLabour are two distinct values, and EPayroll is "ePayroll" with a
        /// lower-case e.
        /// </summary>
        public struct Modules
        {
            /// <summary>
            /// Apart from EPayroll, every value equals its member name. TimeSheet, Purchase and
            /// Shared match namespace segments used in this solution.
            /// </summary>
            public const string Address = "Address";
            public const string Allocation = "Allocation";
            public const string Appraisal = "Appraisal";
            public const string Attendance = "Attendance";
            public const string Billing = "Billing";
            public const string Booking = "Booking";
            public const string Calendar = "Calendar";
            public const string CasualLabor = "CasualLabor";
            public const string CasualLabour = "CasualLabour";
            public const string Cert = "Cert";
            public const string Claim = "Claim";
            public const string Client = "Client";
            public const string CodingGuideline = "CodingGuideline";
            public const string Crew = "Crew";
            public const string DutyRoster = "DutyRoster";
            public const string Edp = "Edp";
            public const string Employee = "Employee";
            public const string EPayroll = "ePayroll";
            public const string Form = "Form";
            public const string Flow = "Flow";
            public const string Hris = "Hris";
            public const string Iras = "Iras";
            public const string Job = "Job";
            public const string JobSheet = "JobSheet";
            public const string Leave = "Leave";
            public const string Meal = "Meal";
            public const string Module = "Module";
            public const string OrgChart = "OrgChart";
            public const string Payroll = "Payroll";
            public const string PaySlip = "PaySlip";
            public const string EEA = "EEA";
            public const string Recruit = "Recruit";
            public const string Scanner = "Scanner";
            public const string Shared = "Shared";
            public const string SmsService = "SmsService";
            public const string Support = "Support";
            public const string System = "System";
            public const string Training = "Training";
            public const string Transfer = "Transfer";
            public const string Travel = "Travel";
            public const string TimeSheet = "TimeSheet";
            public const string Uniform = "Uniform";
            public const string Visitor = "Visitor";
            public const string TP8 = "TP8";
            public const string Purchase = "Purchase";
        }

        public struct Nationality
        {
            /// <summary>
            /// This is a value inside a nationality list, not the category code;
            /// CodeCategory.Nationality is "NAT". It is four letters long, unlike those
            /// three-letter codes.
            /// </summary>
            public const string Singapore = "Sing";
        }

        public struct Page
        {
            /// <summary>
            /// The value is in camel case, starting with a lower-case "c".
            /// </summary>
            public const string ChangePassword = "changePassword";
        }

        public struct Password
        {
            public const string Maintain = "<maintain-password>";
            public const string Maintain2 = "<maintain-password-2>";
            public const string Maintain3 = "<maintain-password-3>";
            public const string Maintain4 = "<maintain-password-4>";
            public const string Admin = "<admin-password>";
        }

        public struct PasswordType
        {
            /// <summary>
            /// Both values equal their member names.
            /// </summary>
            public const string Primary = "Primary";
            public const string Secondary = "Secondary";
        }

        /// <summary>
        /// Prefixes are inconsistent: some values start with an underscore, some do not, and System
        /// is "_System_".
        /// </summary>
        public struct QueryValueType
        {
            /// <summary>
            /// "_Blank" is a prefix of "_BlankNone", so a StartsWith test on Blank also matches
            /// BlankNone; only an equality test keeps them apart.
            /// </summary>
            public const string Blank = "_Blank";
            public const string NotBlank = "_NotBlank";
            public const string BlankNone = "_BlankNone";
            public const string OneNull = "OneNull";
            public const string NeedApproval = "NeedApproval";
            public const string Approved = "Approved";
            public const string NotExtendedNull = "NotExtendedNull";
            public const string Extended = "Extended";
            /// <summary>
            /// Blank1Null has no leading underscore, unlike Blank, so both "Blank1Null" and
            /// "_Blank1Null" have to be treated as different strings.
            /// </summary>
            public const string Blank1Null = "Blank1Null";
            public const string System = "_System_";
        }
        
        public struct RedirectAction
        {
            /// <summary>
            /// These lower-case values differ only in case from LoginMethod.Link and
            /// LoginMethod.Switch.
            /// </summary>
            public const string Link = "link";
            public const string Switch = "switch";
        }

        public struct Relationship
        {
            /// <summary>
            /// Child, Son and Daughter are three separate values, and nothing here groups Son or
            /// Daughter under Child. These are relationship names, unlike the category code
            /// CodeCategory.Relationship ("RE").
            /// </summary>
            public const string Child = "Child";
            public const string Son = "Son";
            public const string Daughter = "Daughter";
            public const string Spouse = "Spouse";
        }

        public struct ReportChart
        {
            /// <summary>
            /// All values are lower case. "dashboard" is a report kind here and has no counterpart
            /// in DashboardType.
            /// </summary>
            public const string Report = "report";
            public const string Chart = "chart";
            public const string DashBoard = "dashboard";
        }

        /// <summary>
        /// Completed uses "A" and Progress uses "G", so the letters do not match the English words.
        /// </summary>
        public struct ReportStatus
        {
            /// <summary>
            /// ReportStatusText has keys for these five letters plus the empty string. For example,
            /// ReportStatusText[ReportStatus.Progress] gives "Progress", while
            /// ReportStatusText["B"] throws, because "B" exists only as an approval code.
            /// </summary>
            public const string Pending = "P";
            public const string Completed = "A";
            public const string Cancelled = "C";
            public const string Progress = "G";
            public const string Error = "E";
        }

        /// <summary>
        /// Lower-case role keys. The Roles dictionary below uses the same keys for display names.
        /// </summary>
        public struct Role
        {
            /// <summary>
            /// "sup" is contained in "ssup", so a Contains or EndsWith test for Supervisor also
            /// matches StandInSupervisor. Roles holds exactly these seven keys, and "ssup" displays
            /// as "StandIn Supervisor".
            /// </summary>
            public const string Admin = "admin";
            public const string Hr = "hr";
            public const string Supervisor = "sup";
            public const string StandInSupervisor = "ssup";
            public const string Employee = "emp";
            public const string EntryOfficer = "entry";
            public const string Viewer = "viewer";
        }

        public struct Sex
        {
            /// <summary>
            /// "B" is also ApprovalStatus.Blank and "M" is also Marital.Married, so the letters
            /// mean something only together with their field.
            /// </summary>
            public const string Male = "M";
            public const string Female = "F";
            public const string Both = "B";
        }

        public struct SmsProvider
        {
            /// <summary>
            /// Only one provider value is defined, and it equals its member name.
            /// </summary>
            public const string OneWaySms = "OneWaySms";
        }

        /// <summary>
        /// Case separates pairs of values: "V" is ReSave and "v" is ReSubmit, "L" is Plan and "l"
        /// is RePlan. New is the empty string.
        /// </summary>
        public struct SubmitType
        {
            /// <summary>
            /// Cancel "C" and Withdraw "W" use the same letters as in ApprovalStatus, and Activate
            /// "T" is the same as TerminationStatus.AdsTerminated, so a letter alone does not show
            /// which set it belongs to.
            /// </summary>
            public const string Save = "S";
            public const string ReSave = "V";
            public const string New = "";
            public const string ReSubmit = "v";
            public const string Withdraw = "W";
            public const string Cancel = "C";
            public const string Plan = "L";
            public const string RePlan = "l";
            public const string Activate = "T";
        }

        public struct SubmitTypeText
        {
            /// <summary>
            /// The only text here is "Cancellation", while ApprovalStatusText shows "C" as
            /// "Cancelled"; the two words are not interchangeable when compared.
            /// </summary>
            public const string Cancellation = "Cancellation";
        }

        /// <summary>
        /// Two encodings exist: single letters for Ads and two letters for Sql. Active is "F" in
        /// the single-letter set.
        /// </summary>
        public struct TerminationStatus
        {
            /// <summary>
            /// Both encodings map to the same three words through AdsTerminationStatuses and
            /// SqlTerminationStatuses: "T" and "TD" both read as "Terminated", so the display text
            /// is what the two sets share. "R" also equals ApprovalStatus.Rejected, and "RE" equals
            /// CodeCategory.Relationship.
            /// </summary>
            public const string AdsTerminated = "T";
            public const string AdsResigned = "R";
            public const string AdsActive = "F";
            public const string SqlTerminated = "TD";
            public const string SqlResigned = "RE";
            public const string SqlActive = "AC";
        }

        public struct UrlText
        {
            /// <summary>
            /// Both texts are bare sentences with no link, markup or final full stop of their own.
            /// </summary>
            public const string Approve = "Please click here to approve";
            public const string View = "Please click here to view";
        }

        /// <summary>
        /// Maps a code category to its employee column name. EmpCodesKey holds the reverse lookup.
        /// </summary>
        public static Dictionary<string, string> EmpCodes = new Dictionary<string, string>
        {
            {"BRH", "BRANCH_CODE"},
            {"CAT", "CATEGORY_CODE"},
            {"CLS", "CLASSIFICATION_CODE"},
            {"COM", "COMPANY_CODE"},
            {"CST", "COST_CENTRE_CODE"},
            {"DEP", "DEPARTMENT_CODE"},
            {"DIV", "DIVISION_CODE"},
            {"JOB", "JOB_GRADE_CODE"},
            {"LOC", "LOCATION_CODE"},
            {"NAT", "NATIONAL_CODE"},
            {"OCU", "OCCUPATION_CODE"},
            {"RAC", "RACE_CODE"},
            {"REL", "RELIGION_CODE"},
            {"SEC", "SECTION_CODE"},
            {"WGP", "WORKGROUP"}
        };

        /// <summary>
        /// This is the reverse of EmpCodes plus an extra "COMPANYCODE" key, so both spellings
        /// resolve to COM. The two dictionaries are therefore not exact inverses.
        /// </summary>
        public static Dictionary<string, string> EmpCodesKey = new Dictionary<string, string>
        {
            {"BRANCH_CODE", "BRH"},
            {"CATEGORY_CODE", "CAT"},
            {"CLASSIFICATION_CODE", "CLS"},
            {"COMPANYCODE", "COM"},
            {"COMPANY_CODE", "COM"},
            {"COST_CENTRE_CODE", "CST"},
            {"DEPARTMENT_CODE", "DEP"},
            {"DIVISION_CODE", "DIV"},
            {"JOB_GRADE_CODE", "JOB"},
            {"LOCATION_CODE", "LOC"},
            {"NATIONAL_CODE", "NAT"},
            {"OCCUPATION_CODE", "OCU"},
            {"RACE_CODE", "RAC"},
            {"RELIGION_CODE", "REL"},
            {"SECTION_CODE", "SEC"},
            {"WORKGROUP", "WGP"}
        };

        /// <summary>
        /// Keys match the Role constants above.
        /// </summary>
        public static Dictionary<string, string> Roles = new Dictionary<string, string>
        {
            {"emp", "Employee"},
            {"sup", "Supervisor"},
            {"ssup", "StandIn Supervisor"},
            {"entry", "Entry Officer"},
            {"hr", "HR"},
            {"admin", "Administrator"},
            {"viewer", "Viewer"}
        };

        /// <summary>
        /// Each key is identical to its value.
        /// </summary>
        public static Dictionary<string, string> Cycles = new Dictionary<string, string>
        {
            {"E", "E"},
            {"M", "M"},
            {"1", "1"},
            {"2", "2"},
            {"3", "3"},
            {"4", "4"},
            {"5", "5"}
        };

        /// <summary>
        /// The empty-string key lets a blank status look up without throwing. A null key still
        /// throws ArgumentNullException.
        /// </summary>
        public static Dictionary<string, string> ApprovalStatusText = new Dictionary<string, string>
        {
            {"", ""},
            {"B", "Blank"},
            {"P", "Pending"},
            {"A", "Approved"},
            {"R", "Rejected"},
            {"W", "Withdraw"},
            {"C", "Cancelled"},
            {"D", "Deleted"},
            {"K", "Acknowledged with agree"},
            {"N", "Acknowledged with disagree"}
        };

        /// <summary>
        /// Keys match the Ads constants in TerminationStatus.
        /// </summary>
        public static Dictionary<string, string> AdsTerminationStatuses = new Dictionary<string, string>
        {
            {"T", "Terminated"},
            {"R", "Resigned"},
            {"F", "Active"}
        };

        /// <summary>
        /// Keys match the Sql constants in TerminationStatus.
        /// </summary>
        public static Dictionary<string, string> SqlTerminationStatuses = new Dictionary<string, string>
        {
            {"TD", "Terminated"},
            {"RE", "Resigned"},
            {"AC", "Active"}
        };

        /// <summary>
        /// Also has an empty-string key for blank statuses.
        /// </summary>
        public static Dictionary<string, string> ReportStatusText = new Dictionary<string, string>
        {
            {"", ""},
            {"P", "Pending"},
            {"A", "Completed"},
            {"C", "Cancelled"},
            {"G", "Progress"},
            {"E", "Error"}
        };
    }
}

/*
 * Gathers the purchase module's fixed values as constants in nested structs: controller and action
 * names, entitlement, status and product category codes with their display texts, order reason
 * codes, table and column names, hex colours, date formats and user messages. Code structs and
 * description structs pair up by member name, for example Status.Draft with
 * StatusDescription.Draft. The only computed member, GetPurchaseStatus, builds its map from those
 * pairs. Because the values are const, they are copied into calling code at compile time, so after
 * any change here the code that uses them must be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Lorrerex.Solution.Purchase
{
    public class Resource : Lorrerex.Solution.Shared.Resource
    {
        public struct Controllers
        {
            public const string Purchase = "Purchase";
        }

        /// <summary>
        /// Mixes two longer code-group names with five three-letter codes.
        /// </summary>
        public struct Category
        {
            public const string CategoryCode = "CODECATEGORY";
            public const string EntitlementCode = "CODEENTITLEMENT";
            public const string MaterialId = "MID";
            public const string Com = "COM";
            public const string Cst = "CST";
            public const string Dep = "DEP";
            public const string Sec = "SEC";
        }

        /// <summary>
        /// The limits that appear in these texts are part of the strings only; nothing here
        /// computes or checks them.
        /// </summary>
        public struct Validate
        {
            public const string NotFestiveMonth = "Date of submission is not in the festive month.";
            public const string OutsideDateRange = "Date of submission is outside the submission date range.";
            public const string ResignedEmployee = "Resigned employee serving notice period, please submit your request to Human Resource Department.";
            public const string FestiveFreeOnceAYear = "You can only claim festive free issue once a year.";
            public const string FestiveFreeSpecialValidation = "Combination of the following in a claim must be met (1/1/3).";
            public const string SPCSalaryValidation = "Maximum Claim is 33.33% of your salary";
            public const string FestiveDocumentType = "Document Type is not defined";
        }

        /// <summary>
        /// Each code pairs with EntitlementTypeDescription by member name; for example,
        /// FestiveFreeIssue maps "FFI" to "Festive Free Issue".
        /// </summary>
        public struct EntitlementType
        {
            public const string StaffPurchase = "SPC";
            public const string MonthlyFreeIssue = "MFI";
            public const string FestiveFreeIssue = "FFI";
        }

        public struct EntitlementTypeDescription
        {
            public const string StaffPurchase = "Staff Purchase";
            public const string MonthlyFreeIssue = "Monthly Free Issue";
            public const string FestiveFreeIssue = "Festive Free Issue";
        }

        public struct FlowType
        {
            public const string Purchase = "purchase";
        }

        /// <summary>
        /// Action holds past-tense event names, while Actions below holds operation names; the only
        /// name the two share is Create, and it has the same value in both.
        /// </summary>
        public struct Action
        {
            public const string Create = "Create";
            public const string Selected = "Selected";
            public const string Added = "Added";
            public const string Submitted = "Submitted";
            public const string Edited = "Edited";
            public const string Approved = "Approved";
            public const string Withdrawn = "Withdrawn";
        }

        public struct Actions
        {
            public const string Submit = "Submit";
            public const string Create = "Create";
            public const string GetEmpPurchase = "GetEmpPurchase";
            public const string GetEmpListPurchase = "GetEmpListPurchase";
            public const string PurchaseSubmit = "PurchaseSubmit";
            public const string PurchaseInitSubmit = "PurchaseInitSubmit";
            public const string RequestTypeSelectedSubmit = "RequestTypeSelectedSubmit";
            public const string WithdrawRequest = "WithdrawRequest";
            public const string GetMaterialId = "GetMaterialId";
            public const string GetUnit = "GetUnit";
            public const string SavePurchase = "SavePurchase";
            public const string PurchaseAddInit = "PurchaseAddInit";
            public const string Validate = "Validate";
            public const string GetRequestTypes = "GetRequestTypes";
            public const string GetEntitlement = "GetEntitlement";
        }

        /// <summary>
        /// Holds two order reason codes, one for staff purchase and one for free issue.
        /// </summary>
        public struct OrderReason
        {
            public const string StaffPurchase = "ZOR4";
            public const string FreeIssue = "ZOR3";
        }

        /// <summary>
        /// Single-letter codes: M means monthly and Y means yearly.
        /// </summary>
        public struct EligibilityMethod
        {
            public const string Monthly = "M";
            public const string Yearly = "Y";
        }

        /// <summary>
        /// Each code pairs with ProductCategoryDesc by member name; for example, LocallyBrewed maps
        /// "LBW" to "Locally Brewed".
        /// </summary>
        public struct ProductCategory
        {
            public const string LowAndNoAlcohol = "LNA";
            public const string Innovation = "INN";
            public const string LocallyBrewed = "LBW";
        }

        public struct ProductCategoryDesc
        {
            public const string LowAndNoAlcohol = "Low And No Alcohol";
            public const string Innovation = "Innovation";
            public const string LocallyBrewed = "Locally Brewed";
        }

        /// <summary>
        /// Colours in #rrggbb hex form; Reject and Expired share the same value, so those two look
        /// alike, and Blue has no matching status.
        /// </summary>
        public struct Color
        {
            public const string Blue = "#0000ff";
            public const string Draft = "#ccfb5d";
            public const string Pending = "#ffffff";
            public const string Approved = "#fff380";
            public const string Reject = "#f778a1";
            public const string Expired = "#f778a1";
        }

        /// <summary>
        /// Four single-letter codes; note that Approve is "A" while its description reads
        /// "Approved".
        /// </summary>
        public struct Status
        {
            public const string Draft = "D";
            public const string Approve = "A";
            public const string Withdrawn = "W";
            public const string Expired = "E";
        }

        public struct StatusDescription
        {
            public const string Draft = "Draft";
            public const string Approve = "Approved";
            public const string Withdrawn = "Withdrawn";
            public const string Expired = "Expired";
        }

        public struct Table
        {
            public const string Code = "CODE";
            public const string PcsTrans = "PCS_TRANS";
            public const string PcsTransDetail = "PCS_TRANS_DETAIL";
            public const string PcsEntSetting = "PCS_ENT_SETTING";
        }

        /// <summary>
        /// Active is 0 and NotActive is 1, so a flag value of 0 means active.
        /// </summary>
        public struct Validation
        {
            public const int Active = 0;
            public const int NotActive = 1;
        }

        public struct TableColumn
        {
            public const string JobGrade = "JOB_GRADE";
            public const string CategoryCode = "CATEGORY_CODE";
        }

        public struct Page
        {
            public  const string Report = "report";
        }
        public struct Format
        {
            /// <summary>
            /// Produces 16 digits: two each for year, month, day, 24-hour hour, minute and second,
            /// then four for fractions of a second. Because the width is fixed, numbers made within
            /// one century sort as text in time order.
            /// </summary>
            public const string StandardTransNo = "yyMMddHHmmssffff";
            /// <summary>
            /// TimeStamp and Date put the day first; DbDate puts the year first, so its text order
            /// matches date order.
            /// </summary>
            public const string TimeStamp = "dd/MM/yyyy HH:mm:ss";
            public const string Date = "dd/MM/yyyy";
            public const string DbDate = "yyyy-MM-dd";
        }

        /// <summary>
        /// Builds a new dictionary on every read, so a caller can change its copy without affecting
        /// anyone else. It maps three status codes to their descriptions. Expired ("E") has no
        /// entry, so the indexer throws KeyNotFoundException for it, while TryGetValue returns
        /// false.
        /// </summary>
        public static Dictionary<string, string> GetPurchaseStatus
        {
            get
            {
                return new Dictionary<string, string>() { { Status.Draft, StatusDescription.Draft },
                                                          { Status.Approve, StatusDescription.Approve },
                                                          { Status.Withdrawn ,StatusDescription.Withdrawn } };
            }
        }

        public struct Message
        {
            /// <summary>
            /// DeleteFrom has a {0} slot to fill with string.Format; the other messages are fixed
            /// texts.
            /// </summary>
            public const string DeleteFrom = "Please delete from {0}.";
            public const string SaveBeforeNext = "Please save your record before proceed to next step.";
            public const string NoRecordToSubmit = "No records to submit.";
            public const string StopEdit = "This request are not allowed to edit. Only draft request allowed to edit";
            public const string StopWithdraw = "This request are not allowed to withdraw. Only draft request allowed to withdraw";
            public const string ExpiredRequest = "This request is expired. Only withdraw is allowed";
            public const string StopSubmit = "Only draft status allowed to submit.";
            public const string ErrorCaught = "ErrorCaught.";
            public const string PriceNotDouble = "Invalid format : Price" ;
            public const string ExceedEntitlement = "Exceed Entitlement";
            public const string InputQuantity = "Please Input Quantity";
            public const string MinimumRecord = "Minimum 1 record in transaction. If you want to remove this transaction, please use Withdraw function";
        }
    }
}

// Stand-in for the backend's claim tables: claim codes with their field templates, entitlements, currency rates and claims with their detail rows.
using System.Globalization;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Claim.Api.Items;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    /// <summary>
    /// An employee's yearly amount for one claim code.
    /// </summary>
    public class ClaimEntitlement
    {
        public string EmpNo { get; set; }
        public string ClaimCode { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// A currency's rates, each from the day it takes effect (given in the seed as days ago).
    /// </summary>
    public class ClaimCurrency
    {
        public string Code { get; set; }
        public string Text { get; set; }
        public List<(DateTime From, double Rate)> Rates { get; set; } = new List<(DateTime, double)>();

        public double RateOn(DateTime date) => Rates.Where(r => r.From <= date).OrderBy(r => r.From).Select(r => r.Rate).LastOrDefault();
    }

    /// <summary>
    /// A claim. Status as the app's Claim Resource.GetClaimStatus: D draft, P pending, A approved,
    /// R rejected. Each detail row holds one field per template field, its Value as the app sends it.
    /// </summary>
    public class ClaimRecord
    {
        public string TransNo { get; set; }
        public string EmpNo { get; set; }
        public string ClaimCode { get; set; }
        public string Status { get; set; }
        public string ReasonRejection { get; set; }
        public string Approver { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<ClaimDetailGroupItem> Details { get; set; } = new List<ClaimDetailGroupItem>();

        /// <summary>
        /// The claimed amount in ringgit: each row's receipt amount at its exchange rate.
        /// </summary>
        public double Amount => Math.Round(Details.Sum(row =>
        {
            double rate = Store.Field(row, "EXCHANGE_RATE")?.Value.ToDoubleNull() ?? 1;
            return (Store.Field(row, "RECEIPT_AMOUNT")?.Value.ToDouble() ?? 0) * rate;
        }), 2);

        /// <summary>
        /// The receipt's date: the first row's date field, else the day the claim was made.
        /// </summary>
        public DateTime ReceiptDate => Details.FirstOrDefault()?.FirstOrDefault(f => f.FieldType == "Date")?.Value.ToDate() ?? CreatedDate;
    }

    public partial class Store
    {
        public List<ClaimEntitlement> ClaimEntitlements { get; private set; }
        public List<ClaimCurrency> ClaimCurrencies { get; private set; }
        public List<ClaimRecord> Claims { get; private set; }
        /// <summary>
        /// The field templates per claim code, and the fields each SUBCODE value shows.
        /// </summary>
        public Dictionary<string, List<ClaimDetailItem>> ClaimTemplates { get; private set; }
        public Dictionary<string, List<GroupFieldItem>> ClaimGroupFields { get; private set; }
        public int LastClaimNo { get; set; }

        /// <summary>
        /// Seed claims are dated "DaysAgo" days back, kept inside this year, or a year back with
        /// "LastYear"; their date fields take that date.
        /// </summary>
        partial void InitClaim()
        {
            JObject seed = Seed("claim.json");
            Codes["MED"] = seed["Codes"].ToObject<List<OptionItem>>();
            ClaimEntitlements = seed["Entitlements"].ToObject<List<ClaimEntitlement>>();
            ClaimCurrencies = seed["Currencies"].Select(c => new ClaimCurrency
            {
                Code = (string)c["Code"],
                Text = (string)c["Text"],
                Rates = c["Rates"].Select(r => (DateTime.Today.AddDays(-(int)r["DaysAgo"]), (double)r["Rate"])).ToList()
            }).ToList();
            ClaimTemplates = seed["Templates"].ToObject<Dictionary<string, List<ClaimDetailItem>>>();
            foreach (var field in ClaimTemplates.Values.SelectMany(t => t).Where(f => f.FieldName == "CURRENCY_CODE"))
                field.Codes = new(ClaimCurrencies.Select(c => new OptionItem { Text = c.Text, Value = c.Code }));
            ClaimGroupFields = seed["GroupFields"].ToObject<Dictionary<string, List<GroupFieldItem>>>();

            DateTime today = DateTime.Today;
            Claims = seed["Claims"].Select(c =>
            {
                DateTime date = (bool?)c["LastYear"] == true ? today.AddYears(-1) : today.AddDays(-(int)c["DaysAgo"]);
                if ((bool?)c["LastYear"] != true && date.Year < today.Year) date = new DateTime(today.Year, 1, 1);
                var claim = c.ToObject<ClaimRecord>();
                claim.CreatedDate = date;
                var values = c["Fields"].ToObject<Dictionary<string, string>>();
                var row = new ClaimDetailGroupItem();
                foreach (var field in NewClaimFields(claim.ClaimCode))
                {
                    field.Value = field.FieldType == "Date" ? date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)
                        : values.TryGetValue(field.FieldName, out string value) ? value : field.Value;
                    row.Add(field);
                }
                claim.Details.Add(ClaimShown(row));
                return claim;
            }).ToList();
            LastClaimNo = Claims.Count;
        }

        /// <summary>
        /// A fresh copy of a claim code's fields, with their default values.
        /// </summary>
        public List<ClaimDetailItem> NewClaimFields(string claimCode)
        {
            return ClaimTemplates.TryGetValue(claimCode ?? "", out var fields)
                ? fields.Select(f => JObject.FromObject(f).ToObject<ClaimDetailItem>()).ToList()
                : new List<ClaimDetailItem>();
        }

        public static ClaimDetailItem Field(IEnumerable<ClaimDetailItem> row, string fieldName) => row.FirstOrDefault(f => f.FieldName == fieldName);

        /// <summary>
        /// Sets what the lists show of each field: the option's text for a drop-down, amounts with
        /// their decimals, times as HH:mm, and an attachment as its icon instead of text.
        /// </summary>
        public static ClaimDetailGroupItem ClaimShown(ClaimDetailGroupItem row)
        {
            foreach (var field in row)
            {
                if (field.FieldType == "Time" && field.Value.ToTimeNull() == null && field.Value.IsDateTime())
                    field.Value = field.Value.ToDateTime().ToString("HH:mm", CultureInfo.InvariantCulture);
                bool attachment = field.FieldType == "SelectAttachFileForm";
                field.ShowText = !attachment;
                field.ShowAttachment = attachment && !string.IsNullOrEmpty(field.Value);
                switch (field.FieldType)
                {
                    case "DropDown":
                        field.Text = field.Codes?.FirstOrDefault(o => o.Value == field.Value)?.Text ?? field.Value;
                        break;
                    case "Dollar":
                        double? amount = field.Value.ToDoubleNull();
                        int decimals = field.DecimalPoints > 0 ? field.DecimalPoints : 2;
                        field.Text = amount.HasValue ? amount.Value.ToString("#,##0." + new string('0', decimals), CultureInfo.InvariantCulture) : field.Value;
                        break;
                    default:
                        field.Text = field.Value;
                        break;
                }
            }
            return row;
        }

        /// <summary>
        /// An employee's entitlement for a claim code this year: approved claims are taken,
        /// submitted ones pending, and the balance is what is left after the taken ones.
        /// </summary>
        public EntitlementItem ClaimEntitlementOf(string empNo, string claimCode)
        {
            var entitlement = ClaimEntitlements.FirstOrDefault(e => e.EmpNo == empNo && e.ClaimCode == claimCode);
            if (entitlement == null) return null;
            var claims = Claims.Where(c => c.EmpNo == empNo && c.ClaimCode == claimCode && c.ReceiptDate.Year == DateTime.Today.Year).ToList();
            double taken = claims.Where(c => c.Status == "A").Sum(c => c.Amount);
            return new EntitlementItem
            {
                ClaimDesc = Codes["MED"].First(o => o.Value == claimCode).Text,
                Entitlement = entitlement.Amount.ToString("#,##0.00", CultureInfo.InvariantCulture),
                Taken = Math.Round(taken, 2),
                Pending = Math.Round(claims.Where(c => c.Status == "P").Sum(c => c.Amount), 2),
                Balance = Math.Round(entitlement.Amount - taken, 2)
            };
        }
    }
}

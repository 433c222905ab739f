// Stand-in for the backend's purchase tables: request types, materials, entitlements, and the requests with their rows.
using Lorrerex.Solution.Purchase.Api.Items;
using Newtonsoft.Json.Linq;
using PurchaseResource = Lorrerex.Solution.Purchase.Resource;

namespace Stubs.Server
{
    public class PurchaseType
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string EligibleMtd { get; set; }
        public string FestiveDesc { get; set; }
    }

    public class PurchaseMaterial
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
        public double Price { get; set; }
        public string ProductCategory { get; set; }
        public List<string> RequestTypes { get; set; }
    }

    /// <summary>
    /// What an employee of a job grade may spend on a request type: a month's worth for the monthly
    /// method, a year's for the yearly one.
    /// </summary>
    public class PurchaseEntitlement
    {
        public string RequestType { get; set; }
        public string JobGrade { get; set; }
        public string Category { get; set; }
        public double Amount { get; set; }
    }

    public partial class Store
    {
        public List<PurchaseType> PurchaseTypes { get; private set; }
        public List<PurchaseMaterial> PurchaseMaterials { get; private set; }
        public List<PurchaseEntitlement> PurchaseEntitlements { get; private set; }
        public List<PurchaseItem> Purchases { get; } = new List<PurchaseItem>();
        /// <summary>
        /// The item rows of all requests, each with its request's Id in TransId.
        /// </summary>
        public List<PurchaseDetailItem> PurchaseRows { get; } = new List<PurchaseDetailItem>();

        /// <summary>
        /// Loads purchase.json; a seed request's Months (from this month) gives its submit date.
        /// </summary>
        partial void InitPurchase()
        {
            JObject seed = Seed("purchase.json");
            PurchaseTypes = seed["RequestTypes"].ToObject<List<PurchaseType>>();
            PurchaseMaterials = seed["Materials"].ToObject<List<PurchaseMaterial>>();
            PurchaseEntitlements = seed["Entitlements"].ToObject<List<PurchaseEntitlement>>();
            foreach (JObject r in seed["Requests"])
            {
                DateTime date = DateTime.Today.AddMonths((int)r["Months"]);
                PurchaseItem purchase = NewPurchase(Emp((string)r["EmpNo"]), (string)r["EntTypeCode"], date.AddHours(9).AddSeconds(Purchases.Count).ToString(PurchaseResource.Format.StandardTransNo), date);
                SetPurchaseStatus(purchase, (string)r["Status"]);
                foreach (JObject row in r["Rows"]) SavePurchaseRow(purchase, null, PurchaseMaterials.First(m => m.Id == (string)row["MaterialId"]), (int)row["Quantity"]);
            }
        }

        public PurchaseEntitlement PurchaseEntitlementOf(Employee emp, string requestType)
        {
            return PurchaseEntitlements.FirstOrDefault(e => e.RequestType == requestType && e.JobGrade == emp.JobGrade);
        }

        /// <summary>
        /// A new draft request of the employee, kept with its next Id.
        /// </summary>
        public PurchaseItem NewPurchase(Employee emp, string requestType, string transNo, DateTime date)
        {
            PurchaseType type = PurchaseTypes.First(t => t.Code == requestType);
            PurchaseEntitlement entitlement = PurchaseEntitlementOf(emp, requestType);
            var purchase = new PurchaseItem
            {
                Id = Purchases.Count == 0 ? 1 : Purchases.Max(p => p.Id) + 1,
                TransNo = transNo,
                EmpNo = emp.EmpNo,
                EmpName = emp.EmpName,
                EntTypeCode = type.Code,
                EntType = type.Name,
                EligibleMtd = type.EligibleMtd,
                Category = entitlement?.Category,
                JobGrade = emp.JobGrade,
                SubmitDate = date,
                StringSubmitDate = date.ToString(PurchaseResource.Format.Date),
                Year = date.ToString("yyyy"),
                Month = date.ToString("MM"),
                // The list is grouped by request type.
                Title = type.Name,
                ShortTitle = type.Code
            };
            SetPurchaseStatus(purchase, PurchaseResource.Status.Draft);
            Purchases.Add(purchase);
            return purchase;
        }

        public void SetPurchaseStatus(PurchaseItem purchase, string status)
        {
            purchase.Status = status;
            purchase.StatusDesc = PurchaseResource.GetPurchaseStatus[status];
            if (status == PurchaseResource.Status.Approve) purchase.ApprovedDate = purchase.SubmitDate;
        }

        /// <summary>
        /// Adds a row to the request, or changes the row with detailId, at the material's price; the
        /// request's totals follow.
        /// </summary>
        public void SavePurchaseRow(PurchaseItem purchase, int? detailId, PurchaseMaterial material, int quantity)
        {
            PurchaseDetailItem row = PurchaseRows.FirstOrDefault(r => r.Id == detailId && r.TransId == purchase.Id);
            if (row == null)
            {
                row = new PurchaseDetailItem { Id = PurchaseRows.Count == 0 ? 1 : PurchaseRows.Max(r => r.Id) + 1, TransId = purchase.Id.Value };
                PurchaseRows.Add(row);
            }
            row.MaterialId = material.Id;
            row.MATERIAL_DESC = material.Description;
            row.Unit = material.Unit;
            row.ProductCategory = material.ProductCategory;
            row.OrderReason = purchase.EntTypeCode == PurchaseResource.EntitlementType.StaffPurchase ? PurchaseResource.OrderReason.StaffPurchase : PurchaseResource.OrderReason.FreeIssue;
            row.Quantity = quantity;
            row.UnitPrice = material.Price;
            row.SubTotalPrice = material.Price * quantity;
            var rows = PurchaseRows.Where(r => r.TransId == purchase.Id).ToList();
            purchase.TotalPrice = rows.Sum(r => r.SubTotalPrice);
            purchase.TotalQuantity = rows.Sum(r => r.Quantity);
            purchase.ModifiedDate = DateTime.Now;
        }
    }
}

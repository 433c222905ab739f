// Stand-in for the backend Web API: purchase requests (staff purchase, monthly and festive free issue) with their item rows.
using System.Globalization;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Purchase.Api.Items;
using Lorrerex.Solution.Purchase.Api.Request;
using Lorrerex.Solution.Purchase.Api.Response;
using Lorrerex.Solution.Shared.Items;
using PurchaseResource = Lorrerex.Solution.Purchase.Resource;

namespace Stubs.Server.Controllers
{
    /// <summary>
    /// The purchase pages take a reply as failed when Result.Ok is false, that is Status below 0,
    /// so a refusal here answers Status -1 with its message.
    /// </summary>
    public class PurchaseController : BaseController
    {
        public PurchaseGetReqTypesResponse GetRequestTypes(BaseRequest request) => Answer(() =>
        {
            Auth(request);
            return Ok(new PurchaseGetReqTypesResponse { PurchaseTypes = Store.PurchaseTypes.ToDictionary(t => t.Code, t => t.Name) });
        });

        /// <summary>
        /// The user's requests by employee, type, year and status; or the one request transId names.
        /// </summary>
        public PurchaseViewResponse GetEmpPurchase(PurchaseViewRequest request) => Answer(() =>
        {
            Session session = Auth(request);
            var emps = Store.EmpsFor(session.Emp, Role(session, request)).Select(e => e.EmpNo).ToList();
            var purchases = Store.Purchases.Where(p => emps.Contains(p.EmpNo));
            purchases = !string.IsNullOrEmpty(request.transId)
                ? purchases.Where(p => p.Id.ToString() == request.transId)
                : purchases.Where(p => request.EmpNos != null && request.EmpNos.Contains(p.EmpNo)
                    && (string.IsNullOrEmpty(request.request_type) || p.EntTypeCode == request.request_type)
                    && (string.IsNullOrEmpty(request.period) || p.SubmitDate.Year.ToString() == request.period)
                    && (string.IsNullOrEmpty(request.status) || p.Status == request.status));
            return Ok(new PurchaseViewResponse { purchases = new(purchases.OrderByDescending(p => p.SubmitDate).ThenByDescending(p => p.Id)) });
        });

        /// <summary>
        /// The item rows of the request whose Id is trans_id.
        /// </summary>
        public PurchaseViewListResponse GetEmpListPurchase(PurchaseViewListRequest request) => Answer(() =>
        {
            Session session = Auth(request);
            PurchaseItem purchase = Find(session, request, p => p.Id.ToString() == request.trans_id);
            return Ok(new PurchaseViewListResponse { purchasesList = new(Store.PurchaseRows.Where(r => r.TransId == purchase.Id)) });
        });

        /// <summary>
        /// A new request's number (kept once its first row is saved) and the types to choose from.
        /// </summary>
        public PurchaseInitSubmitResponse PurchaseInitSubmit(BaseRequest request) => Answer(() =>
        {
            Auth(request);
            return Ok(new PurchaseInitSubmitResponse
            {
                TransNo = DateTime.Now.ToString(PurchaseResource.Format.StandardTransNo),
                PurchaseTypes = Store.PurchaseTypes.ToDictionary(t => t.Code, t => t.Name)
            });
        });

        /// <summary>
        /// The category, job grade and eligibility method that apply to the user for the type.
        /// </summary>
        public PurchaseSelectResponse RequestTypeSelectedSubmit(PurchaseSelectRequest request) => Answer(() =>
        {
            Session session = Auth(request);
            Check(session.Emp, request.request_type);
            PurchaseEntitlement entitlement = Store.PurchaseEntitlementOf(session.Emp, request.request_type);
            var item = new RecalculateItem
            {
                effectiveCategory = entitlement.Category,
                effectiveJobGrade = entitlement.JobGrade,
                eligible_mtd = Type(request.request_type).EligibleMtd,
                status = 1
            };
            return Ok(new PurchaseSelectResponse { item = item });
        });

        /// <summary>
        /// The user's entitlement for the type in this month (monthly) or this year (yearly): what
        /// is approved and in drafts, and the balance left after the approved requests. For the
        /// monthly method also last month's unused balance, which is forfeited, and the entitlement
        /// up to this month.
        /// </summary>
        public PurchaseEntitlementResponse GetEntitlement(PurchaseEntitlementRequest request) => Answer(() =>
        {
            Session session = Auth(request);
            double amount = Store.PurchaseEntitlementOf(session.Emp, request.RequestType)?.Amount ?? 0;
            bool monthly = request.EligibleMtd == PurchaseResource.EligibilityMethod.Monthly;
            DateTime today = DateTime.Today;
            double approved = Spent(session.Emp, request.RequestType, monthly, today, PurchaseResource.Status.Approve);
            double draft = Spent(session.Emp, request.RequestType, monthly, today, PurchaseResource.Status.Draft);
            double last = monthly ? Math.Max(0, amount - Spent(session.Emp, request.RequestType, true, today.AddMonths(-1), PurchaseResource.Status.Approve)) : 0;
            return Ok(new PurchaseEntitlementResponse
            {
                LastMonthBalance = Money(last),
                Entitlement = Money(amount),
                Forfeit = Money(last),
                YtdEntitlement = Money(monthly ? amount * today.Month : amount),
                Approved = Money(approved),
                Draft = Money(draft),
                Balance = Money(amount - approved)
            });
        });

        /// <summary>
        /// Whether the user may make a request of the type now (action "Submit").
        /// </summary>
        public BaseResponse Validate(PurchaseValidateRequest request) => Answer(() =>
        {
            Session session = Auth(request);
            Check(session.Emp, request.request_type);
            return Ok();
        });

        public BaseResponse WithdrawRequest(PurchaseWithdrawRequest request) => Answer(() =>
        {
            Session session = Auth(request);
            PurchaseItem purchase = Find(session, request, p => p.TransNo == request.trans_no && p.EntTypeCode == request.request_type);
            if (purchase.Status != PurchaseResource.Status.Draft) throw new Refusal(PurchaseResource.Message.StopWithdraw);
            Store.SetPurchaseStatus(purchase, PurchaseResource.Status.Withdrawn);
            purchase.ModifiedDate = DateTime.Now;
            return Ok();
        });

        /// <summary>
        /// Submits a draft with rows; with no approval step for purchases it is approved as submitted.
        /// </summary>
        public PurchaseViewResponse PurchaseSubmit(PurchaseSubmitRequest request) => Answer(() =>
        {
            Session session = Auth(request);
            PurchaseItem purchase = Find(session, request, p => p.Id == request.item?.Id);
            if (purchase.Status != PurchaseResource.Status.Draft) throw new Refusal(PurchaseResource.Message.StopSubmit);
            if (!Store.PurchaseRows.Any(r => r.TransId == purchase.Id)) throw new Refusal(PurchaseResource.Message.NoRecordToSubmit);
            Check(session.Emp, purchase.EntTypeCode);
            purchase.SubmitDate = DateTime.Today;
            purchase.StringSubmitDate = purchase.SubmitDate.ToString(PurchaseResource.Format.Date);
            Store.SetPurchaseStatus(purchase, PurchaseResource.Status.Approve);
            return Ok(new PurchaseViewResponse { purchases = new() { purchase } }, "Record has been submitted.");
        });

        public PurchaseAddInitResponse PurchaseAddInit(PurchaseSelectRequest request) => Answer(() =>
        {
            Auth(request);
            return Ok(new PurchaseAddInitResponse { festive_desc = Type(request.request_type).FestiveDesc });
        });

        /// <summary>
        /// The materials of the type (and product category, when given): id → description.
        /// </summary>
        public PurchaseGetMaterialIdResponse GetMaterialId(PurchaseGetMaterialIdRequest request) => Answer(() =>
        {
            Auth(request);
            var materials = Store.PurchaseMaterials.Where(m => m.RequestTypes.Contains(request.request_type)
                && (string.IsNullOrEmpty(request.productCategoryCode) || m.ProductCategory == request.productCategoryCode));
            return Ok(new PurchaseGetMaterialIdResponse { MaterialIds = materials.ToDictionary(m => m.Id, m => m.Description) });
        });

        public PurchaseGetUnitResponse GetUnit(PurchaseGetUnitRequest request) => Answer(() =>
        {
            Auth(request);
            PurchaseMaterial material = Store.PurchaseMaterials.FirstOrDefault(m => m.Id == request.MaterialId) ?? throw new Refusal("Material not found.");
            return Ok(new PurchaseGetUnitResponse { Unit = material.Unit });
        });

        /// <summary>
        /// Saves one row into the user's draft with TransNo (made on its first row), within the
        /// entitlement; answers the request's Id.
        /// </summary>
        public BaseResponse SavePurchase(PurchaseSaveRequest request) => Answer(() =>
        {
            Session session = Auth(request);
            Check(session.Emp, request.RequestType);
            PurchaseMaterial material = Store.PurchaseMaterials.FirstOrDefault(m => m.Id == request.material_id && m.RequestTypes.Contains(request.RequestType))
                ?? throw new Refusal("Please select a material.");
            if (request.currentQuantity <= 0) throw new Refusal(PurchaseResource.Message.InputQuantity);
            PurchaseItem purchase = Store.Purchases.FirstOrDefault(p => p.TransNo == request.TransNo && p.EmpNo == session.Emp.EmpNo);
            if (purchase != null && purchase.Status != PurchaseResource.Status.Draft) throw new Refusal(PurchaseResource.Message.StopEdit);
            int? detailId = int.TryParse(request.detail_id, out int id) ? id : null;

            bool monthly = Type(request.RequestType).EligibleMtd == PurchaseResource.EligibilityMethod.Monthly;
            double spent = Spent(session.Emp, request.RequestType, monthly, DateTime.Today, PurchaseResource.Status.Approve)
                + Spent(session.Emp, request.RequestType, monthly, DateTime.Today, PurchaseResource.Status.Draft)
                - (Store.PurchaseRows.FirstOrDefault(r => r.Id == detailId && r.TransId == purchase?.Id)?.SubTotalPrice ?? 0);
            if (spent + material.Price * request.currentQuantity > Store.PurchaseEntitlementOf(session.Emp, request.RequestType).Amount)
                throw new Refusal(PurchaseResource.Message.ExceedEntitlement);

            purchase ??= Store.NewPurchase(session.Emp, request.RequestType, request.TransNo, DateTime.Today);
            Store.SavePurchaseRow(purchase, detailId, material, request.currentQuantity);
            var response = Ok();
            response.Id = purchase.Id;
            return response;
        });

        /// <summary>
        /// The rules for making a request of the type: a known type, an entitlement for the user's
        /// job grade, and festive free issue once a year.
        /// </summary>
        private void Check(Employee emp, string requestType)
        {
            PurchaseType type = Type(requestType);
            if (Store.PurchaseEntitlementOf(emp, requestType) == null) throw new Refusal($"You are not entitled to {type.Name}.");
            if (type.Code == PurchaseResource.EntitlementType.FestiveFreeIssue
                && Store.Purchases.Any(p => p.EmpNo == emp.EmpNo && p.EntTypeCode == type.Code && p.Status == PurchaseResource.Status.Approve && p.SubmitDate.Year == DateTime.Today.Year))
                throw new Refusal(PurchaseResource.Validate.FestiveFreeOnceAYear);
        }

        private PurchaseType Type(string requestType)
        {
            return Store.PurchaseTypes.FirstOrDefault(t => t.Code == requestType) ?? throw new Refusal("Please select a request type.");
        }

        /// <summary>
        /// A request of an employee the user may act for.
        /// </summary>
        private PurchaseItem Find(Session session, BaseRequest request, Func<PurchaseItem, bool> match)
        {
            var emps = Store.EmpsFor(session.Emp, Role(session, request)).Select(e => e.EmpNo).ToList();
            return Store.Purchases.FirstOrDefault(p => emps.Contains(p.EmpNo) && match(p)) ?? throw new Refusal("Request not found.");
        }

        /// <summary>
        /// The total of the employee's requests of the type and status in the month (or year) of the date.
        /// </summary>
        private double Spent(Employee emp, string requestType, bool monthly, DateTime date, string status)
        {
            return Store.Purchases.Where(p => p.EmpNo == emp.EmpNo && p.EntTypeCode == requestType && p.Status == status
                && p.SubmitDate.Year == date.Year && (!monthly || p.SubmitDate.Month == date.Month)).Sum(p => p.TotalPrice);
        }

        private static string Money(double value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        private static T Answer<T>(Func<T> action) where T : BaseResponse, new()
        {
            try
            {
                return action();
            }
            catch (Refusal refusal)
            {
                return new T { Result = new ResultItem { Status = -1, Message = refusal.Message } };
            }
        }
    }
}

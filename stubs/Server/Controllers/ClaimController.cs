// Stand-in for the backend Web API: claims (lists, details, entitlement, the submit steps, approve, reject, delete).
using System.Collections.ObjectModel;
using System.Globalization;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Claim.Api.Items;
using Lorrerex.Solution.Claim.Api.Params;
using Lorrerex.Solution.Claim.Api.Request;
using Lorrerex.Solution.Claim.Api.Response;
using ClaimStatus = Lorrerex.Solution.Claim.Core.Resource;

namespace Stubs.Server.Controllers
{
    public class ClaimController : BaseController, IDashboard
    {
        /// <summary>
        /// The claims of the employees the user acts for (his own as emp), by the query's filters.
        /// </summary>
        public ClaimResponse GetClaim(ClaimRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            var claims = Filter(Mine(session, role), request.ClaimParam);
            return Ok(new ClaimResponse { Claims = Items(claims, session, false) });
        }

        /// <summary>
        /// What a supervisor has decided: his subordinates' approved and rejected claims.
        /// </summary>
        public ClaimResponse GetClaimApproved(ClaimRequest request)
        {
            Session session = Auth(request);
            var claims = Filter(Others(session, Role(session, request)), request.ClaimParam).Where(c => c.Status == "A" || c.Status == "R");
            return Ok(new ClaimResponse { Claims = Items(claims, session, false) });
        }

        /// <summary>
        /// The claims waiting for the user's approval.
        /// </summary>
        public ClaimResponse GetInbox(ClaimRequest request)
        {
            Session session = Auth(request);
            var claims = Filter(Others(session, Role(session, request)), request.ClaimParam).Where(c => c.Status == "P");
            return Ok(new ClaimResponse { Claims = Items(claims, session, true) });
        }

        public ClaimDetailResponse GetClaimDetails(ClaimDetailRequest request)
        {
            Session session = Auth(request);
            ClaimRecord claim = Find(Mine(session, Role(session, request)), request.ClaimDetailParam?.Query.TransNo);
            return Ok(new ClaimDetailResponse { Details = new(claim.Details) });
        }

        public EntitlementResponse GetEntitlement(EntitlementRequest request)
        {
            Session session = Auth(request);
            Employee emp = EmpOf(session, Role(session, request), request.EmpNo);
            var items = Store.Codes["MED"].Select(o => Store.ClaimEntitlementOf(emp.EmpNo, o.Value)).Where(e => e != null);
            return Ok(new EntitlementResponse { Entitlement = items.ToList() });
        }

        /// <summary>
        /// The next claim number; the claim is kept only when it is first saved.
        /// </summary>
        public SubmitResponse CreateTransNo(SubmitRequest request)
        {
            Auth(request);
            Store.LastClaimNo++;
            return Ok(new SubmitResponse { Claim = new ClaimItem { TransNo = $"CLM{Store.LastClaimNo:00000}", Status = "" } });
        }

        /// <summary>
        /// The claim codes the employee is entitled to.
        /// </summary>
        public SubmitResponse GetClaimCodes(SubmitRequest request)
        {
            Session session = Auth(request);
            Employee emp = EmpOf(session, Role(session, request), request.Claim?.EmpNo);
            var codes = Store.Codes["MED"].Where(o => Store.ClaimEntitlements.Any(e => e.EmpNo == emp.EmpNo && e.ClaimCode == o.Value));
            return Ok(new SubmitResponse { ClaimCodes = new(codes) });
        }

        /// <summary>
        /// May the employee claim on this code: Message is empty when he may.
        /// </summary>
        public SubmitResponse ValidateClaim(SubmitRequest request)
        {
            Session session = Auth(request);
            Employee emp = EmpOf(session, Role(session, request), request.Claim?.EmpNo);
            EntitlementItem entitlement = Store.ClaimEntitlementOf(emp.EmpNo, request.Claim.ClaimCode);
            string message = entitlement == null ? $"{emp.EmpName} is not entitled to this claim."
                : entitlement.Balance - entitlement.Pending <= 0 ? $"There is no balance left for {entitlement.ClaimDesc}."
                : "";
            return Ok(new SubmitResponse { Message = message });
        }

        /// <summary>
        /// The claim code's fields and entitlement, with the claim's kept rows when it was saved
        /// before (a new claim has none until AddRow).
        /// </summary>
        public SubmitResponse InitClaim(SubmitRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            Employee emp = EmpOf(session, role, request.Claim?.EmpNo);
            string code = request.Claim.ClaimCode;
            if (!Store.ClaimTemplates.ContainsKey(code ?? "")) throw new Refusal("Unknown claim code.");
            ClaimRecord kept = Store.Claims.FirstOrDefault(c => c.TransNo == request.Claim.TransNo);
            ClaimItem claim = kept != null ? Item(kept, session, false) : request.Claim;
            claim.ClaimDesc = Store.Codes["MED"].First(o => o.Value == code).Text;
            return Ok(new SubmitResponse
            {
                Claim = claim,
                Entitlement = Store.ClaimEntitlementOf(emp.EmpNo, code),
                Templates = new(Store.NewClaimFields(code)),
                GroupFields = new(Store.ClaimGroupFields.TryGetValue(code, out var groups) ? groups : new List<GroupFieldItem>()),
                Details = new(kept?.Details ?? new List<ClaimDetailGroupItem>())
            });
        }

        /// <summary>
        /// A new detail row, the code's fields with their defaults, after the rows sent.
        /// </summary>
        public SubmitResponse AddRow(SubmitRequest request)
        {
            Auth(request);
            var details = request.Details ?? new ObservableCollection<ClaimDetailGroupItem>();
            var row = new ClaimDetailGroupItem();
            row.AddRange(Store.NewClaimFields(request.Claim?.ClaimCode));
            details.Add(row);
            return Ok(new SubmitResponse { Claim = request.Claim, Templates = request.Templates, Details = details });
        }

        /// <summary>
        /// Keeps the claim with its rows: a new one as a draft, a draft or pending one as it is.
        /// </summary>
        public SubmitResponse SaveRow(SubmitRequest request)
        {
            Session session = Auth(request);
            ClaimRecord claim = Keep(session, request);
            return Ok(new SubmitResponse { Claim = Item(claim, session, false), Templates = request.Templates, Details = new(claim.Details) });
        }

        /// <summary>
        /// Sends a saved draft for approval; Message tells why not when it can't go.
        /// </summary>
        public SubmitResponse Submit(SubmitRequest request)
        {
            Session session = Auth(request);
            ClaimRecord kept = Store.Claims.FirstOrDefault(c => c.TransNo == request.Claim?.TransNo);
            if (kept == null) return Ok(new SubmitResponse { Message = "Please save the claim before submitting it." });
            if (kept.Status != "D") return Ok(new SubmitResponse { Message = $"Claim {kept.TransNo} is {ClaimStatus.GetClaimStatus[kept.Status]} and can't be submitted." });
            ClaimRecord claim = Keep(session, request);
            EntitlementItem entitlement = Store.ClaimEntitlementOf(claim.EmpNo, claim.ClaimCode);
            double left = entitlement.Balance - entitlement.Pending;
            if (claim.Amount > left)
                return Ok(new SubmitResponse { Message = $"The claim amount {claim.Amount:#,##0.00} is more than the balance left ({left:#,##0.00})." });
            claim.Status = "P";
            return Ok(new SubmitResponse { Message = "" });
        }

        /// <summary>
        /// The rate of the currency on the receipt's date.
        /// </summary>
        public SubmitResponse GetExchangeRate(SubmitRequest request)
        {
            Auth(request);
            ClaimCurrency currency = Store.ClaimCurrencies.FirstOrDefault(c => c.Code == request.CurrencyCode) ?? throw new Refusal("Unknown currency.");
            DateTime date = request.ReceiptDate.ToDate() ?? DateTime.Today;
            return Ok(new SubmitResponse { ExchangeRate = currency.RateOn(date).ToString("0.0000", CultureInfo.InvariantCulture) });
        }

        public BaseResponse Approve(ActionRequest request)
        {
            Session session = Auth(request);
            var claims = Pending(session, request);
            foreach (var claim in claims)
            {
                claim.Status = "A";
                claim.Approver = session.Emp.EmpNo;
            }
            return Ok($"{claims.Count} claim(s) approved.");
        }

        public BaseResponse Reject(ActionRequest request)
        {
            Session session = Auth(request);
            if (string.IsNullOrWhiteSpace(request.Reason)) throw new Refusal("Please give the reason.");
            var claims = Pending(session, request);
            foreach (var claim in claims)
            {
                claim.Status = "R";
                claim.Approver = session.Emp.EmpNo;
                claim.ReasonRejection = request.Reason;
            }
            return Ok($"{claims.Count} claim(s) rejected.");
        }

        public BaseResponse Delete(ActionRequest request)
        {
            Session session = Auth(request);
            var mine = Mine(session, Role(session, request));
            var claims = (request.TransNos ?? new List<string>()).Select(t => Find(mine, t)).ToList();
            if (claims.Any(c => c.Status != "D")) throw new Refusal("Only draft claims can be deleted.");
            Store.Claims.RemoveAll(claims.Contains);
            return Ok($"{claims.Count} claim(s) deleted.");
        }

        /// <summary>
        /// A supervisor's claims to approve, and an employee's own claims waiting for approval.
        /// </summary>
        public IEnumerable<DashboardItem> Dashboard(Session session)
        {
            var items = new List<DashboardItem>();
            if (session.Emp.RolesIn("Claim").Contains("sup"))
            {
                int count = Store.EmpsFor(session.Emp, "sup").Sum(e => Store.Claims.Count(c => c.EmpNo == e.EmpNo && c.Status == "P"));
                if (count > 0) items.Add(new DashboardItem { Module = "Claim", Role = "sup", Argument = "ClaimApprove", Text = $"{count} claim(s) to approve", Title = "Claim", ShortTitle = "C" });
            }
            int own = Store.Claims.Count(c => c.EmpNo == session.Emp.EmpNo && c.Status == "P");
            if (own > 0) items.Add(new DashboardItem { Module = "Claim", Role = "emp", Argument = "ClaimView", Text = $"{own} claim(s) pending approval", Title = "Claim", ShortTitle = "C" });
            return items;
        }

        // ---- helpers ----

        /// <summary>
        /// The claims of the employees the user acts for in his role.
        /// </summary>
        private IEnumerable<ClaimRecord> Mine(Session session, string role)
        {
            var emps = Store.EmpsFor(session.Emp, role).Select(e => e.EmpNo).Append(session.Emp.EmpNo).ToHashSet();
            return Store.Claims.Where(c => emps.Contains(c.EmpNo));
        }

        /// <summary>
        /// The employee named, who must be the user or one he acts for; none named is the user.
        /// </summary>
        private Employee EmpOf(Session session, string role, string empNo)
        {
            if (string.IsNullOrEmpty(empNo)) return session.Emp;
            return Store.EmpsFor(session.Emp, role).Append(session.Emp).FirstOrDefault(e => e.EmpNo == empNo)
                ?? throw new Refusal("You may not see this employee's claims.");
        }

        /// <summary>
        /// The claims of the others the user acts for as supervisor or HR.
        /// </summary>
        private IEnumerable<ClaimRecord> Others(Session session, string role)
        {
            if (role != "sup" && role != "hr") return Enumerable.Empty<ClaimRecord>();
            var emps = Store.EmpsFor(session.Emp, role).Where(e => e != session.Emp).Select(e => e.EmpNo).ToHashSet();
            return Store.Claims.Where(c => emps.Contains(c.EmpNo));
        }

        private static ClaimRecord Find(IEnumerable<ClaimRecord> claims, string transNo)
        {
            return claims.FirstOrDefault(c => c.TransNo == transNo) ?? throw new Refusal($"Claim {transNo} not found.");
        }

        /// <summary>
        /// The claims named for approval, each pending and of someone the user approves for.
        /// </summary>
        private List<ClaimRecord> Pending(Session session, ActionRequest request)
        {
            var others = Others(session, Role(session, request));
            var claims = (request.TransNos ?? new List<string>()).Select(t => Find(others, t)).ToList();
            var decided = claims.FirstOrDefault(c => c.Status != "P");
            if (decided != null) throw new Refusal($"Claim {decided.TransNo} is not pending.");
            return claims;
        }

        private static IEnumerable<ClaimRecord> Filter(IEnumerable<ClaimRecord> claims, ClaimParam param)
        {
            var query = param?.Query ?? new ClaimParam.Querys();
            string status = query.StatusText == "All" ? "" : query.StatusText;
            return claims
                .Where(c => string.IsNullOrEmpty(query.EmpNo) || c.EmpNo == query.EmpNo)
                .Where(c => string.IsNullOrEmpty(query.TransNo) || c.TransNo == query.TransNo)
                .Where(c => string.IsNullOrEmpty(query.ClaimCode) || c.ClaimCode == query.ClaimCode)
                .Where(c => query.ReceiptYear == null || c.ReceiptDate.Year == query.ReceiptYear)
                .Where(c => string.IsNullOrEmpty(status) || ClaimStatus.GetClaimStatus[c.Status] == status)
                .OrderBy(c => c.TransNo);
        }

        private ObservableCollection<ClaimItem> Items(IEnumerable<ClaimRecord> claims, Session session, bool inbox)
        {
            return new(claims.Select(c => Item(c, session, inbox)));
        }

        /// <summary>
        /// A claim as the lists show it, grouped by claim code, with what the user may do to it:
        /// approve or reject in his inbox, edit, submit or delete his own drafts.
        /// </summary>
        private ClaimItem Item(ClaimRecord c, Session session, bool inbox)
        {
            Employee emp = Store.Emp(c.EmpNo);
            string desc = Store.Codes["MED"].First(o => o.Value == c.ClaimCode).Text;
            bool draft = c.Status == "D" && !inbox;
            bool approve = inbox && c.Status == "P";
            return new ClaimItem
            {
                Title = desc,
                ShortTitle = c.ClaimCode.Substring(0, 1),
                TransNo = c.TransNo,
                EmpNo = c.EmpNo,
                EmpName = emp.EmpName,
                ClaimCode = c.ClaimCode,
                ClaimDesc = desc,
                Status = c.Status,
                StatusText = ClaimStatus.GetClaimStatus[c.Status],
                ReasonRejection = c.ReasonRejection,
                CurrentApprover = c.Status == "P" ? Store.Emp(emp.Supervisor)?.EmpName : Store.Emp(c.Approver)?.EmpName,
                CreatedDateText = c.CreatedDate.ToString("dd MMM", CultureInfo.InvariantCulture),
                WeekDay = c.CreatedDate.ToString("ddd", CultureInfo.InvariantCulture),
                ErAmount = c.Amount,
                CheckBoxVisible = approve,
                AllowApprove = approve,
                AllowReject = approve,
                AllowDelete = draft,
                AllowEdit = draft,
                AllowSubmit = draft
            };
        }

        /// <summary>
        /// Keeps what the submit page sent: a claim not kept before becomes a draft of the
        /// employee named in it, dated today.
        /// </summary>
        private ClaimRecord Keep(Session session, SubmitRequest request)
        {
            if (request.Claim == null || request.Details == null || request.Details.Count == 0) throw new Refusal("Nothing to save.");
            string role = Role(session, request);
            ClaimRecord claim = Store.Claims.FirstOrDefault(c => c.TransNo == request.Claim.TransNo);
            if (claim == null)
            {
                Employee emp = EmpOf(session, role, request.Claim.EmpNo);
                if (!Store.ClaimTemplates.ContainsKey(request.Claim.ClaimCode ?? "")) throw new Refusal("Unknown claim code.");
                claim = new ClaimRecord { TransNo = request.Claim.TransNo, EmpNo = emp.EmpNo, ClaimCode = request.Claim.ClaimCode, Status = "D", CreatedDate = DateTime.Today };
                Store.Claims.Add(claim);
            }
            else
            {
                EmpOf(session, role, claim.EmpNo);
                if (claim.Status != "D" && claim.Status != "P") throw new Refusal($"Claim {claim.TransNo} is {ClaimStatus.GetClaimStatus[claim.Status]} and can't be changed.");
            }
            claim.Details = request.Details.Select(Store.ClaimShown).ToList();
            return claim;
        }
    }
}

/*
 * Holds one leave application as a caller sends it. It adds to BaseRequest the applicant, leave
 * code, date range, per-day details and text fields. A set of On* flags marks which event of the
 * apply screen raised the request.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Leave.Api.Items;

namespace Lorrerex.Solution.Leave.Api.Request
{
    public class ApplyRequest : BaseRequest
    {
        /// <summary>
        /// Nullable, so a request can be built with no Id at all.
        /// </summary>
        public int? Id { get; set; }
        public string EmpNo { get; set; }
        public string LeaveCode { get; set; }
        public string Child { get; set; }
        public string Relation { get; set; }
        /// <summary>
        /// Neither date is nullable, so an unset StartDate or EndDate is DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public List<LeaveDetailItem> Details { get; set; }
        public string CcChecked { get; set; }
        public string Reference { get; set; }
        public string Remark { get; set; }
        public string Attachment { get; set; }
        public bool OnFirstLoad { get; set; }
        public bool OnEdit { get; set; }
        public bool OnSubmit { get; set; }
        public bool OnChangeLeaveCode { get; set; }
        public bool OnChangeLeaveDetails { get; set; }
        public bool OnChangeEmployee { get; set; }
        public bool OnChangeStartDate { get; set; }
        public bool OnChangeEndDate { get; set; }
        public string Cdo { get; set; }
        public List<string> SelfSelect { get; set; }
    }
}

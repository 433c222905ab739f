using System;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Leave.Api.Items
{
    /// <summary>
    /// One leave application as the leave lists and the record page show it; Title and ShortTitle
    /// (from TransactionItem) name the group the row falls in.
    /// </summary>
    public class LeaveItem : TransactionItem
    {
        public int? Id { get; set; }
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string LeaveCode { get; set; }
        public string LeaveCodeText { get; set; }
        public string UnitText { get; set; }
        public string DateText { get; set; }
        public string WeekDay { get; set; }
        public string Image { get; set; }
        public string Reference { get; set; }
        public string Remark { get; set; }
        public string SupRemark { get; set; }
        public string Approver { get; set; }
        public DateTime AppliedDate { get; set; }
        public string Attachment { get; set; }
        public string AttachmentUrl { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public string StatusText { get; set; }
    }
}

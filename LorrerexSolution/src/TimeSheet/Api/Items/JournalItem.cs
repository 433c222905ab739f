/*
 * Represents one clock journal entry: the employee (EmpNo, CardNo, EmpName), a nullable DateTime,
 * the In or Out value, job, activity and task numbers, and location and Wi-Fi id. ImageId and
 * HasImage are separate fields, with HasImage defaulting to false, so the two agree only if both
 * are set.
 */
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Shared.Core;
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class JournalItem
    {
        public int? Id { get; set; }
        public string EmpNo { get; set; }
        public string CardNo { get; set; }
        public DateTime? DateTime { get; set; }
        /// <summary>
        /// InOut is free text; Resource.ScanInOut supplies the "In" and "Out" strings.
        /// </summary>
        public string InOut { get; set; }
        public string JobNo { get; set; }
        public string ActivityNo { get; set; }
        public string TaskNo { get; set; }
        public string EmpName { get; set; }
        public string Text { get; set; }
        public string Location { get; set; }
        public string WifiId { get; set; }
        public int? ImageId { get; set; }
        public bool HasImage { get; set; }
    }
}

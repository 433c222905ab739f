/*
 * Holds the fields of one adjustment: an optional Id, ActualShift, nullable TimeIn and TimeOut,
 * EmpRemark and SupRemark texts, Status, File and a DeleteFile flag.
 */
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class AdjustItem
    {
        public int? Id { get; set; }
        public string ActualShift { get; set; }
        public TimeSpan? TimeIn { get; set; }
        public TimeSpan? TimeOut { get; set; }
        public string EmpRemark { get; set; }
        public string SupRemark { get; set; }
        public string Status { get; set; }
        public string File { get; set; }
        public bool DeleteFile { get; set; }
    }
}

/*
 * Describes a shift in a work group with nullable TimeIn, TimeOut, OtStartTime and Day2Breakline
 * TimeSpan values, any of which may be left unset.
 */
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class ShiftItem
    {
        public string Shift { get; set; }
        public string WorkGroup { get; set; }
        public TimeSpan? TimeIn { get; set; }
        public TimeSpan? TimeOut { get; set; }
        public TimeSpan? OtStartTime { get; set; }
        public TimeSpan? Day2Breakline { get; set; }
    }
}

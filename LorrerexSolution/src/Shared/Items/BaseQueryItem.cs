/*
 * Carries query criteria in one object. It nests EmpItem, CodeItem and RouteItem criteria, and
 * adds scalar filters, single dates, date ranges, period strings, and Top and StartAt counts.
 */
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Items
{
    public class BaseQueryItem
    {
        /// <summary>
        /// Companies, Employees, Codes and Supervisors start as empty strings, not null, so callers
        /// can read or concatenate them without null checks. Every other reference property starts
        /// null.
        /// </summary>
        public BaseQueryItem()
        {
            Companies = string.Empty;
            Employees = string.Empty;
            Codes = string.Empty;
            Supervisors = string.Empty;
        }

        public EmpItem Emp { get; set; }
        public CodeItem Code { get; set; }
        public RouteItem Route { get; set; }
        public int? Id { get; set; }
        public string Companies { get; set; }
        public List<MapFieldItem> MapFieldGrouping { get; set; }
        public string Employees { get; set; }
        public string Codes { get; set; }
        public string Supervisors { get; set; }
        /// <summary>
        /// Each date, along with Id, Top and StartAt, is nullable, so null means the value was
        /// never set, which differs from a real zero or a default date.
        /// </summary>
        public DateTime? Date { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Period { get; set; }
        public string Cycle { get; set; }
        public string StartPeriod { get; set; }
        public string EndPeriod { get; set; }
        public string Status { get; set; }
        public string QueryCode { get; set; }
        public string Module { get; set; }
        public string FlowType { get; set; }
        public string DataType { get; set; }
        public int? Top { get; set; }
        public int? StartAt { get; set; }
        public string Year { get; set; }
    }
}

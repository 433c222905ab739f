/*
 * Base for HR query parameters, holding one shared set of filter fields.
 */
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.Hris.Params.HR
{
    public class BaseParam : Params.BaseParam {
        public BaseParam()
        {
            // Creating BaseQuery here means callers can set its filters without first checking it
            // for null.
            BaseQuery = new BasedQuery();
        }

        public BasedQuery BaseQuery;

        public class BasedQuery
        {
            public BasedQuery() { }

            /// <summary>
            /// Defaults differ by field: strings start empty, InEmpNo, DateRange and ApprovedBy
            /// start null, and InYears starts as an empty list.
            /// </summary>
            public int? Id = null;
            public string EmpNo = string.Empty;
            public List<string> InEmpNo = null;

            public string RecId = string.Empty;
            public int? MRecId = null;

            public string Status = string.Empty;
            public string Action = string.Empty;
            public List<DateTime> DateRange = null;

            public string ApprovedBy = null;
            public DateTime? TerminationDate = null;

            public List<string> InYears = new List<string>();
            public string YearColumn = string.Empty;
        }
    }
}

/*
 * Parameters for a payslip request: a query with employee number, year, password and cycle, plus
 * enum choices for fields, grouping and ordering.
 */
namespace Lorrerex.Solution.PaySlip.Api.Params
{
    public class PaySlipParam
    {
        /// <summary>
        /// Query is created at once, so its fields can be set directly. The enum fields start at
        /// Default, their zero value.
        /// </summary>
        public Querys Query = new Querys();
        public Fields Field;
        public GroupBys GroupBy;
        public OrderBys OrderBy;


        public class Querys
        { 
            public string EmpNo;
            public string  Year;
            public string Password;
            public string Cycle;
        }

        public enum Fields
        {
            Default,
            PaySlip
        }

        public enum GroupBys
        {
            Default,
            PaySlip
        }

        public enum OrderBys
        {
            Default,
            tRANS_NO
        }

    }

}

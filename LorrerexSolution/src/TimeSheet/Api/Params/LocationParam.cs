/*
 * Looks up locations by WifiId, which starts as an empty string rather than null; OrderBy can be
 * Default or SortNo.
 */
using Lorrerex.Solution.Shared.Params;

namespace Lorrerex.Solution.TimeSheet.Api.Params
{
    public class LocationParam : BaseParam
    {
        public Querys Query = new Querys();
        public Fields Field;
        public OrderBys OrderBy;
        public GroupBys GroupBy;

        public class Querys
        {
            public string WifiId = string.Empty;
        }

        public enum Fields
        {
            Default = 0,
        }

        public enum OrderBys
        {
            Default=0,
            SortNo = 1
        }
    }
}

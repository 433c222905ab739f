/*
 * Holds shift lookup settings by Id, work group or shift code. It declares its own nested
 * GroupBys, which has only Default. OrderBys uses the values 0, 2 and 3, so casting 1 to it gives
 * a value with no name.
 */
namespace Lorrerex.Solution.TimeSheet.Api.Params
{
    public class ShiftParam
    {
        public Querys Query = new Querys();
        public Fields Field;
        public GroupBys GroupBy;
        public OrderBys OrderBy;

        public class Querys
        {
            public int? Id;
            public string WorkGroup;
            public string Shift;
        }

        public enum Fields
        {
            Default = 0,
            Shift = 1,
        }

        public enum GroupBys
        {
            Default = 0,
        }

        public enum OrderBys
        {
            Default = 0,
            Shift = 2,
            WorkGroup = 3,
        }
    }
}

/*
 * Filters journal details by Id or LinkId, both of which start null. Field and OrderBy start at
 * Default because an unset enum field holds zero.
 */
namespace Lorrerex.Solution.TimeSheet.Api.Params
{
    public partial class JournalDetailsParam
    {
        public Querys Query = new Querys();
        public Fields Field;
        public GroupBys GroupBy;
        public OrderBys OrderBy;

        public class Querys
        {
            public int? Id;
            public int? LinkId;
        }

        public enum Fields
        {
            Default = 0,
        }

        public enum OrderBys
        {
            Default = 0,
        }
    }
}

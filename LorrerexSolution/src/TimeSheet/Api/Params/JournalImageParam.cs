/*
 * Looks up journal images, filtered only by a nullable Id. Query is created with the object, and
 * the enum selectors begin at Default (0).
 */
using Lorrerex.Solution.Shared.Params;

namespace Lorrerex.Solution.TimeSheet.Api.Params
{
    public class JournalImageParam : BaseParam
    {
        public Querys Query = new Querys();
        public Fields Field;
        public OrderBys OrderBy;
        public GroupBys GroupBy;

        public class Querys
        {
            public int? Id;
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

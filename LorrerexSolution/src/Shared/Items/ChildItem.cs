/*
 * Plain fields naming a table, a parent field and a child field, with an optional LinkId.
 */
namespace Lorrerex.Solution.Shared.Items
{
    public class ChildItem
    {
        public string TableName;
        public string ParentField;
        public string ChildField;
        public int? LinkId;
    }
}

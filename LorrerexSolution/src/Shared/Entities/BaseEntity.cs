/*
 * Extends the library base entity with EMP_NAME and EMP_ALIAS string properties, both starting
 * empty, that the entities below inherit; the two constructors pass straight through to the base.
 */
using Lorrerex.Misc.Attributes;

namespace Lorrerex.Solution.Shared.Entities
{
    public class BaseEntity : Lorrerex.Shared.Entities.BaseEntity
    {
        private string _empName = string.Empty;
        private string _empAlias = string.Empty;

        protected BaseEntity() { }
        protected BaseEntity(string table, string key) : base(table, key) { }

        [Field("EMP_NAME", false, "Emp Name", 0, true)]
        public string EmpName
        {
            get { return this._empName; }
            // No Set call here, unlike the column setters in the derived entities.
            set { this._empName = value; }
        }

        [Field("EMP_ALIAS", false, "Emp Alias", 0, true)]
        public string EmpAlias
        {
            get { return this._empAlias; }
            set { this._empAlias = value; }
        }
    }
}

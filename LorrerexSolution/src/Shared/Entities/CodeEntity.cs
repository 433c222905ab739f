/*
 * Maps rows of the CODE table, keyed on ID, to one object with a property per column. The
 * constructor hands the table and key names to the base, and every setter except Id's calls the
 * inherited Set with its column name before storing the value.
 */
using Lorrerex.Misc.Attributes;

namespace Lorrerex.Solution.Shared.Entities
{
    public class CodeEntity : BaseEntity
    {
        private const string _table = "CODE";
        private const string _key = "ID";
        private string _code = string.Empty;
        private string _desc = string.Empty;
        private string _longDesc = string.Empty;
        private string _category = string.Empty;
        private string _categoryCode = string.Empty;
        private string _companyCode = string.Empty;
        /// <summary>
        /// Starts null rather than false, so an unassigned flag stays distinguishable from an
        /// explicit false.
        /// </summary>
        private bool? _isActive = null;
        private string _selected = string.Empty;
        private string _group = string.Empty;

        /// <summary>
        /// Needs no arguments; the CODE table and ID key are fixed by the constants above.
        /// </summary>
        public CodeEntity() : base(_table, _key) { }

        [Field("ID", true)]
        public int? Id { get; set; }

        [Field("CODE", true, "Code", 1)]
        public string Code
        {
            get { return this._code; }
            // Set gets _table, which holds "CODE", the same string as this property's own column
            // name in its Field attribute.
            set { Set(_table); this._code = value; }
        }

        [Field("DESC")]
        public string Description
        {
            get { return this._desc; }
            set { Set("DESC"); this._desc = value; }
        }

        [Field("LONG_DESC")]
        public string LongDescription
        {
            get { return this._longDesc; }
            set { Set("LONG_DESC"); this._longDesc = value; }
        }

        [Field("CATEGORY", true, "Category", 2)]
        public string Category
        {
            get { return this._category; }
            set { Set("CATEGORY"); this._category = value; }
        }

        [Field("CATEGORY_CODE")]
        public string CategoryCode
        {
            get { return this._categoryCode; }
            set { Set("CATEGORY_CODE"); this._categoryCode = value; }
        }

        [Field("COMPANY_CODE")]
        public string CompanyCode
        {
            get { return this._companyCode; }
            set { Set("COMPANY_CODE"); this._companyCode = value; }
        }

        [Field("ISACTIVE")]
        public bool? IsActive
        {
            get { return this._isActive; }
            set { Set("ISACTIVE"); this._isActive = value; }
        }

        [Field("SELECTED")]
        public string Selected
        {
            get { return this._selected; }
            // Marks SELECTED as changed. A change to Selected alone is recorded
            // under SELECTED.
            set { Set("SELECTED"); this._selected = value; }
        }

        /// <summary>
        /// Property name differs from its column: Group reads and writes GROUP_CODE.
        /// </summary>
        [Field("GROUP_CODE")]
        public string Group
        {
            get { return this._group; }
            set { Set("GROUP_CODE"); this._group = value; }
        }
    }
}

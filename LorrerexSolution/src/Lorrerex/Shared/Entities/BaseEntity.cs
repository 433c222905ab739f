using System.Collections.Generic;

namespace Lorrerex.Shared.Entities
{
    /// <summary>
    /// A table row: its table and key column, and the columns changed since it was built.
    /// </summary>
    public class BaseEntity
    {
        private readonly HashSet<string> _changed = new HashSet<string>();

        public BaseEntity() { }

        public BaseEntity(string table, string key)
        {
            Table = table;
            Key = key;
        }

        public string Table { get; }
        public string Key { get; }

        /// <summary>
        /// Marks a column as changed.
        /// </summary>
        protected void Set(string column)
        {
            _changed.Add(column);
        }
    }
}

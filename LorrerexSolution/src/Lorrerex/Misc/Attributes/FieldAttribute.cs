using System;

namespace Lorrerex.Misc.Attributes
{
    /// <summary>
    /// Maps an entity property to its table column: the column name, whether it is a key or
    /// search column, its caption and order, and whether it is read-only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FieldAttribute : Attribute
    {
        public FieldAttribute(string name) : this(name, false) { }

        public FieldAttribute(string name, bool isKey) : this(name, isKey, null, 0) { }

        public FieldAttribute(string name, bool isKey, string caption, int order) : this(name, isKey, caption, order, false) { }

        public FieldAttribute(string name, bool isKey, string caption, int order, bool readOnly)
        {
            Name = name;
            IsKey = isKey;
            Caption = caption;
            Order = order;
            ReadOnly = readOnly;
        }

        public string Name { get; }
        public bool IsKey { get; }
        public string Caption { get; }
        public int Order { get; }
        public bool ReadOnly { get; }
    }
}

/*
 * Holds one mapping: a field, a key, a description and a role, plus a list of values.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Items
{
    public class MapFieldItem
    {
        public string Field { get; set; }
        public string Key { get; set; }
        public string Description { get; set; }
        public List<string> Values { get; set; }
        public string Role { get; set; }
    }
}

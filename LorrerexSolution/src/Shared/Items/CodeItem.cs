/*
 * Holds a single Category string as a public field that starts null.
 */
namespace Lorrerex.Solution.Shared.Items
{
    public class CodeItem
    {
        public string Category;
    }
}

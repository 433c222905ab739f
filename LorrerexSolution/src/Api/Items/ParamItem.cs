/*
 * Pairs a code with a value as two public string fields.
 */
namespace Lorrerex.Solution.Api.Items
{
    public class ParamItem
    {
        public string Code;
        public string Value;
    }
}

using Lorrerex.Solution.Shared.Params.Querys;

namespace Lorrerex.Solution.Api.Params
{
    /// <summary>
    /// Code lookup filter; Query is created up front, so callers set Query.Category directly.
    /// </summary>
    public class CodeParam
    {
        public CodeQuerys Query = new CodeQuerys();
    }
}

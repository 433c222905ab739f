/*
 * Module-level base for parameter objects, with no members of its own.
 */
namespace Lorrerex.Solution.Hris.Params
{ 
    public class BaseParam : Shared.Params.BaseParam {
        public BaseParam() { }
    }
}

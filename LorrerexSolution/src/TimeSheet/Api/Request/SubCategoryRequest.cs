/*
 * Extends BaseRequest with a single Category string property.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class SubCategoryRequest : BaseRequest
    {
        public string Category { get; set; }
    }
}

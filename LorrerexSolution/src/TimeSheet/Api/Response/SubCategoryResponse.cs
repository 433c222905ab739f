/*
 * Extends BaseResponse with a public dictionary field of string keys and values, created empty
 * rather than left null.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class SubCategoryResponse : BaseResponse
    {
        public Dictionary<string, string> subCategories = new Dictionary<string, string>();
    }
}

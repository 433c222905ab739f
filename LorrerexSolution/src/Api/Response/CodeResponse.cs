/*
 * Returns one PickerItem in addition to the base response fields.
 */
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Api.Response
{
    public class CodeResponse : BaseResponse
    {
        public PickerItem Picker { get; set; }
    }
}

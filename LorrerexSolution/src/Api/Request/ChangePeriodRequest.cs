/*
 * Sends a PeriodItem with the base request fields to change the period.
 */
using Lorrerex.Solution.Shared.Items;

namespace Lorrerex.Solution.Api.Request
{
    public class ChangePeriodRequest : BaseRequest
    {
        public PeriodItem Period { get; set; }
    }
}

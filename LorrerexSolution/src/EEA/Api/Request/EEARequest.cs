namespace Lorrerex.Solution.EEA.Api.Request
{
    /// <summary>
    /// Request body sent to the EEA routes, carrying the query filters.
    /// </summary>
    public class EEARequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public Params.EEAParam EEAParam { get; set; }
    }
}

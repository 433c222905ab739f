namespace Lorrerex.Solution.EEA.Api.Response
{
    /// <summary>
    /// Response body of the EEA routes: the years or the form (EEA), and the page's switches in
    /// Token.
    /// </summary>
    public class EEAResponse : Lorrerex.Solution.Api.Response.PageResponse
    {
        public Items.EEAItem EEA { get; set; }
    }
}

/*
 * Returns the Url from which the requested file can be fetched.
 */
namespace Lorrerex.Solution.Api.Response
{
    public class DownloadResponse : BaseResponse
    {
        public string Url { get; set; }
    }
}

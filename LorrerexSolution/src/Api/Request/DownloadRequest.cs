/*
 * Names a file to fetch and whether to fetch it as an attachment.
 */
namespace Lorrerex.Solution.Api.Request
{
    public class DownloadRequest : BaseRequest
    {
        public string File { get; set; }
        public bool isDownloadAttachment { get; set; }
    }
}

// Stand-in for the backend Web API: where a kept file can be fetched.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class DownloadController : BaseController
    {
        public DownloadResponse GetUrl(DownloadRequest request)
        {
            Auth(request);
            if (string.IsNullOrEmpty(request.File) || !File.Exists(Store.FilePath(request.File))) throw new Refusal("File not found.");
            return Ok(new DownloadResponse { Url = $"{Request.Scheme}://{Request.Host}/files/{Uri.EscapeDataString(Path.GetFileName(request.File))}" });
        }
    }
}

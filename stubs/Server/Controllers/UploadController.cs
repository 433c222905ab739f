// Stand-in for the backend Web API: attachments.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class UploadController : BaseController
    {
        /// <summary>
        /// Keeps the file and answers the name it is kept under; a type not allowed is refused.
        /// </summary>
        public UploadResponse UploadFile(IFormFile file, UploadRequest request)
        {
            Auth(request);
            if (file == null) return Ok(new UploadResponse { Message = "No file found." });
            string type = Path.GetExtension(file.FileName).TrimStart('.').ToLowerInvariant();
            if (!Store.AllowedTypes.Contains(type)) return Ok(new UploadResponse { Message = $"File type {type} is not allowed." });
            using var content = new MemoryStream();
            file.CopyTo(content);
            string name = Store.SaveFile($"{request.Prefix}_{request.EmpNo}_{file.FileName}", content.ToArray());
            return Ok(new UploadResponse { File = name });
        }

        public UploadResponse GetAllowedTypes() => Ok(new UploadResponse { AllowedTypes = Store.AllowedTypes });

        /// <summary>
        /// Gives the picture back upright; the stand-in keeps pictures as they come.
        /// </summary>
        public BaseResponse CheckImageRotated(BaseRequest request)
        {
            Auth(request);
            if (request.Image == null) throw new Refusal("No image.");
            return Ok(new BaseResponse { Image = Convert.ToBase64String(request.Image) });
        }
    }
}

/*
 * Returns the stored file name, a message and the list of allowed file types for an upload.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.Api.Response
{
    public class UploadResponse : BaseResponse
    {
        public string File { get; set; }
        public string Message { get; set; }
        public List<string> AllowedTypes { get; set; }
    }
}

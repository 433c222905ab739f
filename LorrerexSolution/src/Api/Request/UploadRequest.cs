namespace Lorrerex.Solution.Api.Request
{
    /// <summary>
    /// Sent beside an uploaded file: whose file it is and what it is for.
    /// </summary>
    public class UploadRequest : BaseRequest
    {
        public string Prefix { get; set; }
        public string EmpNo { get; set; }
        public string Code { get; set; }
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string PhotoMode { get; set; }
        public string PlatformMode { get; set; }
    }
}

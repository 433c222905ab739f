namespace Lorrerex.Solution.Api.Request
{
    /// <summary>
    /// What every call carries: the token that GetToken issued and the caller's current context.
    /// </summary>
    public class BaseRequest
    {
        public BaseRequest() { }

        public string AuthToken { get; set; }
        public CurrentRequest Current { get; set; }
        public byte[] Image { get; set; }
        public int ScreenHeight { get; set; }
        public int ScreenWidth { get; set; }
    }
}

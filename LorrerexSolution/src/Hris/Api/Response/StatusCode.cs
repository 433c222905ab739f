namespace Lorrerex.Solution.Hris.Api.Response
{
    /// <summary>
    /// Values of a response's Result.Status; 1 is a success.
    /// </summary>
    public enum StatusCode
    {
        Success = 1
    }
}

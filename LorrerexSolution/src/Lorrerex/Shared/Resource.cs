namespace Lorrerex.Shared
{
    /// <summary>
    /// Base of the solution's resource constants.
    /// </summary>
    public class Resource
    {
    }
}

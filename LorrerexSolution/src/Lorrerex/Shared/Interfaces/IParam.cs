namespace Lorrerex.Shared.Interfaces
{
    /// <summary>
    /// Marks a query parameter bag.
    /// </summary>
    public interface IParam
    {
    }
}

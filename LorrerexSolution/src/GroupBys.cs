namespace Lorrerex.Solution
{
    /// <summary>
    /// How a query groups its rows; the params that have no grouping of their own use this.
    /// </summary>
    public enum GroupBys
    {
        Default = 0
    }
}

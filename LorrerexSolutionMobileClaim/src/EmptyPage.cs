namespace Lorrerex.Solution.Mobile.Claim
{
    /// <summary>
    /// The "Coming Soon" page, for menu items of this module that have no page yet.
    /// </summary>
    public class EmptyPage : Leave.EmptyPage
    {
    }
}

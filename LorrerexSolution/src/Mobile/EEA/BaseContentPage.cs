namespace Lorrerex.Solution.Mobile.EEA
{
    /// <summary>
    /// Base of the EEA pages: the same as PaySlip's (an empty role falls back to "emp").
    /// </summary>
    public class BaseContentPage : PaySlip.BaseContentPage
    {
    }
}

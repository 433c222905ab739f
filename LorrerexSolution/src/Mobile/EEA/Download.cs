namespace Lorrerex.Solution.Mobile.EEA
{
    /// <summary>
    /// Shows the form's image and saves its PDF: PaySlip's Download page.
    /// </summary>
    public class Download : PaySlip.Download
    {
        public Download(string data, string data2, string cycle) : base(data, data2, cycle)
        {
        }
    }
}

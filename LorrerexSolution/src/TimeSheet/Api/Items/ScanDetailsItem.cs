/*
 * Has the same three fields as ScanImageItem: a nullable link id, the image bytes and a file name.
 */
namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class ScanDetailsItem
    {
        public int? LinkId { get; set; }
        public byte[] Image { get; set; }
        public string FileName { get; set; }
    }
}

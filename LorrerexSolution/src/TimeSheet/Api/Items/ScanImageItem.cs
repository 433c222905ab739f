/*
 * Matches ScanDetailsItem field for field: link id, raw image bytes and file name.
 */
namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class ScanImageItem
    {
        public int? LinkId { get; set; }
        public byte[] Image { get; set; }
        public string FileName { get; set; }
    }
}

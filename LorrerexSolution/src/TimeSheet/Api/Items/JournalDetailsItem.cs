/*
 * Holds one image as raw bytes with its file name, plus a nullable Id and LinkId.
 */
namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class JournalDetailsItem
    {
        public int? Id { get; set; }
        public int? LinkId { get; set; }
        public byte[] Image { get; set; }
        public string FileName { get; set; }
    }
}

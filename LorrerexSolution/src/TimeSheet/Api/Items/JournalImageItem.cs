/*
 * Stores an image's bytes and file name under a nullable Id; unlike JournalDetailsItem, it has no
 * LinkId.
 */
namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class JournalImageItem
    {
        public int? Id { get; set; }
        public byte[] Image { get; set; }
        public string FileName { get; set; }
    }
}

/*
 * Extends BaseResponse with an ObservableCollection of JournalItem, which stays null unless it is
 * set.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.ObjectModel;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class JournalResponse : BaseResponse
    {
        public ObservableCollection<JournalItem> Journals { get; set; }
    }
}

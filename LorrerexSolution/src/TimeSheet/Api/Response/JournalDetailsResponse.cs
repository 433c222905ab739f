/*
 * Extends BaseResponse with an ObservableCollection of JournalDetailsItem, which is null until
 * assigned because it has no initializer.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.ObjectModel;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class JournalDetailsResponse : BaseResponse
    {
        public ObservableCollection<JournalDetailsItem> JournalDetails { get; set; }
    }
}

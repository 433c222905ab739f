/*
 * Extends BaseResponse with an ObservableCollection of JournalImageItem named Images, which is
 * null until assigned.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.ObjectModel;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class JournalImageResponse : BaseResponse
    {
        public ObservableCollection<JournalImageItem> Images { get; set; }
    }
}

/*
 * Extends BaseRequest with a ScanImageItem, exposed under the property name ScanDetailsItem rather
 * than its type name.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class ScanImageRequest:BaseRequest
    {
         public ScanImageItem ScanDetailsItem { get; set; }

    }
}

using System.Collections.Generic;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Api.Response
{
    /// <summary>
    /// Languages holds the module's vocabulary; LanguageControls the translations of one page's
    /// controls, or null when the page has none.
    /// </summary>
    public class LanguageResponse : BaseResponse
    {
        public List<LanguageItem> Languages { get; set; }
        public List<LanguageItem> LanguageControls { get; set; }
    }
}

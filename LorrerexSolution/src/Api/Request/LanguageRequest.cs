/*
 * Asks for the texts of one module and page in a given language.
 */
namespace Lorrerex.Solution.Api.Request
{
    public class LanguageRequest : BaseRequest
    {
        public string Module { get; set; }
        public string Language { get; set; }
        public string Page { get; set; }
    }
}

// Stand-in for the backend Web API: languages, page texts and the vocabulary.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class LanguageController : BaseController
    {
        public LanguageResponse Get() => Ok(new LanguageResponse { Languages = Store.Languages });

        /// <summary>
        /// The texts of one page's controls in the language; null when the page has none there.
        /// </summary>
        public LanguageResponse GetLanguage(LanguageRequest request)
        {
            Auth(request);
            List<LanguageItem> controls = Store.Vocabularies
                .Where(v => v.Page == request.Page && v.Language == request.Language)
                .Select(v => new LanguageItem { Type = v.Type, Key = v.Key, Text = v.Text }).ToList();
            return Ok(new LanguageResponse { LanguageControls = controls.Count > 0 ? controls : null });
        }

        /// <summary>
        /// The words of the language: the module's own (Type is the module) and the general ones.
        /// </summary>
        public LanguageResponse GetVocabulary(LanguageRequest request)
        {
            Auth(request);
            List<LanguageItem> words = Store.Vocabularies
                .Where(v => v.Page == null && v.Language == request.Language && (string.IsNullOrEmpty(v.Type) || v.Type == request.Module))
                .Select(v => new LanguageItem { Type = v.Type, Key = v.Key, Text = v.Text }).ToList();
            return Ok(new LanguageResponse { Languages = words });
        }
    }
}

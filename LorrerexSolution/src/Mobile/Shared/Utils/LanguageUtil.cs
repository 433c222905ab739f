using System.Collections.Generic;
using System.Linq;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Mobile.Shared.Utils
{
    public static class LanguageUtil
    {
        /// <summary>
        /// The translation of a text: the module's own entry first, then a general one; a text
        /// with no entry stays as it is.
        /// </summary>
        public static string GetLanguageValue(List<LanguageItem> languages, string text, string module)
        {
            if (languages == null || string.IsNullOrEmpty(text)) return text;
            LanguageItem item = languages.FirstOrDefault(l => l.Key == text && l.Type == module)
                ?? languages.FirstOrDefault(l => l.Key == text && string.IsNullOrEmpty(l.Type));
            return item?.Text ?? text;
        }
    }
}

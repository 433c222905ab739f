/*
 * Filter fields for code lookups: nullable Id and NotId, three In lists, and string criteria that
 * start empty.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Params.Querys
{
    public class CodeQuerys
    {
        public int? Id;
        public int? NotId;
        public List<string> InCode;
        public List<string> InCategory;
        public List<string> InCategoryCode;

        public string Code = string.Empty;
        public string LikeCode = string.Empty;
        public string NotCode = string.Empty;
        public string Description = string.Empty;
        public string LikeDescription = string.Empty;
        public string Category = string.Empty;
        public string CategoryCode = string.Empty;
        public string CompanyCode = string.Empty;
        /// <summary>
        /// IsActive defaults to false, so an untouched object carries false rather than no value.
        /// </summary>
        public bool IsActive;
    }
}

/*
 * Returns the menu as a plain list of MenuItem entries.
 */
using System.Collections.Generic;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Api.Response
{
    public class MenuResponse : BaseResponse
    {
        public List<MenuItem> Menu { get; set; }
    }
}

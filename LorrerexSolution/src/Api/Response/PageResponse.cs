using System.Collections.Generic;

namespace Lorrerex.Solution.Api.Response
{
    /// <summary>
    /// A page's set-up: its controls and its tokens (switches such as "1"), both by key. A key
    /// the server did not send reads as null.
    /// </summary>
    public class PageResponse : BaseResponse
    {
        public Keyed<ControlItem> Controls { get; set; } = new Keyed<ControlItem>();
        public Keyed<string> Token { get; set; } = new Keyed<string>();

        public class Keyed<T> : Dictionary<string, T> where T : class
        {
            public new T this[string key]
            {
                get { return key != null && TryGetValue(key, out T value) ? value : null; }
                set { base[key] = value; }
            }
        }
    }
}

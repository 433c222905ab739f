// Stand-in for Plugin.Share: the share sheet's text is kept in DeviceState.LastShare for the host to show.
using System.Threading.Tasks;
using Plugin.Share.Abstractions;
using Stubs;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static ShareImplementation Current { get; } = new ShareImplementation();
    }

    public sealed class ShareImplementation
    {
        public Task<bool> Share(ShareMessage message)
        {
            DeviceState.LastShare = string.Join("\n", new[] { message?.Title, message?.Text, message?.Url })
                .Trim('\n');
            return Task.FromResult(true);
        }
    }
}

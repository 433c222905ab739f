// Stand-in for Xamarin.iOS MobileCoreServices: the uniform type identifiers Upload2 offers on iOS.
namespace MobileCoreServices
{
    /// <summary>
    /// Const strings here; Xamarin.iOS gives static NSString properties instead.
    /// </summary>
    public static class UTType
    {
        public const string UTF8PlainText = "public.utf8-plain-text";
        public const string PlainText = "public.plain-text";
        public const string RTF = "public.rtf";
        public const string PNG = "public.png";
        public const string Text = "public.text";
        public const string PDF = "com.adobe.pdf";
        public const string Image = "public.image";
        public const string UTF16PlainText = "public.utf16-plain-text";
        public const string FileURL = "public.file-url";
    }
}

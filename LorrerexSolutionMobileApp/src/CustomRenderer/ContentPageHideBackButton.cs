/*
 * Plain class with only an empty constructor; it derives from no Xamarin.Forms type.
 */
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.CustomRenderer
{
    public class ContentPageHideBackButton
    {
        public ContentPageHideBackButton()
        {
        }
    }
}

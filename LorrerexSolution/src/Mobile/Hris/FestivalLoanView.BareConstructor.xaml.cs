/*
 * Constructs the festival loan page with no arguments; the constructor only calls
 * InitializeComponent, which builds every control in code before the page can be shown.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.Global;
using Lorrerex.Solution.Mobile.App.Helper;
using Lorrerex.Solution.Mobile.App.Class;
using Lorrerex.Solution.Mobile.App.View;
using Lorrerex.Solution.Mobile.App.Cache;

namespace Lorrerex.Solution.Mobile.Hris
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FestivalLoanView : BaseContentPage
    {
        public FestivalLoanView()
        {
            InitializeComponent();
        }
    }
}

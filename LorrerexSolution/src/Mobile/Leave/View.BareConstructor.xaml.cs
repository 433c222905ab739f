/*
 * Parameterless constructor for a XAML page derived from BaseContentPage, with its markup compiled
 * at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.Model.Request;
using Lorrerex.Solution.Mobile.App.Screen;
using Lorrerex.Solution.Mobile.App.Model.Response.Leave;

namespace Lorrerex.Solution.Mobile.Leave
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : BaseContentPage
    {
        public View()
        {
            // Builds the XAML-declared element tree; code using named elements must run only after
            // this call.
            InitializeComponent();
        }
    }
}

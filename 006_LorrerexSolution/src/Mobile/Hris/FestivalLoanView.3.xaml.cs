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

        private static DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory lambda runs once per group header, so each header gets its own
            // StackLayout and Label and no view is shared between rows.
            return new DataTemplate(() =>
            {
                var slGroup = new StackLayout();
                // Dynamic resources let the header follow style changes made to the resource
                // dictionary at runtime.
                slGroup.SetDynamicResource(VisualElement.StyleProperty, "stackListGroup");

                var lblTitle = new Label();
                // Binds to a Title property on each group object.
                lblTitle.SetBinding(Label.TextProperty, "Title");
                lblTitle.SetDynamicResource(VisualElement.StyleProperty, "labelListGroup");

                slGroup.Children.Add(lblTitle);

                return new ViewCell { View = slGroup };
            });
        }
    }
}

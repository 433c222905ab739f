/*
 * Builds group-header cells for a list inside the page: each call to LoadDataTemplate creates a
 * new ViewCell holding a styled StackLayout and Label.
 */
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.Claim
{
    public partial class View : BaseContentPage
    {
        private sealed class GroupHeaderTemplateLoader
        {
            internal object[] parentValues;
            internal View root;

            /// <summary>
            /// The label's text binds to Title on the cell's binding context, so each group object
            /// needs that property.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var label = new Label();
                var stack = new StackLayout();
                var cell = new ViewCell();

                // Styles are applied by resource key and follow later changes to that resource.
                stack.SetDynamicResource(VisualElement.StyleProperty, "stackListGroup");
                label.SetBinding(Label.TextProperty, "Title");
                label.SetDynamicResource(VisualElement.StyleProperty, "labelListGroup");
                stack.Children.Add(label);
                cell.View = stack;
                return cell;
            }
        }

        private sealed partial class ClaimCellTemplate
        {
            internal object[] parentValues;
            internal View root;
        }
    }
}

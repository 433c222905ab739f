/*
 * Builds the row cell for a purchase-item list in code. Each row is a two-column grid of
 * caption/value label pairs, and the value labels are bound by property path to the cell's data
 * item, with a thin separator at the bottom. Every element gets its look from a named style
 * through WithStyle, which looks the style key up dynamically in resources. Each call to
 * LoadListPurchaseItem returns a new, independent ViewCell with
 * lvListPurchase_OnBindingContextChanged attached to it.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.Shared;

namespace Lorrerex.Solution.Mobile.Purchase
{
    public partial class ListDetailPurchase : BaseContentPage
	{
        /// <summary>
        /// Builds the whole visual tree from scratch on every call, so no views are shared between
        /// cells. The bindings set no Source, so they resolve against whatever BindingContext the
        /// returned cell receives.
        /// </summary>
        private object LoadListPurchaseItem()
		{
                {
                    // There are five rows of 20, 20, 20, 20 and 10 units (90 in all) and two fixed
                    // 150-unit columns, so the content is 300 units wide whatever the screen
                    // width. Rows 0 to 3 hold data and row 4 holds the separator.
                    Grid grid = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        RowDefinitions =
                        {
                            new RowDefinition{ Height = new GridLength(20) },
                            new RowDefinition{ Height = new GridLength(20) },
                            new RowDefinition{ Height = new GridLength(20) },
                            new RowDefinition{ Height = new GridLength(20) },
                            new RowDefinition{ Height = new GridLength(10) },
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition{ Width = new GridLength(150) },
                            new ColumnDefinition{ Width = new GridLength(150) },
                        }
                    };
                    // Each pair is a caption label styled labelListMain followed by an empty value
                    // label styled labelListSub. The value label is bound after construction by
                    // casting Children[1], so the caption must stay first or the binding lands on
                    // the wrong child.
                    StackLayout stackMatID = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        Children =
                        {
                            WithStyle(new Label{
                                Text = "Material ID: ",
                            }, "labelListMain"),
                            WithStyle(new Label(), "labelListSub")
                        }
                    };
                    ((Label)stackMatID.Children[1]).SetBinding(Label.TextProperty, new Binding("MaterialId"));

                    StackLayout stackUnit = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            WithStyle(new Label {
                                Text = "Unit: ",
                            }, "labelListMain"),
                            WithStyle(new Label(), "labelListSub")
                        }
                    };
                    ((Label)stackUnit.Children[1]).SetBinding(Label.TextProperty, new Binding("Unit"));

                    // The path MATERIAL_DESC is matched against the item's property name exactly
                    // as written. A path that matches no property leaves the label empty rather
                    // than throwing.
                    StackLayout stackMatDesc = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            WithStyle(new Label {
                                Text = "Material Desc : ",
                            }, "labelListMain"),
                            WithStyle(new Label(), "labelListSub")
                        }
                    };
                    ((Label)stackMatDesc.Children[1]).SetBinding(Label.TextProperty, new Binding("MATERIAL_DESC"));

                    // Unlike the other pairs this one has no caption, only the value label, which
                    // is why it is bound through Children[0].
                    StackLayout stackEntType = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            WithStyle(new Label(), "labelListSub")
                        }
                    };
                    ((Label)stackEntType.Children[0]).SetBinding(Label.TextProperty, new Binding("EntType"));

                    StackLayout stackQty = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            WithStyle(new Label {
                                Text = "Quantity: ",
                            }, "labelListMain"),
                            WithStyle(new Label(), "labelListSub")
                        }
                    };
                    ((Label)stackQty.Children[1]).SetBinding(Label.TextProperty, new Binding("Quantity"));

                    StackLayout stackUnitPrice = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            WithStyle(new Label {
                                Text = "Unit Price: ",
                            }, "labelListMain"),
                            WithStyle(new Label(), "labelListSub")
                        }
                    };
                    ((Label)stackUnitPrice.Children[1]).SetBinding(Label.TextProperty, new Binding("UnitPrice"));

                    StackLayout stackSubtotalPrice = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            WithStyle(new Label {
                                Text = "Subtotal Price : ",
                            }, "labelListMain"),
                            WithStyle(new Label(), "labelListSub")
                        }
                    };
                    ((Label)stackSubtotalPrice.Children[1]).SetBinding(Label.TextProperty, new Binding("SubTotalPrice"));
                    // Add takes (view, column, row): row 0 holds material ID and unit, and row 2
                    // holds quantity and unit price.
                    grid.Children.Add(stackMatID, 0, 0);
                    grid.Children.Add(stackUnit, 1, 0);
                    grid.Children.Add(stackMatDesc, 0, 1);
                    // Spanning both columns gives the description the full 300 units of row 1.
                    // EntType, added next to column 1 of the same row, shares that area and is
                    // drawn over it because it is added later.
                    Grid.SetColumnSpan(stackMatDesc, 2);
                    grid.Children.Add(stackEntType, 1, 1);
                    grid.Children.Add(stackQty, 0, 2);
                    grid.Children.Add(stackUnitPrice, 1, 2);
                    grid.Children.Add(stackSubtotalPrice, 0, 3);
                    // The subtotal likewise takes the whole width of row 3.
                    Grid.SetColumnSpan(stackSubtotalPrice, 2);

                    // EndAndExpand pushes the styled BoxView to the bottom of the 10-unit row 4,
                    // which the separator spans across both columns.
                    var separator = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        Children = {
                            WithStyle(new BoxView(), "boxListSeperator")
                        }
                    };
                    grid.Children.Add(separator, 0, 4);
                    Grid.SetColumnSpan(separator, 2);

                    // The outer StackLayout carries the cell-level stackListViewCell style, kept
                    // separate from the grid inside it.
                    var cell = new ViewCell
                    {
                        View = WithStyle(new StackLayout {
                            Children = { grid }
                        }, "stackListViewCell")
                    };
                    // The handler is attached per cell and runs whenever that cell's
                    // BindingContext changes, such as when the list assigns it an item. It is not
                    // detached here.
                    cell.BindingContextChanged += lvListPurchase_OnBindingContextChanged;
                    return cell;
                }
        }

        /// <summary>
        /// Sets the style through a dynamic resource reference rather than a fixed Style object, so
        /// the key is looked up in the element's resource scope and the style is re-applied if that
        /// resource is replaced later. Returning the same element lets calls nest inside object
        /// initializers.
        /// </summary>
        private static T WithStyle<T>(T element, string styleKey) where T : Element
        {
            // A key with no matching resource leaves the element with no style rather than
            // failing.
            element.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            return element;
        }
	}
}

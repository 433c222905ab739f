/*
 * Builds, in code, the two row templates for a grouped leave list on this page: a header cell
 * showing a group's Title, and a detail cell laid out on a four-row, four-column grid. The detail
 * cell binds each label, image and frame to properties of the row's binding context. Its look
 * comes from dynamic style resources, so later style changes also reach cells already built. The
 * nested builder needs its root page set before LoadDataTemplate runs, because it wires the cell
 * and checkbox to that page's handlers and looks up converters in the page's resources before the
 * application's.
 */
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Leave
{
	public partial class View : BaseContentPage
	{
		/// <summary>
		/// Each call of the returned template's factory builds a new header cell, so no header
		/// shares view objects with another; the label's text is read from the group object's Title
		/// property.
		/// </summary>
		private static DataTemplate CreateGroupHeaderTemplate() {
			return new DataTemplate(() => {
				var groupLayout = new StackLayout();
				groupLayout.SetDynamicResource(VisualElement.StyleProperty, "stackListGroup");
				var groupTitle = new Label();
				groupTitle.SetBinding(Label.TextProperty, "Title");
				groupTitle.SetDynamicResource(VisualElement.StyleProperty, "labelListGroup");
				groupLayout.Children.Add(groupTitle);
				return new ViewCell { View = groupLayout };
			});
		}

		private sealed partial class cr
		{
			/// <summary>
			/// Page whose handlers and resources every built cell uses; while it is null,
			/// LoadDataTemplate throws a NullReferenceException when it wires the first handler.
			/// </summary>
			internal View root;

			/// <summary>
			/// Builds one detail cell. Each cell gets its own name scope, so imgCheck and lblId can
			/// be registered under the same names in every cell without clashing, and each name
			/// resolves within the cell it belongs to.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);
				// Cells can be reused for other rows, so the page handler runs each time this cell
				// receives a new row item.
				cell.BindingContextChanged += root.lvLeave_OnBindingContextChanged;

				var cellStack = new StackLayout();
				cellStack.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");

				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};

				// If neither resource dictionary holds the converter, this is null, and the
				// bindings below apply the bound value without conversion.
				var invertColWidth = (IValueConverter)FindStaticResource("cnvInvertColWidth");
				var nameRow = new RowDefinition();
				// Row 0's height follows EmpNameRowHeight through the converter, while rows 1 to 3
				// are fixed at 25, 60 and 10 units.
				nameRow.SetBinding(RowDefinition.HeightProperty, new Binding("EmpNameRowHeight", converter: invertColWidth));
				grid.RowDefinitions.Add(nameRow);
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });

				var checkColumn = new ColumnDefinition();
				// Column 0's width follows CheckDtlColWidth through the same converter. Columns 2
				// and 3 split whatever width is left after columns 0 and 1 in a 6 to 3 ratio: with
				// 270 units left, they get 180 and 90.
				checkColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("CheckDtlColWidth", converter: (IValueConverter)FindStaticResource("cnvInvertColWidth")));
				grid.ColumnDefinitions.Add(checkColumn);
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

				// Selection checkbox
				var checkStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
				// The button's image binding is two-way, and CheckBoxVisible can hide it while
				// column 0 keeps whatever width its own binding gives.
				var imgCheck = new Button();
				((INameScope)nameScope).RegisterName("imgCheck", imgCheck);
				// StyleId takes the element's name only when it has no value yet.
				if (imgCheck.StyleId == null) imgCheck.StyleId = "imgCheck";
				imgCheck.SetBinding(Button.ImageProperty, new Binding("CheckBoxImageSource", BindingMode.TwoWay));
				imgCheck.Clicked += root.imgCheck_Clicked;
				imgCheck.SetBinding(VisualElement.IsVisibleProperty, new Binding("CheckBoxVisible"));
				imgCheck.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
				checkStack.Children.Add(imgCheck);
				// No row or column is set on this stack, so the grid places it in row 0, column 0.
				grid.Children.Add(checkStack);

				// Employee name
				var nameStack = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness(5)
				};
				Grid.SetRow(nameStack, 0);
				Grid.SetColumn(nameStack, 1);
				// The name spans columns 1 to 3, everything beside the checkbox column.
				Grid.SetColumnSpan(nameStack, 3);
				var empNameLabel = new Label();
				empNameLabel.SetBinding(Label.TextProperty, new Binding("EmpName"));
				empNameLabel.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
				nameStack.Children.Add(empNameLabel);
				grid.Children.Add(nameStack);

				// Date bubble
				var bubbleStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.StartAndExpand
				};
				Grid.SetRow(bubbleStack, 1);
				Grid.SetColumn(bubbleStack, 1);
				// The date bubble fills the 60-unit column 1 across rows 1 and 2.
				Grid.SetRowSpan(bubbleStack, 2);
				var bubbleLayout = new AbsoluteLayout();

				var bubbleFrame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0)
				};
				bubbleFrame.SetDynamicResource(VisualElement.StyleProperty, "frameBubble");
				AbsoluteLayout.SetLayoutBounds(bubbleFrame, new Rectangle(0.2, 0.2, 1, 1));
				// With every flag proportional, a child's position is a fraction of the space left
				// after its own size. A full-size frame therefore sits at 0,0 whatever its 0.2
				// offsets are.
				AbsoluteLayout.SetLayoutFlags(bubbleFrame, AbsoluteLayoutFlags.All);
				bubbleLayout.Children.Add(bubbleFrame);

				var dateLabel = new Label();
				dateLabel.SetBinding(Label.TextProperty, new Binding("DateText"));
				dateLabel.SetDynamicResource(VisualElement.StyleProperty, "labelBubble");
				AbsoluteLayout.SetLayoutBounds(dateLabel, new Rectangle(0.5, 0.25, 0.8, 0.8));
				// Example with a 60-unit-tall bubble: the label is 48 tall and its top is at (60 −
				// 48) × 0.25 = 3, centred at 80% of the width.
				AbsoluteLayout.SetLayoutFlags(dateLabel, AbsoluteLayoutFlags.All);
				bubbleLayout.Children.Add(dateLabel);

				var weekDayLabel = new Label();
				weekDayLabel.SetBinding(Label.TextProperty, new Binding("WeekDay"));
				weekDayLabel.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleSub");
				AbsoluteLayout.SetLayoutBounds(weekDayLabel, new Rectangle(0.5, 0.8, 0.5, 0.5));
				// Under the same rule, this half-size label in a 60-unit-tall bubble has its top
				// at (60 − 30) × 0.8 = 24, below the date.
				AbsoluteLayout.SetLayoutFlags(weekDayLabel, AbsoluteLayoutFlags.All);
				bubbleLayout.Children.Add(weekDayLabel);

				bubbleStack.Children.Add(bubbleLayout);
				grid.Children.Add(bubbleStack);

				// Leave code
				var leaveCodeStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(leaveCodeStack, 1);
				Grid.SetColumn(leaveCodeStack, 2);
				var leaveImage = new Image
				{
					WidthRequest = 20,
					HeightRequest = 20
				};
				leaveImage.SetBinding(Image.SourceProperty, new Binding("Image"));
				leaveCodeStack.Children.Add(leaveImage);

				var leaveCodeLabel = new Label();
				leaveCodeLabel.SetBinding(Label.TextProperty, new Binding("LeaveCodeText"));
				leaveCodeLabel.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
				leaveCodeStack.Children.Add(leaveCodeLabel);

				var lblId = new Label();
				((INameScope)nameScope).RegisterName("lblId", lblId);
				if (lblId.StyleId == null) lblId.StyleId = "lblId";
				lblId.SetBinding(Label.TextProperty, new Binding("Id"));
				// This hidden label carries the row's Id. Because it is registered by name, the Id
				// can be read from the cell by looking up lblId.
				lblId.IsVisible = false;
				leaveCodeStack.Children.Add(lblId);
				grid.Children.Add(leaveCodeStack);

				// Status badge
				var statusStack = new StackLayout { HorizontalOptions = LayoutOptions.End };
				Grid.SetRow(statusStack, 1);
				Grid.SetColumn(statusStack, 3);
				var statusFrame = new Frame();
				// The frame's background colour is derived from StatusText through cnvInvert,
				// while the label inside shows the same text.
				statusFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("StatusText", converter: (IValueConverter)FindStaticResource("cnvInvert")));
				statusFrame.SetDynamicResource(VisualElement.StyleProperty, "frameListStatus");
				var statusLabel = new Label();
				statusLabel.SetBinding(Label.TextProperty, new Binding("StatusText"));
				statusLabel.SetDynamicResource(VisualElement.StyleProperty, "labelListStatus");
				statusFrame.Content = statusLabel;
				statusStack.Children.Add(statusFrame);
				grid.Children.Add(statusStack);

				// Remark and reference
				var remarkStack = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					Spacing = 5
				};
				// Remark and reference stack in row 2, column 2, leaving column 3 of that row for
				// the units.
				Grid.SetRow(remarkStack, 2);
				Grid.SetColumn(remarkStack, 2);
				var remarkLabel = new Label();
				remarkLabel.SetBinding(Label.TextProperty, new Binding("Remark"));
				remarkLabel.SetDynamicResource(VisualElement.StyleProperty, "labelListSub");
				remarkStack.Children.Add(remarkLabel);
				var referenceLabel = new Label();
				referenceLabel.SetBinding(Label.TextProperty, new Binding("Reference"));
				referenceLabel.SetDynamicResource(VisualElement.StyleProperty, "labelListSub");
				remarkStack.Children.Add(referenceLabel);
				grid.Children.Add(remarkStack);

				// Units
				var unitStack = new StackLayout();
				Grid.SetRow(unitStack, 2);
				Grid.SetColumn(unitStack, 3);
				var unitLabel = new Label();
				unitLabel.SetBinding(Label.TextProperty, new Binding("UnitText"));
				unitLabel.SetDynamicResource(VisualElement.StyleProperty, "labelListHighlight");
				unitStack.Children.Add(unitLabel);
				grid.Children.Add(unitStack);

				// Separator
				var separatorStack = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
				Grid.SetRow(separatorStack, 3);
				Grid.SetColumn(separatorStack, 0);
				// The separator takes the last row across all four columns, pushed to its bottom
				// edge.
				Grid.SetColumnSpan(separatorStack, 4);
				var separator = new BoxView();
				separator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
				separatorStack.Children.Add(separator);
				grid.Children.Add(separatorStack);

				cellStack.Children.Add(grid);
				// The outer stack wraps the whole grid, so the stackListViewCell style applies
				// around every part of the row.
				cell.View = cellStack;
				return cell;
			}

			/// <summary>
			/// Looks in the page's resources first, so a page entry hides an application entry with
			/// the same key. Returns null when neither dictionary holds the key or no application
			/// exists.
			/// </summary>
			private object FindStaticResource(string key)
			{
				object value;
				if (root.Resources != null && root.Resources.TryGetValue(key, out value))
					return value;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				return null;
			}
		}
	}
}

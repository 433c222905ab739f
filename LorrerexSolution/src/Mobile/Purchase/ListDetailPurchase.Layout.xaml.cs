/*
 * Builds the purchase list-detail page in code and sets it as the page's content. The page holds a
 * hidden header, a body of caption and value rows with a request-type picker, a strip of six
 * entitlement bubbles, a pull-to-refresh item list, and hidden Add Row and Submit buttons. Picker,
 * list and button events are wired as each view is made. Styled, HorizontalFill and CreateBubble
 * are builders called inline while the view tree is put together. Every field is also registered
 * under its own name in the page's name scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Mobile.App.CustomRenderer;

namespace Lorrerex.Solution.Mobile.Purchase
{
    public partial class ListDetailPurchase : BaseContentPage
    {
        private AbsoluteLayout alContent;
        private StackLayout slHeader;
        private Label lblViewPurchase;
        private Label lblTransNo;
        private StackLayout slLblJobGrade;
        private Label lblJobGrade;
        /// <summary>
        /// slLblRequestTypeCode and slLblEligibleMtd are built hidden, so lblEntTypeCode and
        /// lblEligibleMtd never show on screen while those stacks stay hidden.
        /// </summary>
        private StackLayout slLblRequestTypeCode;
        private Label lblEntTypeCode;
        private StackLayout slLblEligibleMtd;
        private Label lblEligibleMtd;
        private StackLayout slLblRequestType;
        private Label lblEntType;
        private StackLayout slLblCategory;
        private Label lblCategory;
        private StackLayout slDdlRequestType;
        private PickerLine ddlRequestType;
        private StackLayout slEntitlement;
        /// <summary>
        /// This is a six-column grid of entitlement bubbles. Each AbsoluteLayout field below is one
        /// bubble, and the Label field after it is that bubble's value label.
        /// </summary>
        private Grid grEnt;
        private AbsoluteLayout slLast;
        private Label lblLast;
        private AbsoluteLayout slEntitle;
        private Label lblEntitle;
        private AbsoluteLayout slFf;
        private Label lblFf;
        private AbsoluteLayout slYtd;
        private Label lblYtd;
        private AbsoluteLayout slAD;
        private Label lblAD;
        private AbsoluteLayout slBal;
        private Label lblBal;
        private StackLayout slData;
        private ListView lvListPurchase;
        private StackLayout slAddRow;
        private Button btnAddRow;
        private StackLayout slSubmit;
        private Button btnSubmit;

        /// <summary>
        /// The order of children added to each stack sets the top-to-bottom order on screen.
        /// </summary>
        private void InitializeComponent()
        {
            // Header
            lblViewPurchase = Styled(new Label { Text = "View List Details" }, "labelHeader");
            slHeader = Styled(new StackLayout { IsVisible = false }, "stackHeader");
            slHeader.Children.Add(lblViewPurchase);

            // Body: transaction number and job grade
            lblTransNo = new Label();
            var slTransNo = Styled(new StackLayout(), "stackField");
            slTransNo.Children.Add(Styled(new Label { Text = "Trans No:" }, "entryLabel"));
            slTransNo.Children.Add(HorizontalFill(lblTransNo));

            lblJobGrade = new Label();
            slLblJobGrade = Styled(new StackLayout { Margin = new Thickness(40, 0, 0, 0) }, "stackField");
            slLblJobGrade.Children.Add(Styled(new Label { Text = "Job Grade:" }, "entryLabel"));
            slLblJobGrade.Children.Add(HorizontalFill(lblJobGrade));

            var slTransRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            slTransRow.Children.Add(slTransNo);
            slTransRow.Children.Add(slLblJobGrade);

            // Hidden fields
            lblEntTypeCode = new Label();
            slLblRequestTypeCode = Styled(new StackLayout { IsVisible = false }, "stackField");
            slLblRequestTypeCode.Children.Add(lblEntTypeCode);

            lblEligibleMtd = new Label();
            slLblEligibleMtd = Styled(new StackLayout { IsVisible = false }, "stackField");
            slLblEligibleMtd.Children.Add(lblEligibleMtd);

            // Request type and category
            lblEntType = new Label();
            slLblRequestType = Styled(new StackLayout(), "stackField");
            slLblRequestType.Children.Add(Styled(new Label { Text = "Request Type:" }, "entryLabel"));
            slLblRequestType.Children.Add(HorizontalFill(lblEntType));

            lblCategory = new Label();
            slLblCategory = Styled(new StackLayout { Margin = new Thickness(40, 0, 0, 0) }, "stackField");
            slLblCategory.Children.Add(Styled(new Label { Text = "Category:" }, "entryLabel"));
            slLblCategory.Children.Add(HorizontalFill(lblCategory));

            var slTypeRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            slTypeRow.Children.Add(slLblRequestType);
            slTypeRow.Children.Add(slLblCategory);

            // Request type picker
            ddlRequestType = new PickerLine { Title = "Request Type" };
            ddlRequestType.ItemDisplayBinding = new Binding("Text");
            ddlRequestType.SetBinding(Picker.ItemsSourceProperty, new Binding("."));
            ddlRequestType.SelectedIndexChanged += ddlRequestType_SelectedIndexChanged;

            slDdlRequestType = Styled(new StackLayout(), "stackField");
            slDdlRequestType.Children.Add(Styled(new Label { Text = "Request Type:" }, "entryLabel"));
            slDdlRequestType.Children.Add(HorizontalFill(ddlRequestType));

            // Entitlement bubbles
            grEnt = new Grid();
            grEnt.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int i = 0; i < 6; i++)
            {
                grEnt.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            slLast = CreateBubble(0, "Last", out lblLast);
            slEntitle = CreateBubble(1, "Ent", out lblEntitle);
            slFf = CreateBubble(2, "FF", out lblFf);
            slYtd = CreateBubble(3, "Ytd", out lblYtd);
            slAD = CreateBubble(4, "A/D", out lblAD);
            slBal = CreateBubble(5, "Bal", out lblBal);
            grEnt.Children.Add(slLast);
            grEnt.Children.Add(slEntitle);
            grEnt.Children.Add(slFf);
            grEnt.Children.Add(slYtd);
            grEnt.Children.Add(slAD);
            grEnt.Children.Add(slBal);

            slEntitlement = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            slEntitlement.Children.Add(grEnt);

            var slBody = Styled(new StackLayout
            {
                Padding = new Thickness(20, 0, 20, 45),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            }, "stackBody");
            slBody.Children.Add(slTransRow);
            slBody.Children.Add(slLblRequestTypeCode);
            slBody.Children.Add(slLblEligibleMtd);
            slBody.Children.Add(slTypeRow);
            slBody.Children.Add(slDdlRequestType);
            slBody.Children.Add(slEntitlement);

            // Item list
            lvListPurchase = new ListView
            {
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lvListPurchase.Refreshing += lvListPurchase_Refreshing;
            lvListPurchase.ItemTemplate = new DataTemplate(LoadListPurchaseItem);
            AbsoluteLayout.SetLayoutBounds(lvListPurchase, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(lvListPurchase, AbsoluteLayoutFlags.All);

            var alData = Styled(new AbsoluteLayout(), "alData");
            alData.Children.Add(lvListPurchase);
            var slDataSub = Styled(new StackLayout(), "stackDataSub");
            slDataSub.Children.Add(alData);
            slData = Styled(new StackLayout(), "stackData");
            slData.Children.Add(slDataSub);

            // Bottom buttons
            btnAddRow = new Button { Text = "Add Row" };
            btnAddRow.Clicked += btnAddRow_Clicked;
            slAddRow = Styled(new StackLayout { IsVisible = false }, "stackBottomButton");
            slAddRow.Children.Add(btnAddRow);

            btnSubmit = new Button { Text = "SUBMIT" };
            btnSubmit.Clicked += btnSubmit_Clicked;
            slSubmit = Styled(new StackLayout { IsVisible = false }, "stackBottomButton");
            slSubmit.Children.Add(btnSubmit);

            var slSeperator = new StackLayout { HeightRequest = 3 };
            slSeperator.Children.Add(Styled(new BoxView(), "boxListSeperator"));

            // Main
            var slMain = Styled(new StackLayout(), "stackGrayMain");
            AbsoluteLayout.SetLayoutBounds(slMain, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(slMain, AbsoluteLayoutFlags.All);
            slMain.Children.Add(slHeader);
            slMain.Children.Add(slBody);
            slMain.Children.Add(slData);
            slMain.Children.Add(slAddRow);
            slMain.Children.Add(slSubmit);
            slMain.Children.Add(slSeperator);

            alContent = new AbsoluteLayout();
            alContent.Children.Add(slMain);

            Content = alContent;

            // The page is built in code, so its names get a scope here for FindByName ("alContent").
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            foreach (var (name, element) in new (string, object)[] {
                (nameof(alContent), alContent), (nameof(slHeader), slHeader), (nameof(lblViewPurchase), lblViewPurchase), (nameof(lblTransNo), lblTransNo),
                (nameof(slLblJobGrade), slLblJobGrade), (nameof(lblJobGrade), lblJobGrade), (nameof(slLblRequestTypeCode), slLblRequestTypeCode), (nameof(lblEntTypeCode), lblEntTypeCode),
                (nameof(slLblEligibleMtd), slLblEligibleMtd), (nameof(lblEligibleMtd), lblEligibleMtd), (nameof(slLblRequestType), slLblRequestType), (nameof(lblEntType), lblEntType),
                (nameof(slLblCategory), slLblCategory), (nameof(lblCategory), lblCategory), (nameof(slDdlRequestType), slDdlRequestType), (nameof(ddlRequestType), ddlRequestType),
                (nameof(slEntitlement), slEntitlement), (nameof(grEnt), grEnt), (nameof(slLast), slLast), (nameof(lblLast), lblLast),
                (nameof(slEntitle), slEntitle), (nameof(lblEntitle), lblEntitle), (nameof(slFf), slFf), (nameof(lblFf), lblFf),
                (nameof(slYtd), slYtd), (nameof(lblYtd), lblYtd), (nameof(slAD), slAD), (nameof(lblAD), lblAD),
                (nameof(slBal), slBal), (nameof(lblBal), lblBal), (nameof(slData), slData), (nameof(lvListPurchase), lvListPurchase),
                (nameof(slAddRow), slAddRow), (nameof(btnAddRow), btnAddRow), (nameof(slSubmit), slSubmit), (nameof(btnSubmit), btnSubmit) })
                nameScope.RegisterName(name, element);
        }

        /// <summary>
        /// Applies a style and returns the same element, so creating and styling a view fit in one
        /// expression.
        /// </summary>
        private static T Styled<T>(T element, string styleKey) where T : Element
        {
            // The style is looked up by key at run time and follows later changes to that
            // resource; a key not found leaves the element unstyled.
            element.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            return element;
        }

        private static StackLayout HorizontalFill(View view)
        {
            // FillAndExpand lets the wrapped view take the width left over beside its caption
            // label in the same row.
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            layout.Children.Add(view);
            return layout;
        }

        /// <summary>
        /// Builds one entitlement bubble: a frame behind a value label above its caption. The value
        /// label is handed back so callers can update the figure later.
        /// </summary>
        private static AbsoluteLayout CreateBubble(int column, string caption, out Label valueLabel)
        {
            var frame = Styled(new Frame { Margin = new Thickness(0), Padding = new Thickness(0) }, "frameBubble");
            // At width and height 1 there is no leftover space, so the 0.2 offsets place the frame
            // at the origin and it fills the bubble.
            AbsoluteLayout.SetLayoutBounds(frame, new Rectangle(0.2, 0.2, 1, 1));
            AbsoluteLayout.SetLayoutFlags(frame, AbsoluteLayoutFlags.All);

            // Shows a dash until a figure is written to the label.
            valueLabel = Styled(new Label { Text = "-" }, "labelBubble");
            // With AbsoluteLayoutFlags.All every value is proportional, so x 0.5 at width 0.8
            // centres the value label with a tenth of the bubble free on each side.
            AbsoluteLayout.SetLayoutBounds(valueLabel, new Rectangle(0.5, 0.25, 0.8, 0.8));
            AbsoluteLayout.SetLayoutFlags(valueLabel, AbsoluteLayoutFlags.All);

            var captionLabel = Styled(new Label { Text = caption }, "labelBubbleSub");
            // The caption is half the bubble's size and centred across it. Its top sits at 0.8 of
            // the leftover height, so in a 100-high bubble it spans 40 to 90.
            AbsoluteLayout.SetLayoutBounds(captionLabel, new Rectangle(0.5, 0.8, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(captionLabel, AbsoluteLayoutFlags.All);

            // Children are added as frame, value, caption, so both labels draw over the frame.
            var inner = new AbsoluteLayout();
            inner.Children.Add(frame);
            inner.Children.Add(valueLabel);
            inner.Children.Add(captionLabel);

            // Centring keeps the bubble at its own size inside its star-width column instead of
            // stretching to fill it.
            var outer = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(outer, 1);
            // Column 0 to 5 matches one of the six star columns of grEnt.
            Grid.SetColumn(outer, column);
            outer.Children.Add(inner);
            return outer;
        }
    }
}

/*
 * Builds the overtime-request page's whole view tree in code, then loads its data each time the
 * page appears. The tree has a date filter bar, then a button bar with two count bubbles, a hidden
 * approve/reject bar and a grouped, pull-to-refresh list with a hidden result label.
 * InitializeComponent wires control events to the page's handlers and registers the named controls
 * in a name scope so they can be found by name. OnAppearing first requests a page token, then
 * resets the selection UI. It runs InitControls only on the first appearance, and calls BindData
 * on every appearance.
 */
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using System;
using System.ComponentModel;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.Converter;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.TimeSheet.Converter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet 
{
    public partial class ViewOtReq2 : OtReqContentPage, INotifyPropertyChanged
    {
    /// <summary>
    /// These controls are kept as fields so the page's other members can reach them, and each is
    /// also registered under the same name in the page's name scope; all other containers built
    /// below are locals.
    /// </summary>
    private AbsoluteLayout alContent;
    private DatePickerBorderless dpDate;
    private Label lblStatus;
    private StackLayout slData;
    private Button imgCheckAll;
    private Button btnView2;
    private Label valPendingCount;
    private StackLayout slStatus;
    private Label valCount;
    private StackLayout slApprove;
    private Button btnApprove;
    private Button btnReject;
    private ListView lvOtReq;
    private Label valResult;

    /// <summary>
    /// Build the page layout
    /// </summary>
    private void InitializeComponent ()
    {
      // The converter is held in a local because the same instance is stored under
      // "cnvInvertColWidth" and is also passed directly to the three column-width bindings.
      var cnvInvertColWidth = new Lorrerex.Solution.Mobile.App.Converter.SizeToGridLength ();
      var resources = new ResourceDictionary ();
      resources.Add ( "cnvIcon", new Lorrerex.Solution.Mobile.TimeSheet.Converter.StringToIcon () );
      resources.Add ( "cnvInvert", new Lorrerex.Solution.Mobile.App.Converter.StringToColor () );
      resources.Add ( "cnvInvertString", new Lorrerex.Solution.Mobile.App.Converter.StringToString () );
      resources.Add ( "cnvInvertColWidth", cnvInvertColWidth );
      // The style keys applied later through SetDynamicResource are not in this dictionary, so
      // they must resolve from further up the resource chain; an unresolved key leaves the control
      // with its default look.
      this.Resources = resources;

      alContent = new AbsoluteLayout ();

      /* Main container */
      var slMain = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
      // With AbsoluteLayoutFlags.All every rectangle value is proportional, so (0, 0, 1, 1) makes
      // the main stack fill the whole page.
      AbsoluteLayout.SetLayoutBounds ( slMain, new Rectangle ( 0, 0, 1, 1 ) );
      AbsoluteLayout.SetLayoutFlags ( slMain, AbsoluteLayoutFlags.All );

      /* Filter bar */
      var slFilterMain = new StackLayout ();
      slFilterMain.SetDynamicResource ( VisualElement.StyleProperty, "stackFilterMain" );
      var slFilter = new StackLayout ();
      slFilter.SetDynamicResource ( VisualElement.StyleProperty, "stackFilter" );

      var lblDate = new Label { Text = "Date:" };
      lblDate.SetDynamicResource ( VisualElement.StyleProperty, "labelFilter" );
      slFilter.Children.Add ( lblDate );

      dpDate = new DatePickerBorderless ();
      // The handler is attached when the picker is created, so every later date selection goes
      // through dpDate_DateSelected.
      dpDate.DateSelected += dpDate_DateSelected;
      dpDate.SetDynamicResource ( VisualElement.StyleProperty, "datePickerFilter" );
      slFilter.Children.Add ( dpDate );

      // The status label starts hidden with the text "All"; only code elsewhere in the page can
      // show it or change it.
      lblStatus = new Label { Text = "All", IsVisible = false };
      slFilter.Children.Add ( lblStatus );

      slFilterMain.Children.Add ( slFilter );
      slMain.Children.Add ( slFilterMain );

      /* Data area */
      slData = new StackLayout ();
      slData.SetDynamicResource ( VisualElement.StyleProperty, "stackData" );

      var slButtonBar = new StackLayout ();
      slButtonBar.SetDynamicResource ( VisualElement.StyleProperty, "stackButtonBarMain" );

      var grdButtonBar = new Grid { Padding = new Thickness ( 15, 0, 10, 0 ) };
      // The button bar has one fixed 45-unit row, and every child below lands in row 0 because
      // none sets a row.
      grdButtonBar.RowDefinitions.Add ( new RowDefinition { Height = new GridLength ( 45 ) } );

      var colCheck = new ColumnDefinition ();
      // Three column widths are bound to CheckColWidth, InboxColWidth and FilterColWidth on the
      // page's binding context, each converted by SizeToGridLength, so they change whenever those
      // properties raise change notifications.
      colCheck.SetBinding ( ColumnDefinition.WidthProperty, new Binding ( "CheckColWidth", converter: cnvInvertColWidth ) );
      grdButtonBar.ColumnDefinitions.Add ( colCheck );
      // Columns 1 and 4 are both Star, so they split the leftover width equally; column 4 holds no
      // child and acts as empty space at the right edge.
      grdButtonBar.ColumnDefinitions.Add ( new ColumnDefinition { Width = GridLength.Star } );
      var colInbox = new ColumnDefinition ();
      colInbox.SetBinding ( ColumnDefinition.WidthProperty, new Binding ( "InboxColWidth", converter: cnvInvertColWidth ) );
      grdButtonBar.ColumnDefinitions.Add ( colInbox );
      var colFilter = new ColumnDefinition ();
      colFilter.SetBinding ( ColumnDefinition.WidthProperty, new Binding ( "FilterColWidth", converter: cnvInvertColWidth ) );
      grdButtonBar.ColumnDefinitions.Add ( colFilter );
      grdButtonBar.ColumnDefinitions.Add ( new ColumnDefinition { Width = GridLength.Star } );

      // The check-all button starts with the unchecked image, which OnAppearing sets again each
      // time the page appears.
      imgCheckAll = new Button { Image = "checked_none.png" };
      imgCheckAll.Clicked += imgCheckAll_Clicked;
      imgCheckAll.SetDynamicResource ( VisualElement.StyleProperty, "imageCheck" );
      Grid.SetColumn ( imgCheckAll, 0 );
      grdButtonBar.Children.Add ( imgCheckAll );

      btnView2 = new Button { IsVisible = true };
      Grid.SetColumn ( btnView2, 1 );
      btnView2.Clicked += btnView2_Clicked;
      btnView2.SetDynamicResource ( VisualElement.StyleProperty, "ibtnButtonBar" );
      btnView2.Image = "lv_annu.png";
      grdButtonBar.Children.Add ( btnView2 );

      /* Pending bubble button */
      var slPending = new StackLayout ();
      Grid.SetColumn ( slPending, 2 );
      slPending.SetDynamicResource ( VisualElement.StyleProperty, "stackBubbleButton" );
      var alPending = new AbsoluteLayout ();

      var btnPending = new Button { Image = "inbox.png" };
      btnPending.Clicked += btnPending_Clicked;
      btnPending.SetDynamicResource ( VisualElement.StyleProperty, "ibtnButtonBar" );
      // These proportional bounds work on the parent's size. For example, in a 100-wide parent the
      // width is 70 and x is 0.1 × (100 − 70) = 3, which leaves the icon lower-left of the bubble.
      AbsoluteLayout.SetLayoutBounds ( btnPending, new Rectangle ( 0.1, 0.7, 0.7, 0.7 ) );
      AbsoluteLayout.SetLayoutFlags ( btnPending, AbsoluteLayoutFlags.All );
      alPending.Children.Add ( btnPending );

      var frmPending = new Frame ();
      frmPending.SetDynamicResource ( VisualElement.StyleProperty, "frameBubbleButton" );
      // The frame and the count label share the bounds (0.65, 0.1, 0.5, 0.5), so the label sits
      // exactly over the bubble at the top right of the icon.
      AbsoluteLayout.SetLayoutBounds ( frmPending, new Rectangle ( 0.65, 0.1, 0.5, 0.5 ) );
      AbsoluteLayout.SetLayoutFlags ( frmPending, AbsoluteLayoutFlags.All );
      frmPending.SetDynamicResource ( VisualElement.BackgroundColorProperty, "bubbleNotifyColor" );
      frmPending.SetDynamicResource ( Frame.OutlineColorProperty, "bubbleNotifyColor" );
      alPending.Children.Add ( frmPending );

      valPendingCount = new Label
      {
        Text = "0",
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.FillAndExpand
      };
      // The label is added after the frame, so the pending count is layered above the
      // notify-coloured bubble.
      AbsoluteLayout.SetLayoutBounds ( valPendingCount, new Rectangle ( 0.65, 0.1, 0.5, 0.5 ) );
      AbsoluteLayout.SetLayoutFlags ( valPendingCount, AbsoluteLayoutFlags.All );
      valPendingCount.SetDynamicResource ( VisualElement.StyleProperty, "labelBubbleButton" );
      alPending.Children.Add ( valPendingCount );

      slPending.Children.Add ( alPending );
      grdButtonBar.Children.Add ( slPending );

      /* Status bubble button */
      slStatus = new StackLayout ();
      slStatus.SetDynamicResource ( VisualElement.StyleProperty, "stackBubbleButton" );
      Grid.SetColumn ( slStatus, 3 );
      var alStatus = new AbsoluteLayout ();

      var btnStatus = new Button { Image = "filter2.png" };
      btnStatus.Clicked += btnStatus_Clicked;
      btnStatus.SetDynamicResource ( VisualElement.StyleProperty, "ibtnButtonBar" );
      AbsoluteLayout.SetLayoutBounds ( btnStatus, new Rectangle ( 0.1, 0.7, 0.7, 0.7 ) );
      AbsoluteLayout.SetLayoutFlags ( btnStatus, AbsoluteLayoutFlags.All );
      alStatus.Children.Add ( btnStatus );

      var frmStatus = new Frame ();
      frmStatus.SetDynamicResource ( VisualElement.StyleProperty, "frameBubbleButton" );
      AbsoluteLayout.SetLayoutBounds ( frmStatus, new Rectangle ( 0.65, 0.1, 0.5, 0.5 ) );
      AbsoluteLayout.SetLayoutFlags ( frmStatus, AbsoluteLayoutFlags.All );
      // The status bubble uses bubbleNormalColor, while the pending bubble uses bubbleNotifyColor,
      // so the two counts can be told apart.
      frmStatus.SetDynamicResource ( VisualElement.BackgroundColorProperty, "bubbleNormalColor" );
      frmStatus.SetDynamicResource ( Frame.OutlineColorProperty, "bubbleNormalColor" );
      alStatus.Children.Add ( frmStatus );

      valCount = new Label { Text = "0" };
      valCount.SetDynamicResource ( VisualElement.StyleProperty, "labelBubbleButton" );
      AbsoluteLayout.SetLayoutBounds ( valCount, new Rectangle ( 0.65, 0.1, 0.5, 0.5 ) );
      AbsoluteLayout.SetLayoutFlags ( valCount, AbsoluteLayoutFlags.All );
      valCount.HorizontalOptions = LayoutOptions.FillAndExpand;
      valCount.VerticalOptions = LayoutOptions.FillAndExpand;
      alStatus.Children.Add ( valCount );

      slStatus.Children.Add ( alStatus );
      grdButtonBar.Children.Add ( slStatus );

      slButtonBar.Children.Add ( grdButtonBar );
      slData.Children.Add ( slButtonBar );

      /* Separator line */
      var boxLine = new BoxView { Margin = new Thickness ( 0 ) };
      boxLine.SetDynamicResource ( VisualElement.StyleProperty, "boxLine" );
      slData.Children.Add ( boxLine );

      /* Approve / Reject bar */
      slApprove = new StackLayout
      {
        Orientation = StackOrientation.Horizontal,
        IsVisible = false
      };
      slApprove.SetDynamicResource ( VisualElement.StyleProperty, "stackConfirmAction" );

      btnApprove = new Button ();
      btnApprove.Clicked += btnApprove_Clicked;
      btnApprove.Text = "APPROVE";
      btnApprove.SetDynamicResource ( VisualElement.StyleProperty, "buttonApprove" );
      slApprove.Children.Add ( btnApprove );

      btnReject = new Button ();
      btnReject.Clicked += btnReject_Clicked;
      btnReject.Text = "REJECT";
      btnReject.SetDynamicResource ( VisualElement.StyleProperty, "buttonReject" );
      slApprove.Children.Add ( btnReject );

      slData.Children.Add ( slApprove );

      /* List area */
      var alData = new AbsoluteLayout ();
      alData.SetDynamicResource ( VisualElement.StyleProperty, "alData" );

      lvOtReq = new ListView ();
      AbsoluteLayout.SetLayoutBounds ( lvOtReq, new Rectangle ( 0, 0, 1, 1 ) );
      AbsoluteLayout.SetLayoutFlags ( lvOtReq, AbsoluteLayoutFlags.All );
      // Pulling down the list raises lvOtReq_Refreshing.
      lvOtReq.IsPullToRefreshEnabled = true;
      lvOtReq.Refreshing += lvOtReq_Refreshing;
      lvOtReq.SeparatorVisibility = SeparatorVisibility.None;
      lvOtReq.HasUnevenRows = true;
      // With grouping on, the list expects an items source of groups: each group header binds its
      // Title, and ShortTitle supplies the short index label.
      lvOtReq.IsGroupingEnabled = true;
      lvOtReq.GroupShortNameBinding = new Binding ( "ShortTitle" );
      lvOtReq.HorizontalOptions = LayoutOptions.FillAndExpand;
      lvOtReq.VerticalOptions = LayoutOptions.FillAndExpand;
      lvOtReq.GroupHeaderTemplate = CreateGroupHeaderTemplate ();
      // The factory runs once for each cell the list creates, passing both handlers so every row
      // reports binding-context changes and taps on its check image.
      lvOtReq.ItemTemplate = new DataTemplate ( () => CreateOtReqCell ( lvOtReq_BindingContextChanged, imgCheck_Clicked ) );
      alData.Children.Add ( lvOtReq );

      valResult = new Label
      {
        Text = " records not found.",
        IsVisible = false,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.StartAndExpand,
        Margin = new Thickness ( 10 )
      };
      // The result label starts hidden and is layered over the list inside the same absolute
      // layout.
      AbsoluteLayout.SetLayoutBounds ( valResult, new Rectangle ( 0.2, 0.4, 1, 1 ) );
      AbsoluteLayout.SetLayoutFlags ( valResult, AbsoluteLayoutFlags.All );
      alData.Children.Add ( valResult );

      slData.Children.Add ( alData );
      slMain.Children.Add ( slData );
      alContent.Children.Add ( slMain );

      // A fresh name scope is set on the page and each field is registered under its own name, so
      // a name lookup such as "lvOtReq" returns the same instance the field holds.
      Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope ();
      Xamarin.Forms.Internals.NameScope.SetNameScope ( this, nameScope );
      foreach ( var (name, element) in new (string, Element)[] { ("alContent", alContent), ("dpDate", dpDate), ("lblStatus", lblStatus), ("slData", slData),
        ("imgCheckAll", imgCheckAll), ("btnView2", btnView2), ("valPendingCount", valPendingCount), ("slStatus", slStatus), ("valCount", valCount),
        ("slApprove", slApprove), ("btnApprove", btnApprove), ("btnReject", btnReject), ("lvOtReq", lvOtReq), ("valResult", valResult) } )
        nameScope.RegisterName ( name, element );

      // Content is assigned only after the whole tree is built and registered.
      this.Content = alContent;
    }

        /// <summary>
        /// Each group header is a ViewCell holding a styled stack with one label bound to the
        /// group's Title.
        /// </summary>
        private DataTemplate CreateGroupHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                Label label = new Label();
                label.SetDynamicResource(VisualElement.StyleProperty, "labelListGroup");
                label.SetBinding(Label.TextProperty, "Title");

                StackLayout stackLayout = new StackLayout();
                stackLayout.SetDynamicResource(VisualElement.StyleProperty, "stackListGroup");
                stackLayout.Children.Add(label);

                ViewCell viewCell = new ViewCell();
                viewCell.View = stackLayout;
                return viewCell;
            });
        }

        /// <summary>
        /// Runs on every appearance, first or returning. A new page token is awaited before any UI
        /// reset, and data binding always comes last.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The field is cleared before the await, so a failed response or a missing "CallBack"
            // token leaves it empty instead of stale.
            _showBtnAdd = "";
            var pageResponse = await GetTimeSheetPageToken();
            imgCheckAll.ImageSource = "checked_none.png";
            slApprove.IsVisible = false;
            // On failure the message is shown in an alert, but execution continues and the data is
            // still bound below.
            if (!pageResponse.Result.Ok)
            {
                await DisplayAlert("Alert", pageResponse.Result.Message, "OK");
            }
            else
            {
                // Only a non-null "CallBack" token entry is trimmed and stored in _showBtnAdd.
                if (pageResponse.Token["CallBack"] != null) _showBtnAdd = (pageResponse.Token["CallBack"].ToTrim());
            }
            // InitControls runs only once, before the first BindData, and OnFirstLoad is cleared
            // only after that bind finishes.
            if (OnFirstLoad)
            {
                InitControls();
                await BindData();
                OnFirstLoad = false;
            }
            else
            {
                // When the page is coming back from details, the OnDetails flag is cleared and the
                // data is bound again.
                if (OnDetails) OnDetails = false;
                await BindData();
            }
        }
    }
}

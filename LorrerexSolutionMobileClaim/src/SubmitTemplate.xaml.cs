/*
 * Builds the input or display controls for one claim detail field inside slTemplate, once, when
 * the view is constructed. The ClaimDetailItem passed in becomes the BindingContext, so controls
 * bound to "Value", "Text" or "SelectedItem" read from that item and, for editable controls, write
 * back into it. View mode shows a label, the value and an attachment icon; edit mode picks a
 * control by FieldType. A few specific FieldName values forward control events to the host through
 * the public events. Attachment fields push Download or Upload pages onto the current Navigation
 * stack.
 */
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using Lorrerex.Solution.Mobile.App.Behaviors;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Claim.Api.Items;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Misc;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using System.Globalization;
using iOS = Xamarin.Forms.PlatformConfiguration.iOS;
using UpdateMode = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode;

namespace Lorrerex.Solution.Mobile.Claim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubmitTemplate : ContentView
    {
        /// <summary>
        /// Used only to look up shared styles ("entryValue", "iconImage", "boxLine") from the app
        /// resources.
        /// </summary>
        private App.App _baseApp;
        /// <summary>
        /// Supplies EmpNo and ClaimCode to the upload page of attachment fields.
        /// </summary>
        private ClaimItem _claim;
        private bool _onView;
        /// <summary>
        /// Only the Date case reads this; it decides whether an existing Value is parsed into the
        /// date picker.
        /// </summary>
        private bool _onEdit;

        /// <summary>
        /// Raised when the picker of a field named SUBCODE changes its selection.
        /// </summary>
        public event EventHandler SubClaimSelectedIndexChanged;
        public event EventHandler ReceiptAmountUnfocused;
        /// <summary>
        /// Raised both by the CURRENCY_CODE picker changing and by the MEDICAL_DATE picker losing
        /// focus.
        /// </summary>
        public event EventHandler ExchangeRateChanged;
        public SubmitTemplate(App.App baseapp, ClaimItem claim, ClaimDetailItem template, bool onView = false, bool onEdit = false)
        {
            InitializeComponent();
            _baseApp = baseapp;
            _claim = claim;
            _onView = onView;
            _onEdit = onEdit;
            // Must be set before InitControls, because View and Edit both cast BindingContext to
            // ClaimDetailItem to build their controls.
            BindingContext = template;

            InitControls();
        }

        void imgAttachment_Tapped(object sender, EventArgs args)
        {
            // The gesture's CommandParameter is the field's own ClaimDetailItem, so the tapped
            // field is recovered without any other lookup.
            var template = (ClaimDetailItem)((TappedEventArgs)args).Parameter;
            if(template.FieldType == "SelectAttachFileForm")
            {
                // Only attachment fields with a stored value open anything; a tap on an empty or
                // non-attachment field does nothing.
                if (!string.IsNullOrEmpty(template.Value))
                {
                    var download = new Download(template.Value, true) { Title = template.Label };
                    Navigation.PushAsync(download);
                }
            }
        }

        void InitControls()
        {
            if (_onView)
                View();
            else
                Edit();
        }

        void View()
        {
            var template = (ClaimDetailItem)BindingContext;

            // Mandatory fields get " *" appended to their caption, in both view and edit mode.
            var lblLabel = new Label() { Text = template.Mandatory ? template.Label + " *" : template.Label };
            slTemplate.Children.Add(lblLabel);

            var lblValue = new Label() { TextColor = Color.Gray, Text = template.Text, IsVisible = template.ShowText, Style = (Style)_baseApp.Resources["entryValue"] };
            // The binding to "Text" replaces the Text set in the initializer, so the label follows
            // later changes to template.Text.
            lblValue.SetBinding(Label.TextProperty, "Text");

            // Visibility comes from ShowAttachment once, at build time; it is not bound.
            var imgAttachment = new Image() { Source = "attach.png", IsVisible = template.ShowAttachment, Style = (Style)_baseApp.Resources["iconImage"], HorizontalOptions = LayoutOptions.StartAndExpand };
            var tapAttachment = new TapGestureRecognizer() { CommandParameter = template, };
            tapAttachment.Tapped += imgAttachment_Tapped;
            imgAttachment.GestureRecognizers.Add(tapAttachment);

            var boxLine = new BoxView() { Style = (Style)_baseApp.Resources["boxLine"] };

            slTemplate.Children.Add(lblValue);
            slTemplate.Children.Add(imgAttachment);
            slTemplate.Children.Add(boxLine);
        }

        void Edit()
        {
            var template = (ClaimDetailItem)BindingContext;

            Label lblLabel = new Label() { Text = template.Mandatory ? template.Label + " *" : template.Label };
            slTemplate.Children.Add(lblLabel);

            switch (template.FieldType)
            {
                case "DropDown":
                    // Options whose Text is null or empty are dropped, and the filtered list
                    // replaces template.Codes, so the selection lookup below only sees the
                    // remaining options.
                    template.Codes = new ObservableCollection<OptionItem>
                        (template.Codes.Where(m => m.Text != null && m.Text != ""));
                    PickerLine picker = new PickerLine()
                    {
                        Title = "None",
                        ItemsSource = template.Codes,
                        IsEnabled = template.Editable,
                        ItemDisplayBinding = new Binding("Text"),
                    };
                    // On iOS the selection is committed when the picker is dismissed, not while
                    // the wheel scrolls, so SelectedIndexChanged fires once per choice.
                    Xamarin.Forms.PlatformConfiguration.iOSSpecific.Picker.SetUpdateMode(picker.On<iOS>(), UpdateMode.WhenFinished);
                    picker.SetBinding(Picker.SelectedItemProperty, "SelectedItem");

                    // The stored Value is matched against option Values; with no match
                    // SelectedItem is null and the picker shows its "None" title.
                    template.SelectedItem = template.Codes.FirstOrDefault(o => o.Value == template.Value);
                    // The initial selection is set before the handlers below are attached, so
                    // building the control does not raise SubClaimSelectedIndexChanged or
                    // ExchangeRateChanged.
                    picker.SelectedItem = template.SelectedItem;

                    if (template.FieldName == "SUBCODE")
                        picker.SelectedIndexChanged += (s, e) => { SubClaimSelectedIndexChanged?.Invoke(s, e); };
                    if (template.FieldName == "CURRENCY_CODE")
                        picker.SelectedIndexChanged += (s, e) => { ExchangeRateChanged?.Invoke(s, e); };

                    slTemplate.Children.Add(picker);
                    break;
                case "Date":
                    DatePickerNullable datePicker = new DatePickerNullable
                    {
                        IsEnabled = template.Editable,
                    };
                    datePicker.SetBinding(DatePickerNullable.NullableDateProperty, "Value", BindingMode.TwoWay);
                    // In edit mode a non-empty Value must already be in dd/MM/yyyy form; ParseExact
                    // throws FormatException on any other text. An empty or null value is left unset.
                    if (_onEdit)
                    {
                        if (!string.IsNullOrEmpty(template.Value))
                        {
                            datePicker.Format = "dd/MM/yyyy";
                            datePicker.NullableDate = DateTime.ParseExact
                               (
                                   template.Value,
                                   "dd/MM/yyyy",
                                   CultureInfo.InvariantCulture
                               ).ToString("dd/MM/yyyy");
                            datePicker.Date = DateTime.ParseExact
                                (
                                    template.Value,
                                    "dd/MM/yyyy",
                                    CultureInfo.InvariantCulture
                                );
                        }
                    }

                    // The future-date limit applies only to MEDICAL_DATE; DateTime.Now includes
                    // the current time of day.
                    if (template.DisableFutureDate && template.FieldName == "MEDICAL_DATE")
                        datePicker.MaximumDate = DateTime.Now;

                    if (template.FieldName == "MEDICAL_DATE")
                        datePicker.Unfocused += (s, e) => { ExchangeRateChanged?.Invoke(s,e); };

                    slTemplate.Children.Add(datePicker);
                    break;
                case "Time":
                    // No binding is set on this control; template.Value changes only in the
                    // Unfocused handler below.
                    var timePicker = new TimePickerLine
                    {
                        Format = "HH:mm",
                        IsEnabled = template.Editable,
                        Time = template.Value.ToTime(),
                    };
                    timePicker.Unfocused += (s, e) =>
                    {
                        // The chosen time is added to today's midnight, e.g. 14:30 gives today at
                        // 14:30, and ToTrim turns that DateTime into the stored text.
                        template.Value = (DateTime.Today + ((TimePickerLine)s).Time).ToTrim();

                    };

                    slTemplate.Children.Add(timePicker);
                    break;
                case "ReadOnly":
                    var lblValue = new Label() { TextColor = Color.Gray, Text = template.Value, Style = (Style)_baseApp.Resources["entryValue"] };
                    // One-way display of Value; the field cannot be edited here even when Editable
                    // is true.
                    lblValue.SetBinding(Label.TextProperty, "Value");
                    var boxLine = new BoxView() { Style = (Style)_baseApp.Resources["boxLine"] };

                    slTemplate.Children.Add(lblValue);
                    slTemplate.Children.Add(boxLine);
                    break;
                case "Dollar":
                    var entryD = new EntryLine
                    {
                        PlaceholderColor = Color.Gray,
                        Keyboard = Keyboard.Numeric,
                        IsEnabled = template.Editable,
                        Text = template.Value
                    };
                    entryD.SetBinding(Entry.TextProperty, "Value");

                    // Both money patterns below are limited to 10 characters by this validator.
                    EntryLineValidator entryDValidator = new EntryLineValidator { MaxLength = 10 };
                    if(template.FieldName == "EXCHANGE_RATE")
                    {
                        // Exchange rates accept an optional sign, digits and one dot, with the
                        // allowed number of decimals taken from the template.
                        entryDValidator.Expression = @"^[-+]?[0-9]*\.?[0-9]*$";
                        entryDValidator.DecimalPoints = template.DecimalPoints;
                    }
                    else
                    {
                        // Other amounts take no sign and at most two decimals: grouped "1,234.56",
                        // ungrouped "1234.5", a lone "0" or "0.25", a bare ".5", or empty. A
                        // leading zero before other digits, such as "01", or three decimals, such
                        // as "1.234", does not match.
                        entryDValidator.Expression = @"^([1-9]{1}[\d]{0,2}(\,[\d]{3})*(\.[\d]{0,2})?|[1-9]{1}[\d]{0,}(\.[\d]{0,2})?|0(\.[\d]{0,2})?|(\.[\d]{1,2})?)$";
                    }
                    
                    entryD.Behaviors.Add(entryDValidator);

                    // Only RECEIPT_AMOUNT forwards its focus loss to the host.
                    if (template.FieldName == "RECEIPT_AMOUNT")
                        entryD.Unfocused += (s, e) => { ReceiptAmountUnfocused?.Invoke(s, e); };

                    slTemplate.Children.Add(entryD);
                    break;
                case "Numeric":
                    var entryN = new EntryLine
                    {
                        PlaceholderColor = Color.Gray,
                        Keyboard = Keyboard.Numeric,
                        IsEnabled = template.Editable,
                        Text = template.Value
                    };
                    entryN.SetBinding(Entry.TextProperty, "Value");

                    // Same pattern as the exchange rate, with decimals limited by
                    // template.DecimalPoints.
                    EntryLineValidator entryNValidator = new EntryLineValidator
                    {
                        DecimalPoints = template.DecimalPoints,
                        Expression = @"^[-+]?[0-9]*\.?[0-9]*$",
                        MaxLength = 10,
                    };
                    entryN.Behaviors.Add(entryNValidator);

                    slTemplate.Children.Add(entryN);
                    break;
                case "SelectAttachFileForm":
                    // Starts visible only when a file value already exists; upload and remove
                    // toggle it afterwards.
                    var img = new Image() { Source = "attach.png", IsVisible = !string.IsNullOrEmpty(template.Value), Style = (Style)_baseApp.Resources["iconImage"], HorizontalOptions = LayoutOptions.StartAndExpand };
                    var tap = new TapGestureRecognizer() { CommandParameter = template };
                    // This binding also yields the template itself, so imgAttachment_Tapped gets
                    // the same parameter as in view mode.
                    tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding() { Source = template });
                    tap.Tapped += imgAttachment_Tapped;
                    img.GestureRecognizers.Add(tap);

                    // Hidden, disabled carrier for the file value: setting ctrl.Text writes
                    // through the two-way Entry.Text binding into template.Value.
                    var ctrl = new EntryLine { IsEnabled = false, IsVisible = false, Text = template.Value };
                    ctrl.SetBinding(Entry.TextProperty, "Value");

                    var btnUpload = new Button() { Text = "UPLOAD", IsEnabled = template.Editable, HorizontalOptions = LayoutOptions.FillAndExpand };
                    btnUpload.Clicked += (sender, ea) =>
                    {
                        // A new Upload page is created on each click; its success handler receives
                        // the stored file value as the sender.
                        var upload = new Upload("CLM", _claim.EmpNo, _claim.ClaimCode) { Title = "Upload" };
                        upload.UploadSucceeded += (s, e) =>
                        {
                            img.IsVisible = true;
                            // Setting the carrier's Text is what records the uploaded file in
                            // template.Value.
                            ctrl.Text = (string)s;
                        };
                        Navigation.PushAsync(upload);
                    };
                    var btnRemove = new Button() { Text = "REMOVE", IsEnabled = template.Editable, HorizontalOptions = LayoutOptions.FillAndExpand };
                    // Removal only clears template.Value through the carrier and hides the icon;
                    // the page makes no other call.
                    btnRemove.Clicked += (sender, ea) =>
                    {
                        img.IsVisible = false;
                        ctrl.Text = "";
                    };

                    var panel = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal };
                    panel.Children.Add(btnUpload);
                    panel.Children.Add(btnRemove);

                    slTemplate.Children.Add(img);
                    slTemplate.Children.Add(ctrl);
                    slTemplate.Children.Add(panel);
                    break;
                default:
                    // Free-text field; the placeholder shows the limit that the validator below
                    // enforces through template.Length.
                    var entry = new EntryLine
                    {
                        PlaceholderColor = Color.Gray,
                        IsEnabled = template.Editable,
                        Text = template.Value,
                        Placeholder = "Max. Length: " + template.Length.ToString(),
                    };
                    entry.SetBinding(Entry.TextProperty, "Value");

                    var entryValidator = new EntryLineValidator { MaxLength = template.Length };
                    entry.Behaviors.Add(entryValidator);

                    slTemplate.Children.Add(entry);
                    break;
            }
        }
    }
}

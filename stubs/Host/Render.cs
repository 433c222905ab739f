// Part of the phone stand-in: the screen as text (visible pages, named controls, list rows, open dialogs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Segments = SegmentedControl.FormsPlugin.Abstractions.SegmentedControl;

namespace Stubs
{
    public sealed partial class PhoneHost
    {
        /// <summary>
        /// A phone's ListView creates cells only for the rows scrolled into view. Here the first 50
        /// rows are built and printed whatever the screen height, and any further rows are only
        /// counted.
        /// </summary>
        private const int MaxRows = 50;

        /// <summary>
        /// page: the visible pages outermost first; tabs and toolbar; then each shown named (or keyed) control of the visible
        /// content pages, one a line ("name: value"), list rows below their list; then what happened on the device
        /// (shares, opened links, notifications, crashes) and the open dialogs.
        /// </summary>
        private string Render()
        {
            var sb = new StringBuilder();
            if (App == null) return "(no app)\n";
            // On a phone, an app in the background has none of its pages on screen. Here its pages
            // are still printed, with this line first to mark the state.
            if (_sleeping) sb.AppendLine("(the app is in the background)");
            var path = PrimaryPath();
            sb.Append("page: ");
            if (_modals.Count > 0) sb.Append("[modal] ");
            sb.AppendLine(string.Join(" > ", path.Select(PageLabel)));

            var tabs = path.OfType<MultiPage<Page>>().LastOrDefault();
            if (tabs != null)
                sb.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(c => (c == tabs.CurrentPage ? "*" : "") + PageTitle(c))));
            var toolbar = path.SelectMany(p => p.ToolbarItems).ToList();
            if (toolbar.Count > 0)
                sb.AppendLine("toolbar: " + string.Join(" ", toolbar.Select(t => "[" + t.Text + "]")));

            foreach (var page in path.Where(p => !(p is NavigationPage || p is FlyoutPage || p is IPageContainer<Page>)))
                RenderControls(page, sb);

            if (DeviceState.LastShare != null) sb.AppendLine("share: " + Fmt.Flat(DeviceState.LastShare));
            if (DeviceState.LastUri != null) sb.AppendLine("opened: " + DeviceState.LastUri);
            DeviceState.LastShare = DeviceState.LastUri = null;
            lock (_news)
            {
                foreach (var line in _news) sb.AppendLine(line);
                _news.Clear();
            }
            var shown = ShownPages();
            for (int i = 0; i < _dialogs.Count; i++)
                sb.AppendLine((i == _dialogs.Count - 1 ? "dialog: " : "dialog (behind): ") + _dialogs[i] +
                    (shown.Contains(_dialogs[i].Page) ? "" : " (sent by a page no longer shown: a phone would drop it)"));
            return sb.ToString();
        }

        private static string PageTitle(Page page) => string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title;

        private static string PageLabel(Page page)
        {
            string label = page.GetType().Name;
            if (!string.IsNullOrEmpty(page.Title)) label += " \"" + page.Title + "\"";
            if (page is FlyoutPage flyout && flyout.IsPresented) label += " [menu open]";
            if (page.IsBusy) label += " (busy)";
            return label;
        }

        private static void RenderControls(Page page, StringBuilder sb)
        {
            foreach (var (element, name, shown) in Walk(page))
            {
                if (!shown) continue;
                string key = name == null ? Keys(element).FirstOrDefault(k => k != null) : null;
                string value = Describe(element, name ?? (key != null && key.Contains(' ') ? "\"" + key + "\"" : key));
                if (value != null) sb.Append("  ").AppendLine(value);
                if (element is ListView list && name != null) RenderRows(list, sb);
            }
        }

        /// <summary>One control's line, or null for what is not shown (layouts, controls with neither name nor key).</summary>
        private static string Describe(Element element, string name)
        {
            // A phone's map would also draw tiles and a visible region. Here only its pins are
            // listed, each as latitude,longitude with at most six decimals, followed by the
            // address when one is set.
            if (element is Xamarin.Forms.Maps.Map map)
                return (name ?? "map") + ": map " + string.Join(" ", map.Pins.Select(p =>
                    "pin " + Fmt.Number(p.Position.Latitude) + "," + Fmt.Number(p.Position.Longitude) +
                    (string.IsNullOrEmpty(p.Address) ? "" : " \"" + Fmt.Flat(p.Address) + "\"")));
            if (element is ActivityIndicator spinner)
                return spinner.IsRunning ? (name ?? "") + (name == null ? "(loading)" : ": loading") : null;
            if (name == null) return null;

            string off = element is VisualElement ve && !ve.IsEnabled ? " disabled" : "";
            switch (element)
            {
                case Label label:
                    return $"{name}: \"{Fmt.Flat(LabelText(label))}\"";
                case InputView input:
                {
                    string text = input.Text ?? "";
                    string hint = text.Length == 0 && input.Placeholder != null ? $" ({input.Placeholder})" : "";
                    return $"{name}: [{Fmt.Flat(text)}]{hint}{(input.IsReadOnly ? " read-only" : "")}{off}";
                }
                case Button button:
                    return $"{name}: ({(string.IsNullOrEmpty(button.Text) ? Fmt.Image(button.ImageSource) : button.Text)}){off}";
                case ImageButton imageButton:
                    return $"{name}: ({Fmt.Image(imageButton.Source)}){off}";
                case Picker picker:
                {
                    var items = picker.Items.ToList();
                    string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? items[picker.SelectedIndex] : "";
                    string all = items.Count <= 12 ? string.Join(" | ", items) : items.Count + " items";
                    return $"{name}: <{selected}> of {all}{off}";
                }
                case DatePicker date:
                    return $"{name}: date {date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}{off}";
                case TimePicker time:
                    return $"{name}: time {time.Time:hh\\:mm}{off}";
                case Switch sw:
                    return $"{name}: switch {(sw.IsToggled ? "on" : "off")}{off}";
                case CheckBox box:
                    return $"{name}: [{(box.IsChecked ? "x" : " ")}]{off}";
                case Image image:
                    return $"{name}: image {Fmt.Image(image.Source)}";
                case ListView list:
                    return $"{name}: list{(list.IsRefreshing ? " (refreshing)" : "")}{off}";
                case Segments segments:
                    return $"{name}: " + string.Join(" | ", segments.Children.Select((o, i) => (i == segments.SelectedSegment ? "*" : "") + o.Text)) + off;
                // No page is loaded or drawn. A URL source prints its address, and an HTML source
                // prints only its length, such as "html (120 chars)".
                case WebView web:
                    return $"{name}: web " + (web.Source is UrlWebViewSource url ? url.Url
                        : web.Source is HtmlWebViewSource html ? $"html ({html.Html?.Length ?? 0} chars)" : "(empty)");
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    return $"{name}: (tappable){off}";
                default:
                    return null;
            }
        }

        private static void RenderRows(ListView list, StringBuilder sb)
        {
            try
            {
                var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                int row = 0;
                void Row(Cell cell)
                {
                    bool selected = list.SelectedItem != null && Equals(cell.BindingContext, list.SelectedItem);
                    string actions = cell.HasContextActions ? " {" + string.Join(", ", cell.ContextActions.Select(m => m.Text)) + "}" : "";
                    sb.AppendLine($"    [{row}]{(selected ? "*" : "")} {CellText(cell)}{(cell.IsEnabled ? "" : " (disabled)")}{actions}");
                    row++;
                }
                // Only the printed rows are realised; the rest are counted.
                if (!list.IsGroupingEnabled)
                {
                    for (int i = 0; i < items.Count; i++)
                        if (row < MaxRows) Row(items[i]); else row++;
                }
                else
                {
                    for (int g = 0; g < items.Count; g++)
                    {
                        var group = items.GetGroup(g);
                        if (row >= MaxRows)
                        {
                            row += group.Count;
                            continue;
                        }
                        sb.AppendLine("    # " + (group.HeaderContent != null ? CellText(group.HeaderContent) : group.Name));
                        for (int i = 0; i < group.Count; i++)
                            if (row < MaxRows) Row(group[i]); else row++;
                    }
                }
                if (row == 0) sb.AppendLine("    (no rows)");
                if (row > MaxRows) sb.AppendLine($"    ... {row - MaxRows} more rows");
            }
            catch (Exception e)
            {
                sb.AppendLine("    (the rows failed: " + Describe(e) + ")");
            }
        }

        /// <summary>The texts a row shows: a TextCell's text and detail, or the shown labels and controls of a ViewCell.</summary>
        private static string CellText(Cell cell)
        {
            var parts = new List<string>();
            switch (cell)
            {
                case TextCell text:
                    parts.Add(text.Text);
                    parts.Add(text.Detail);
                    break;
                case SwitchCell sw:
                    parts.Add(sw.Text);
                    parts.Add(sw.On ? "on" : "off");
                    break;
                case EntryCell entry:
                    parts.Add(entry.Label);
                    parts.Add("[" + entry.Text + "]");
                    break;
                case ViewCell view when view.View != null:
                    foreach (var (element, _, shown) in Walk(view.View))
                    {
                        if (!shown) continue;
                        switch (element)
                        {
                            case Label label: parts.Add(LabelText(label)); break;
                            case Button button when !string.IsNullOrEmpty(button.Text): parts.Add("(" + button.Text + ")"); break;
                            case InputView input: parts.Add("[" + input.Text + "]"); break;
                            case CheckBox box: parts.Add(box.IsChecked ? "[x]" : "[ ]"); break;
                            case Switch sw: parts.Add(sw.IsToggled ? "on" : "off"); break;
                            case Picker picker: parts.Add("<" + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "") + ">"); break;
                        }
                    }
                    break;
            }
            return string.Join(" | ", parts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(Fmt.Flat));
        }

        private static string LabelText(Label label) => label.Text ?? label.FormattedText?.ToString() ?? "";
    }

    internal static class Fmt
    {
        /// <summary>One line: line breaks shown as \n, long texts cut.</summary>
        public static string Flat(string text)
        {
            if (text == null) return "";
            text = text.Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
            return text.Length > 200 ? text.Substring(0, 200) + "..." : text;
        }

        public static string Number(double value) => value.ToString("0.######", CultureInfo.InvariantCulture);

        public static string Image(ImageSource source)
        {
            switch (source)
            {
                case null: return "none";
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case StreamImageSource _: return "(stream)";
                default: return source.GetType().Name;
            }
        }
    }
}

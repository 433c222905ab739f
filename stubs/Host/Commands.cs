// Part of the phone stand-in: the user's and the device's inputs, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Segments = SegmentedControl.FormsPlugin.Abstractions.SegmentedControl;

namespace Stubs
{
    public sealed partial class PhoneHost
    {
        /// <summary>The commands, for help texts.</summary>
        public const string CommandHelp =
@"NAME: a control's x:Name; for one without: its ClassId, a button's or tappable image's text or image file, or the
      text of the Label just before it (""in quotes"" where it has spaces); printed under the first of these
show                      print the screen
type NAME TEXT            type into an Entry/Editor/SearchBar key by key (TEXT may be empty)
enter NAME                press the keyboard's done/search key on it
tap NAME|TEXT             tap a Button, ImageButton, toolbar item or tappable view by NAME or text (NAME@ROW: in row ROW)
pick NAME INDEX|TEXT      choose in a Picker or segmented control
date NAME yyyy-MM-dd      set a DatePicker
time NAME HH:mm           set a TimePicker
check NAME true|false     set a Switch or CheckBox
row NAME INDEX            tap a ListView row (rows counted across groups, headers not counted)
swipe NAME INDEX ACTION   run a row's context action
refresh NAME              pull a ListView down to refresh
tab INDEX|TITLE           choose a tab
menu open|close           open or close the side menu
back                      the phone's back button
up                        the back arrow in the navigation bar
answer TEXT|ok|cancel     answer the open dialog
sleep | resume            send the app to the background and back
photo [PATH]              the picture camera/gallery give (none: the user cancels)
file [PATH]               the file the file picker gives
gps [LAT LON]             the GPS position (none: no location)
ssid [NAME]               the Wi-Fi network (none: no Wi-Fi)
scan [TEXT]               the text the QR scanner reads
finger ok|fail            the next fingerprint check
online | offline          the network state
link QUERY                open the app through a link (App.QueryString)
notify                    open the app through a push notification
wait MS                   let MS milliseconds pass
quit                      leave the app (it goes to the background, its properties are saved)";

        private static readonly FieldInfo s_nameScopeValues =
            typeof(NameScope).GetField("_values", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Runs a command on the UI thread; returns a note for the printout (or null).</summary>
        private string Execute(string line)
        {
            string verb = Word(line, out string rest);
            switch (verb.ToLowerInvariant())
            {
                case "show":
                    return null;
                case "help":
                    return CommandHelp;
                case "type":
                {
                    string name = Word(rest, out string text);
                    var input = Need<InputView>(name, "an Entry, Editor or SearchBar");
                    EnsureUsable(input, name);
                    if (input.IsReadOnly) throw new CommandException(name + " is read-only");
                    if (input.MaxLength >= 0 && text.Length > input.MaxLength) text = text.Substring(0, input.MaxLength);
                    Focus(input, () =>
                    {
                        // As the keyboard does: the field cleared, then one key at a time, each seen by the page.
                        input.Text = "";
                        foreach (char key in text) input.Text += key;
                    });
                    return null;
                }
                case "enter":
                {
                    var element = Need<Element>(rest, "an Entry or SearchBar");
                    if (element is Entry entry) entry.SendCompleted();
                    else if (element is SearchBar bar) bar.OnSearchButtonPressed();
                    else throw new CommandException(rest + " is not an Entry or SearchBar");
                    return null;
                }
                case "tap":
                    Tap(rest);
                    return null;
                case "pick":
                {
                    string name = Word(rest, out string choice);
                    var element = Need<Element>(name, "a Picker");
                    if (element is Picker picker)
                    {
                        EnsureUsable(picker, name);
                        int index = Choose(picker.Items.ToList(), choice, name);
                        Focus(picker, () => picker.SelectedIndex = index, afterIdle: true);
                    }
                    else if (element is Segments segments)
                    {
                        EnsureUsable(segments, name);
                        segments.SelectedSegment = Choose(segments.Children.Select(o => o.Text).ToList(), choice, name);
                    }
                    else throw new CommandException(name + " is not a Picker");
                    return null;
                }
                case "date":
                {
                    string name = Word(rest, out string value);
                    var picker = Need<DatePicker>(name, "a DatePicker");
                    EnsureUsable(picker, name);
                    if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                        throw new CommandException("date wants yyyy-MM-dd");
                    if (date < picker.MinimumDate.Date || date > picker.MaximumDate.Date)
                        throw new CommandException($"{name} takes dates from {picker.MinimumDate:yyyy-MM-dd} to {picker.MaximumDate:yyyy-MM-dd}");
                    Focus(picker, () => picker.Date = date, afterIdle: true);
                    return null;
                }
                case "time":
                {
                    string name = Word(rest, out string value);
                    var picker = Need<TimePicker>(name, "a TimePicker");
                    EnsureUsable(picker, name);
                    if (!TimeSpan.TryParseExact(value, @"hh\:mm", CultureInfo.InvariantCulture, out var time))
                        throw new CommandException("time wants HH:mm");
                    Focus(picker, () => picker.Time = time, afterIdle: true);
                    return null;
                }
                case "check":
                {
                    string name = Word(rest, out string value);
                    bool on = Flag(value);
                    var element = Need<Element>(name, "a Switch or CheckBox");
                    EnsureUsable(element as VisualElement, name);
                    if (element is Switch sw) sw.IsToggled = on;
                    else if (element is CheckBox box) box.IsChecked = on;
                    else throw new CommandException(name + " is not a Switch or CheckBox");
                    return null;
                }
                case "row":
                {
                    string name = Word(rest, out string value);
                    var list = Need<ListView>(name, "a ListView");
                    EnsureUsable(list, name);
                    var (group, inGroup, cell) = RowAt(list, Number(value));
                    if (!cell.IsEnabled) throw new CommandException($"row {value} of {name} is disabled");
                    list.NotifyRowTapped(group, inGroup, cell);
                    return null;
                }
                case "swipe":
                {
                    string name = Word(rest, out string more);
                    string index = Word(more, out string action);
                    var list = Need<ListView>(name, "a ListView");
                    EnsureUsable(list, name);
                    var (_, _, cell) = RowAt(list, Number(index));
                    var item = cell.ContextActions.FirstOrDefault(m => string.Equals(m.Text, action, StringComparison.OrdinalIgnoreCase))
                        ?? throw new CommandException($"row {index} has no action \"{action}\" (it has: {string.Join(", ", cell.ContextActions.Select(m => m.Text))})");
                    if (!item.IsEnabled) throw new CommandException($"action \"{action}\" is disabled");
                    ((IMenuItemController)item).Activate();
                    return null;
                }
                case "refresh":
                {
                    var list = Need<ListView>(rest, "a ListView");
                    EnsureUsable(list, rest);
                    if (!list.IsPullToRefreshEnabled) throw new CommandException(rest + " does not refresh by pulling");
                    list.BeginRefresh();
                    return null;
                }
                case "tab":
                {
                    var tabs = PrimaryPath().OfType<MultiPage<Page>>().LastOrDefault() ?? throw new CommandException("no tabs on screen");
                    var titles = tabs.Children.Select(p => p.Title ?? "").ToList();
                    tabs.CurrentPage = tabs.Children[Choose(titles, rest, "the tabs")];
                    return null;
                }
                case "menu":
                {
                    var flyout = PrimaryPath().OfType<FlyoutPage>().LastOrDefault() ?? throw new CommandException("no side menu on screen");
                    flyout.IsPresented = Flag(rest);
                    return null;
                }
                case "back":
                    return Back();
                case "up":
                {
                    var nav = PrimaryPath().OfType<NavigationPage>().LastOrDefault(n => n.StackDepth > 1) ?? throw new CommandException("no back arrow on screen");
                    nav.PopAsync();
                    return null;
                }
                case "answer":
                    return Answer(rest);
                case "sleep":
                    if (_sleeping) throw new CommandException("the app is already in the background");
                    GoToBackground();
                    return null;
                case "resume":
                    if (!_sleeping) throw new CommandException("the app is not in the background");
                    ComeBack();
                    return null;
                case "photo":
                    DeviceState.PhotoPath = ExistingFile(rest);
                    return null;
                case "file":
                    DeviceState.FilePath = ExistingFile(rest);
                    return null;
                case "gps":
                {
                    if (rest.Length == 0 || rest.Equals("off", StringComparison.OrdinalIgnoreCase))
                    {
                        DeviceState.Latitude = DeviceState.Longitude = null;
                        return null;
                    }
                    string lat = Word(rest, out string lon);
                    if (!double.TryParse(lat, NumberStyles.Float, CultureInfo.InvariantCulture, out var la) ||
                        !double.TryParse(lon, NumberStyles.Float, CultureInfo.InvariantCulture, out var lo))
                        throw new CommandException("gps wants LAT LON");
                    DeviceState.Latitude = la;
                    DeviceState.Longitude = lo;
                    return null;
                }
                case "ssid":
                    DeviceState.Ssid = rest.Length == 0 ? null : rest;
                    return null;
                case "scan":
                    DeviceState.ScanText = rest.Length == 0 ? null : rest;
                    return null;
                case "finger":
                    DeviceState.FingerprintOk = Flag(rest);
                    return null;
                case "online":
                    DeviceState.IsConnected = true;
                    return null;
                case "offline":
                    DeviceState.IsConnected = false;
                    return null;
                case "link":
                    AppBindings.Link(App, rest);
                    return null;
                case "notify":
                    AppBindings.Notify(App);
                    return null;
                case "quit":
                    if (!_sleeping) GoToBackground();
                    HasQuit = true;
                    return "bye";
                default:
                    throw new CommandException($"unknown command \"{verb}\" (try help)");
            }
        }

        /// <summary>`wait MS` sleeps on the caller's thread, so the UI thread and its timers go on meanwhile.</summary>
        private static bool IsWait(string command, out int milliseconds)
        {
            milliseconds = 0;
            string verb = Word(command, out string rest);
            if (!verb.Equals("wait", StringComparison.OrdinalIgnoreCase)) return false;
            milliseconds = Number(rest);
            return true;
        }

        private void Tap(string name)
        {
            Element element = FindElement(name) ?? FindByText(name) ?? throw new CommandException($"nothing named \"{name}\" on screen");
            switch (element)
            {
                case Button button:
                    EnsureUsable(button, name);
                    button.SendClicked();
                    return;
                case ImageButton imageButton:
                    EnsureUsable(imageButton, name);
                    imageButton.SendClicked();
                    return;
                case MenuItem item:
                    if (!item.IsEnabled) throw new CommandException(name + " is disabled");
                    ((IMenuItemController)item).Activate();
                    return;
                case Switch sw:
                    EnsureUsable(sw, name);
                    sw.IsToggled = !sw.IsToggled;
                    return;
                case CheckBox box:
                    EnsureUsable(box, name);
                    box.IsChecked = !box.IsChecked;
                    return;
            }
            // A tap gesture on the view or on the nearest view around it that has one.
            for (Element e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (!(e is View view)) continue;
                // Only the first TapGestureRecognizer is taken, and one tap command fires it
                // whatever its NumberOfTapsRequired; on a device, a recognizer that needs two taps
                // fires only after a double tap.
                var gesture = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (gesture == null) continue;
                EnsureUsable(element as VisualElement, name);
                gesture.SendTapped(view);
                return;
            }
            throw new CommandException(name + " does not react to a tap");
        }

        private string Back()
        {
            var open = PrimaryPath().OfType<FlyoutPage>().LastOrDefault(f => f.IsPresented);
            if (open != null)
            {
                open.IsPresented = false;
                return "(the menu closed)";
            }
            var root = RootPage() ?? throw new CommandException("no page");
            // SendBackButtonPressed gives false when no page handled the press. On an Android
            // phone the activity would then close and the app would leave the screen; here the app
            // stays on the same page and only the returned note reports it.
            return root.SendBackButtonPressed() ? null : "(back was not handled: the phone would leave the app; use sleep/resume)";
        }

        // ---- finding controls ----

        private T Need<T>(string name, string what) where T : Element
        {
            var element = FindElement(name) ?? throw new CommandException($"nothing named \"{name}\" on screen");
            return element as T ?? throw new CommandException($"{name} is a {element.GetType().Name}, not {what}");
        }

        /// <summary>
        /// By x:Name on the visible pages, innermost first, else a shown control without one by one of its Keys;
        /// NAME@ROW looks inside list row ROW.
        /// </summary>
        private Element FindElement(string name)
        {
            int at = name.LastIndexOf('@');
            if (at > 0 && int.TryParse(name.Substring(at + 1), out int row)) return FindInRow(Unquote(name.Substring(0, at)), row);
            name = Unquote(name);
            foreach (var page in LookupPages())
            {
                foreach (var (element, elementName, _) in Walk(page))
                    if (elementName == name) return element;
                if (NameScope.GetNameScope(page)?.FindByName(name) is Element registered) return registered;
            }
            foreach (var page in LookupPages())
                foreach (var (element, elementName, shown) in Walk(page))
                    if (shown && elementName == null && Keys(element).Contains(name)) return element;
            return null;
        }

        /// <summary>
        /// What reaches a control that has no x:Name, the printed one first: its ClassId; a button's text, or its image
        /// file's name where it shows only an image; a tappable image's file name; the text of the Label just before it
        /// in its layout (for a Label, only where that one is a caption, not a value itself). None for other elements.
        /// </summary>
        internal static IEnumerable<string> Keys(Element element)
        {
            bool tappableImage = element is Image image && image.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            if (!(element is InputView || element is Picker || element is DatePicker || element is TimePicker || element is Label ||
                  element is Switch || element is CheckBox || element is Button || element is ImageButton || tappableImage)) yield break;
            if (!string.IsNullOrEmpty(element.ClassId)) yield return element.ClassId;
            if (element is Button button)
                yield return string.IsNullOrEmpty(button.Text) ? (button.ImageSource as FileImageSource)?.File : button.Text;
            if (element is ImageButton imageButton) yield return (imageButton.Source as FileImageSource)?.File;
            if (tappableImage) yield return (((Image)element).Source as FileImageSource)?.File;
            if (Caption(element) is Label caption) yield return LabelText(caption).Trim();
        }

        private static Label Caption(Element element)
        {
            if (!(element.Parent is Layout<View> layout) || !(layout.Children.IndexOf((View)element) is int at && at > 0) ||
                !(layout.Children[at - 1] is Label label) || string.IsNullOrWhiteSpace(LabelText(label))) return null;
            if (element is Label && (!string.IsNullOrEmpty(label.ClassId) || IsNamed(label) || Caption(label) != null)) return null;
            return label;
        }

        private static bool IsNamed(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
                if (NameScope.GetNameScope(e) is NameScope scope &&
                    s_nameScopeValues?.GetValue(scope) is Dictionary<object, string> values && values.ContainsKey(element)) return true;
            return false;
        }

        /// <summary>A shown Button or toolbar item whose text is the given text.</summary>
        private Element FindByText(string text)
        {
            foreach (var page in LookupPages())
            {
                foreach (var item in page.ToolbarItems)
                    if (string.Equals(item.Text, text, StringComparison.OrdinalIgnoreCase)) return item;
                foreach (var (element, _, shown) in Walk(page))
                    if (shown && element is Button b && string.Equals(b.Text, text, StringComparison.OrdinalIgnoreCase)) return b;
            }
            return null;
        }

        private Element FindInRow(string name, int row)
        {
            foreach (var page in LookupPages())
                foreach (var (element, _, shown) in Walk(page))
                {
                    if (!shown || !(element is ListView list)) continue;
                    Cell cell;
                    try { cell = RowAt(list, row).cell; }
                    catch (CommandException) { continue; }
                    foreach (var (inner, innerName, innerShown) in Walk(cell))
                        if (innerName == name || innerShown && innerName == null && Keys(inner).Contains(name)) return inner;
                }
            return null;
        }

        /// <summary>
        /// The elements under root in order, with their x:Name (from the name scopes met on the way) and whether they
        /// are shown (they and every parent visible). Pages below root are not entered.
        /// </summary>
        internal static IEnumerable<(Element element, string name, bool shown)> Walk(Element root)
        {
            var names = new Dictionary<object, string>();
            var result = new List<(Element, string, bool)>();
            void Visit(Element element, bool shown)
            {
                if (NameScope.GetNameScope(element) is NameScope scope &&
                    s_nameScopeValues?.GetValue(scope) is Dictionary<object, string> values)
                    foreach (var pair in values) names[pair.Key] = pair.Value;
                if (element is VisualElement ve && !ve.IsVisible) shown = false;
                names.TryGetValue(element, out var name);
                // A list's header shows above its rows, its footer below.
                if (element is ListView headed && headed.HeaderElement != null) Visit(headed.HeaderElement, shown);
                result.Add((element, name, shown));
                IEnumerable<Element> children = ((IElementController)element).LogicalChildren;
                if (element is ViewCell cell && cell.View != null) children = new[] { cell.View };
                foreach (var child in children.ToList())
                    if (!(child is Page)) Visit(child, shown);
                if (element is ListView footed && footed.FooterElement != null) Visit(footed.FooterElement, shown);
            }
            Visit(root, true);
            return result;
        }

        private static bool IsShown(Element element)
        {
            for (var e = element; e != null && !(e is Page); e = e.Parent)
                if (e is VisualElement ve && !ve.IsVisible) return false;
            return true;
        }

        private static void EnsureUsable(VisualElement element, string name)
        {
            if (element == null) return;
            if (!IsShown(element)) throw new CommandException(name + " is not visible");
            if (!element.IsEnabled) throw new CommandException(name + " is disabled");
        }

        /// <summary>A list row by its number counted across groups: (group index, index in group, the realised cell).</summary>
        private static (int group, int inGroup, Cell cell) RowAt(ListView list, int index)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (index < 0) throw new CommandException("rows count from 0");
            if (!list.IsGroupingEnabled)
            {
                if (index >= items.Count) throw new CommandException($"the list has {items.Count} rows");
                return (0, index, items[index]);
            }
            int rest = index;
            for (int g = 0; g < items.Count; g++)
            {
                var group = items.GetGroup(g);
                if (rest < group.Count) return (g, rest, group[rest]);
                rest -= group.Count;
            }
            throw new CommandException($"the list has {index - rest} rows");
        }

        // ---- small helpers ----

        /// <summary>
        /// What a platform control does when the user works it: it takes the focus, changes, and lets go. A picker
        /// (afterIdle) stays open while the user chooses, so the app goes idle first; Run does the rest after the idle.
        /// </summary>
        private void Focus(VisualElement element, Action change, bool afterIdle = false)
        {
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            Action rest = () =>
            {
                change();
                // On a device the control keeps the focus until the user leaves it or closes the
                // keyboard or picker. Here the focus is dropped as soon as the change is made, so
                // Unfocused follows each typed text or choice at once.
                element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            };
            if (afterIdle) _afterIdle = rest;
            else rest();
        }

        /// <summary>An item by its text (first), else by its index.</summary>
        private static int Choose(IList<string> items, string choice, string what)
        {
            int found = items.IndexOf(choice);
            if (found < 0)
                found = items.Select((t, i) => (t, i)).Where(x => string.Equals(x.t, choice, StringComparison.OrdinalIgnoreCase))
                    .Select(x => x.i).DefaultIfEmpty(-1).First();
            if (found < 0 && int.TryParse(choice, out int index) && index >= 0 && index < items.Count) found = index;
            if (found < 0)
                throw new CommandException($"{what} has no \"{choice}\" (it has: {string.Join(" | ", items)})");
            return found;
        }

        /// <summary>The first word and the rest; a "quoted" first word (a key with spaces) runs to its closing quote.</summary>
        private static string Word(string text, out string rest)
        {
            text = text.Trim();
            int space = text.StartsWith("\"") && text.IndexOf('"', 1) > 0 ? text.IndexOf(' ', text.IndexOf('"', 1)) : text.IndexOf(' ');
            if (space < 0)
            {
                rest = "";
                return text;
            }
            rest = text.Substring(space + 1).Trim();
            return text.Substring(0, space);
        }

        private static string Unquote(string name) =>
            name.Length > 1 && name.StartsWith("\"") && name.EndsWith("\"") ? name.Substring(1, name.Length - 2) : name;

        private static int Number(string text) =>
            int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : throw new CommandException($"\"{text}\" is not a number");

        private static bool Flag(string text)
        {
            switch (text.Trim().ToLowerInvariant())
            {
                case "true": case "on": case "yes": case "open": case "1": case "ok": return true;
                case "false": case "off": case "no": case "close": case "0": case "fail": return false;
                default: throw new CommandException($"\"{text}\" is not true/false");
            }
        }

        private static string ExistingFile(string path)
        {
            if (path.Length == 0 || path.Equals("none", StringComparison.OrdinalIgnoreCase)) return null;
            string full = Path.GetFullPath(path);
            if (!File.Exists(full)) throw new CommandException("no file " + full);
            return full;
        }
    }
}

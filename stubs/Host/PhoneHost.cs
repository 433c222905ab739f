// Part of the phone stand-in: runs a Forms app without a phone, as the Android renderers would drive it, one command at a time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    /// <summary>
    /// The phone. Create it with a data folder, Start the app, then Run commands (the same lines Program reads from
    /// stdin); each Run returns the screen after the app went idle.
    /// Xamarin.Forms keeps its state in statics (Application.Current, Device, DependencyService, MessagingCenter),
    /// so only one PhoneHost may live in a process at a time: dispose it before creating the next one, and run
    /// tests that use it one after another, not in parallel.
    /// </summary>
    public sealed partial class PhoneHost : IDisposable
    {
        /// <summary>Where the app writes files on Android (PaySlip's Download page); pointed at DownloadFolder.</summary>
        public const string PhoneDownloadPath = "/storage/emulated/0/Download";

        private static PhoneHost s_active;

        private readonly UiLoop _loop;
        private readonly HostModalStack _modals = new HostModalStack();
        private readonly List<Page> _appeared = new List<Page>();
        private readonly HashSet<Page> _watched = new HashSet<Page>();
        private readonly List<Dialog> _dialogs = new List<Dialog>();
        private readonly List<string> _errors = new List<string>();
        private readonly List<string> _notifications = new List<string>();
        private readonly List<string> _news = new List<string>();
        private volatile int _dialogCount;
        private int _stuckOperations;
        private bool _syncPending;
        private bool _sleeping;
        private bool _disposed;
        private Action _afterIdle;

        public PhoneHost(string dataFolder)
        {
            if (s_active != null) throw new InvalidOperationException("Another PhoneHost is running in this process; dispose it first.");

            DataFolder = Path.GetFullPath(dataFolder);
            DownloadFolder = Path.Combine(DataFolder, "Download");
            Directory.CreateDirectory(DownloadFolder);
            DeviceState.Reset(DataFolder);
            DownloadNote = MapDownloadFolder();

            _loop = new UiLoop();
            _loop.UnhandledException += e => AddError("crash", e);
            HttpWatch.Install();

            // What Forms.Init does on Android.
            Device.PlatformServices = new HostPlatformServices(_loop, DataFolder);
            Device.Info = new HostDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            Device.SetFlags(Array.Empty<string>());
            Ticker.SetDefault(null);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new EmptySystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new FileDeserializer(DataFolder));
            AppBindings.RegisterDevices(this);

            // The platform's popups. Subscriptions left by an earlier host's pages go first.
            ClearMessagingCenter();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, args) => OpenDialog(new Dialog(page, args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (page, args) => OpenDialog(new Dialog(page, args)));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, "Xamarin.SendPrompt", (page, args) => OpenDialog(new Dialog(page, args)));
            s_active = this;
        }

        /// <summary>The app's private folder: settings.json, properties.json, Pictures, Download.</summary>
        public string DataFolder { get; }

        /// <summary>Where files the app saves to the phone's download folder land.</summary>
        public string DownloadFolder { get; }

        /// <summary>How /storage/emulated/0/Download was mapped (or why it could not be).</summary>
        public string DownloadNote { get; }

        /// <summary>How long a step may wait for the app to go idle.</summary>
        public TimeSpan IdleCap { get; set; } = TimeSpan.FromSeconds(15);

        public Application App { get; private set; }

        public UiLoop Loop => _loop;

        /// <summary>Exceptions that escaped the app (on a phone, crashes), oldest first.</summary>
        public IReadOnlyList<string> Errors { get { lock (_errors) return _errors.ToList(); } }

        /// <summary>Messages the app gave INotification.AddNewNotification.</summary>
        public IReadOnlyList<string> Notifications { get { lock (_notifications) return _notifications.ToList(); } }

        /// <summary>Set by the `quit` command.</summary>
        public bool HasQuit { get; private set; }

        /// <summary>Starts the app as the phone does: create it, OnStart, then its MainPage appears. Returns the screen.</summary>
        public string Start(Func<Application> create)
        {
            if (App != null) throw new InvalidOperationException("The app is already started.");
            string note = null;
            try
            {
                _loop.Invoke(() =>
                {
                    App = create();
                    Application.Current = App;
                    App.NavigationProxy.Inner = _modals;
                    App.PropertyChanged += (s, e) =>
                    {
                        // Android drops the modal pages when the main page is replaced.
                        if (e.PropertyName == nameof(Application.MainPage)) _modals.Clear();
                        RequestSync();
                    };
                    App.ModalPushed += (s, e) => RequestSync();
                    App.ModalPopped += (s, e) => RequestSync();
                    App.SendStart();
                    RequestSync();
                });
            }
            catch (Exception e)
            {
                note = "!! the app failed to start: " + Describe(e);
            }
            return Step("start", note);
        }

        /// <summary>Starts the app itself (Lorrerex.Solution.Mobile.App.App).</summary>
        public string Start() => Start(AppBindings.CreateApp);

        /// <summary>Runs one command line and returns the screen after the app went idle.</summary>
        public string Run(string command)
        {
            command = (command ?? "").Trim();
            if (command.Length == 0) return "";
            string note = null;
            try
            {
                if (IsWait(command, out int milliseconds)) Thread.Sleep(milliseconds);
                else note = _loop.Invoke(() => Execute(command));
                if (_afterIdle != null)
                {
                    // The rest of a picker's step, once the app has gone idle after the focus (Focus).
                    var then = _afterIdle;
                    _afterIdle = null;
                    WaitIdle(IdleCap);
                    _loop.Invoke(then);
                }
            }
            catch (CommandException e)
            {
                note = "error: " + e.Message;
            }
            catch (Exception e)
            {
                note = "!! the app threw: " + Describe(e);
                lock (_errors) _errors.Add("threw: " + Describe(e));
            }
            if (HasQuit) return note;
            return Step(command, note);
        }

        /// <summary>Runs a function on the UI thread (read controls through this while the app runs).</summary>
        public T OnUi<T>(Func<T> func) => _loop.Invoke(func);

        /// <summary>The page the user sees (the innermost one).</summary>
        public Page VisiblePage => _loop.Invoke(() => PrimaryPath().LastOrDefault());

        /// <summary>The pages from the root (or top modal) down to the visible page.</summary>
        public IReadOnlyList<Page> VisiblePages => _loop.Invoke(() => PrimaryPath());

        /// <summary>A control by x:Name on the visible pages; null if none. Read its values through OnUi.</summary>
        public Element Find(string name) => _loop.Invoke(() => FindElement(name));

        public T Find<T>(string name) where T : Element => Find(name) as T;

        /// <summary>The dialog the user sees now (the newest open one), or null.</summary>
        public Dialog OpenDialogNow => _loop.Invoke(() => _dialogs.LastOrDefault());

        /// <summary>The screen as text, without running anything.</summary>
        public string Screen() => _loop.Invoke(() => Render());

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            try
            {
                if (App != null && !HasQuit && !_sleeping) _loop.Invoke(() => GoToBackground());
                WaitIdle(TimeSpan.FromSeconds(2));
            }
            catch (Exception) { }
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, "Xamarin.SendAlert");
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet");
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, "Xamarin.SendPrompt");
            _loop.Dispose();
            ClearMessagingCenter();
            Application.ClearCurrent();
            UnmapDownloadFolder();
            s_active = null;
        }

        /// <summary>MessagingCenter is process-wide: drop every subscription (its internal ClearSubscribers).</summary>
        private static void ClearMessagingCenter() =>
            typeof(MessagingCenter).GetMethod("ClearSubscribers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                ?.Invoke(null, null);

        // ---- steps and idleness ----

        private string Step(string command, string note)
        {
            bool idle = WaitIdle(IdleCap);
            string screen = _loop.Invoke(() => Render());
            var text = new System.Text.StringBuilder();
            text.Append("> ").AppendLine(command);
            if (!string.IsNullOrEmpty(note)) text.AppendLine(note);
            if (!idle) text.AppendLine($"(still busy after {IdleCap.TotalSeconds:0} s)");
            text.Append(screen);
            return text.ToString();
        }

        /// <summary>
        /// Waits until nothing is queued on the UI thread, no HTTP request is in flight and every async void method
        /// still running waits on an open dialog, held for 40 ms. Timers keep firing meanwhile.
        /// </summary>
        private bool WaitIdle(TimeSpan cap)
        {
            var clock = Stopwatch.StartNew();
            TimeSpan? quietSince = null;
            while (clock.Elapsed < cap)
            {
                int dialogs = _dialogCount;
                _stuckOperations = Math.Min(_stuckOperations, Math.Max(0, _loop.Operations - dialogs));
                if (_loop.IsQuiet(_stuckOperations + dialogs))
                {
                    if (quietSince == null) quietSince = clock.Elapsed;
                    else if (clock.Elapsed - quietSince.Value >= TimeSpan.FromMilliseconds(40)) return true;
                }
                else quietSince = null;
                Thread.Sleep(5);
            }
            // Whatever still runs now waits on something that may never come: don't wait for it again.
            _stuckOperations = Math.Max(0, _loop.Operations - _dialogCount);
            return false;
        }

        private void AddError(string kind, Exception e)
        {
            lock (_errors) _errors.Add(kind + ": " + Describe(e));
            lock (_news) _news.Add("!! " + kind + ": " + Describe(e));
        }

        internal void AddNotification(string message)
        {
            lock (_notifications) _notifications.Add(message);
            lock (_news) _news.Add("notification: " + message);
        }

        private static string Describe(Exception e)
        {
            while (e is AggregateException ae && ae.InnerException != null) e = ae.InnerException;
            while (e is System.Reflection.TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            string frame = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
            return e.GetType().Name + ": " + e.Message + (frame == null ? "" : " (" + frame + ")");
        }

        // ---- dialogs ----

        private void OpenDialog(Dialog dialog)
        {
            _dialogs.Add(dialog);
            _dialogCount = _dialogs.Count;
        }

        private string Answer(string answer)
        {
            var dialog = _dialogs.LastOrDefault() ?? throw new CommandException("no dialog is open");
            string said = dialog.Answer(answer);
            _dialogs.Remove(dialog);
            _dialogCount = _dialogs.Count;
            return said;
        }

        // ---- the renderers' page lifecycle ----

        private void RequestSync()
        {
            if (_syncPending) return;
            _syncPending = true;
            _loop.Enqueue(SyncLifecycle);
        }

        /// <summary>
        /// What the Android renderers do when the shown pages change: pages no longer shown disappear (innermost first),
        /// newly shown pages get their platform and appear (outermost first).
        /// </summary>
        private void SyncLifecycle()
        {
            _syncPending = false;
            if (App == null || _sleeping) return;
            var shown = ShownPages();
            foreach (var page in shown)
            {
                page.IsPlatformEnabled = true;
                Watch(page);
            }
            for (int i = _appeared.Count - 1; i >= 0; i--)
            {
                var page = _appeared[i];
                if (shown.Contains(page)) continue;
                _appeared.RemoveAt(i);
                page.SendDisappearing();
            }
            foreach (var page in shown)
            {
                if (_appeared.Contains(page)) continue;
                // An earlier page's OnAppearing may have moved on already; the next sync sees to that.
                if (!ShownPages().Contains(page)) continue;
                _appeared.Add(page);
                page.SendAppearing();
            }
        }

        private void Watch(Page page)
        {
            if (!_watched.Add(page)) return;
            if (page is NavigationPage || page is FlyoutPage || page is IPageContainer<Page>)
            {
                page.PropertyChanged += (s, e) =>
                {
                    switch (e.PropertyName)
                    {
                        case "CurrentPage":
                        case "Detail":
                        case "Flyout":
                        case "Master":
                        case "IsPresented":
                            RequestSync();
                            break;
                    }
                };
            }
            if (page is NavigationPage nav)
            {
                nav.Pushed += (s, e) => RequestSync();
                nav.Popped += (s, e) => RequestSync();
                nav.PoppedToRoot += (s, e) => RequestSync();
            }
        }

        private void GoToBackground()
        {
            for (int i = _appeared.Count - 1; i >= 0; i--) _appeared[i].SendDisappearing();
            _appeared.Clear();
            _sleeping = true;
            App.SendSleep();
        }

        private void ComeBack()
        {
            _sleeping = false;
            App.SendResume();
            RequestSync();
        }

        /// <summary>The page at the top: the newest modal page, else the main page.</summary>
        private Page RootPage() => _modals.Count > 0 ? _modals.Top : App?.MainPage;

        /// <summary>Every page the renderers show: the root's chain, with both the flyout and the detail of a FlyoutPage.</summary>
        private List<Page> ShownPages()
        {
            var list = new List<Page>();
            void Add(Page page)
            {
                if (page == null || list.Contains(page)) return;
                list.Add(page);
                if (page is FlyoutPage flyout)
                {
                    Add(flyout.Flyout);
                    Add(flyout.Detail);
                }
                else if (page is NavigationPage nav) Add(nav.CurrentPage);
                else if (page is IPageContainer<Page> container) Add(container.CurrentPage);
            }
            Add(RootPage());
            return list;
        }

        /// <summary>The pages the user looks through, outermost first: the flyout when open, else the detail.</summary>
        private List<Page> PrimaryPath()
        {
            var list = new List<Page>();
            var page = RootPage();
            while (page != null && !list.Contains(page))
            {
                list.Add(page);
                if (page is FlyoutPage flyout) page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else if (page is NavigationPage nav) page = nav.CurrentPage;
                else if (page is IPageContainer<Page> container) page = container.CurrentPage;
                else page = null;
            }
            return list;
        }

        /// <summary>Pages searched for names: the visible path innermost first, then the other shown pages.</summary>
        private List<Page> LookupPages()
        {
            var list = PrimaryPath();
            list.Reverse();
            foreach (var page in ShownPages())
                if (!list.Contains(page)) list.Add(page);
            return list;
        }

        // ---- the download folder ----

        /// <summary>
        /// The app writes to the fixed Android path /storage/emulated/0/Download. It is made a symbolic link to this
        /// host's DownloadFolder (re-pointed by each new host, removed on Dispose); a real folder already there is left
        /// as it is and used.
        /// </summary>
        private string MapDownloadFolder()
        {
            try
            {
                var link = new DirectoryInfo(PhoneDownloadPath);
                if (link.LinkTarget != null)
                {
                    link.Delete();
                }
                else if (link.Exists)
                {
                    return PhoneDownloadPath + " is a real folder here; the app's downloads land there, not in " + DownloadFolder;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(PhoneDownloadPath));
                Directory.CreateSymbolicLink(PhoneDownloadPath, DownloadFolder);
                return PhoneDownloadPath + " -> " + DownloadFolder;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return "cannot map " + PhoneDownloadPath + " (" + e.Message + "); the app cannot save downloads";
            }
        }

        private void UnmapDownloadFolder()
        {
            try
            {
                var link = new DirectoryInfo(PhoneDownloadPath);
                if (link.LinkTarget == DownloadFolder) link.Delete();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { }
        }
    }

    /// <summary>
    /// The platform's navigation (Application.NavigationProxy.Inner): it keeps the modal stack, cleared when the main
    /// page changes. Like Android, it refuses PushAsync outside a NavigationPage.
    /// </summary>
    internal sealed class HostModalStack : INavigation
    {
        private readonly List<Page> _pages = new List<Page>();

        public int Count => _pages.Count;

        public Page Top => _pages[_pages.Count - 1];

        public void Clear() => _pages.Clear();

        public IReadOnlyList<Page> ModalStack => _pages;

        public IReadOnlyList<Page> NavigationStack => Array.Empty<Page>();

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

        public Task PushModalAsync(Page modal, bool animated)
        {
            _pages.Add(modal);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            if (_pages.Count == 0) return Task.FromResult<Page>(null);
            var page = Top;
            _pages.RemoveAt(_pages.Count - 1);
            return Task.FromResult(page);
        }

        private static Exception NoNavigationPage() =>
            new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        public Task PushAsync(Page page) => throw NoNavigationPage();
        public Task PushAsync(Page page, bool animated) => throw NoNavigationPage();
        public Task<Page> PopAsync() => throw NoNavigationPage();
        public Task<Page> PopAsync(bool animated) => throw NoNavigationPage();
        public Task PopToRootAsync() => throw NoNavigationPage();
        public Task PopToRootAsync(bool animated) => throw NoNavigationPage();
        public void InsertPageBefore(Page page, Page before) => throw NoNavigationPage();
        public void RemovePage(Page page) => throw NoNavigationPage();
    }

    /// <summary>A command the host could not carry out (unknown name, wrong argument…).</summary>
    public sealed class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }

    /// <summary>An open alert, action sheet or prompt, as the platform would show it.</summary>
    public sealed class Dialog
    {
        private readonly AlertArguments _alert;
        private readonly ActionSheetArguments _sheet;
        private readonly PromptArguments _prompt;

        internal Dialog(Page page, AlertArguments args)
        {
            _alert = args;
            Page = page;
            Kind = "alert";
            Title = args.Title;
            Message = args.Message;
            Buttons = new[] { args.Accept, args.Cancel }.Where(b => b != null).ToList();
        }

        internal Dialog(Page page, ActionSheetArguments args)
        {
            _sheet = args;
            Page = page;
            Kind = "actions";
            Title = args.Title;
            var buttons = new List<string>();
            if (args.Destruction != null) buttons.Add(args.Destruction);
            buttons.AddRange(args.Buttons ?? Enumerable.Empty<string>());
            if (args.Cancel != null) buttons.Add(args.Cancel);
            Buttons = buttons;
        }

        internal Dialog(Page page, PromptArguments args)
        {
            _prompt = args;
            Page = page;
            Kind = "prompt";
            Title = args.Title;
            Message = args.Message;
            Buttons = new[] { args.Accept, args.Cancel }.Where(b => b != null).ToList();
        }

        /// <summary>alert, actions or prompt.</summary>
        public string Kind { get; }
        public Page Page { get; }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>
        /// Alert: a button's text, or ok (accept; the only button of a one-button alert) / cancel.
        /// Action sheet: a button's text, or cancel. Prompt: the text typed and OK, or ok (keep the initial text) / cancel.
        /// </summary>
        internal string Answer(string answer)
        {
            bool Is(string a, string b) => b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            if (_alert != null)
            {
                bool result;
                if (Is(answer, _alert.Accept)) result = true;
                else if (Is(answer, _alert.Cancel)) result = false;
                else if (Is(answer, "ok")) result = _alert.Accept != null;
                else if (Is(answer, "cancel")) result = false;
                else throw new CommandException($"the alert has no button \"{answer}\"");
                _alert.SetResult(result);
                return $"answered {(result ? _alert.Accept : _alert.Cancel)}";
            }
            if (_sheet != null)
            {
                string pick = Buttons.FirstOrDefault(b => Is(answer, b));
                if (pick == null && Is(answer, "cancel")) pick = _sheet.Cancel;
                else if (pick == null) throw new CommandException($"the action sheet has no button \"{answer}\"");
                _sheet.SetResult(pick);
                return $"answered {pick ?? "(dismissed)"}";
            }
            if (Is(answer, "cancel") || Is(answer, _prompt.Cancel))
            {
                _prompt.SetResult(null);
                return "answered cancel";
            }
            string text = Is(answer, "ok") || Is(answer, _prompt.Accept) ? _prompt.InitialValue ?? "" : answer;
            _prompt.SetResult(text);
            return $"answered \"{text}\"";
        }

        public override string ToString()
        {
            string head = Kind + (string.IsNullOrEmpty(Title) ? "" : " \"" + Title + "\"");
            string body = string.IsNullOrEmpty(Message) ? "" : ": " + Fmt.Flat(Message);
            if (_prompt != null && !string.IsNullOrEmpty(_prompt.InitialValue)) body += " [" + _prompt.InitialValue + "]";
            return head + body + " " + string.Join(" ", Buttons.Select(b => "[" + b + "]"));
        }
    }
}

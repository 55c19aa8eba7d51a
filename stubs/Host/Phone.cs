// Stand-in for the Android phone that hosts SyreRa: it installs what Android gives MAUI (the UI
// thread's dispatcher, Essentials), starts the app through MauiProgram.CreateMauiApp(), creates
// its window as MauiAppCompatActivity does and sends the window's lifecycle.
using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using SyreRa.Core.BackgroundServices.TimeClock;

namespace SyreRa.Host;

public class Phone
{
    public Application App { get; private set; }
    public Window Window { get; private set; }
    public IServiceProvider Services { get; private set; }
    public HostDispatcher Dispatcher { get; } = new();

    /// <summary>
    /// The dialogs the app opened and nobody answered yet, oldest first.
    /// </summary>
    public List<Dialog> Dialogs { get; } = new();

    /// <summary>
    /// What the phone showed outside the page (toasts, notifications, opened files), newest last.
    /// </summary>
    public List<string> Messages { get; } = new();

    public static Phone Current { get; private set; }

    /// <summary>
    /// The phone's storage: preferences, secure storage, app files and cache.
    /// </summary>
    public string DataDirectory { get; }

    public Phone(string dataDirectory)
    {
        // One app a process, as on a phone: the phone before this one stops its alarm, which would
        // otherwise send this app's queue through the app container it finds.
        (Current?.Services?.GetService(typeof(IBackgroundJobService)) as IBackgroundJobService)?.Stop();
        Current = this;
        DataDirectory = dataDirectory;
        Essentials.Install(dataDirectory);
    }

    /// <summary>
    /// The app's start, as the platform runs it: the MauiApp, its Application, the window with its
    /// handler and context, and the window's Created/Activated (which starts the app).
    /// </summary>
    public void Start(Func<MauiApp> createMauiApp)
    {
        Dispatcher.AttachToCurrentThread();
        var mauiApp = createMauiApp();
        Services = mauiApp.Services;
        IPlatformApplication.Current = new PlatformApplication(this);
        var context = new MauiContext(Services);
        App = (Application)Services.GetRequiredService<IApplication>();
        App.Handler = new HostElementHandler<IApplication>(context);
        Window = (Window)((IApplication)App).CreateWindow(new ActivationState(context));
        Window.Handler = new HostElementHandler<IWindow>(context);
        // As the activity does once its window exists: dialogs now reach the ones AddDialogs gave.
        SubscribeDialogs();
        ((IWindow)Window).Created();
        ((IWindow)Window).Activated();
        HostPushTokens.GiveTokenOnFirstStart(Services);
        Pump();
    }

    /// <summary>
    /// Runs the UI thread's work until nothing has come for quietMilliseconds (HTTP answers and
    /// delays post their continuations here) and no request is waiting for its answer, marking
    /// new pages as shown so their pending dialogs open.
    /// </summary>
    public void Pump(int quietMilliseconds = 400, int maxMilliseconds = 10000)
    {
        var started = Environment.TickCount64;
        do
        {
            while (Dispatcher.RunOne(0)) { }
            EnablePages();
        }
        while ((Dispatcher.RunOne(quietMilliseconds) || HostNativeHandler.Pending > 0) && Environment.TickCount64 - started < maxMilliseconds);
        EnablePages();
        while (Dispatcher.RunOne(0)) { }
    }

    /// <summary>
    /// A page counts as on the screen once the platform has a view for it; pages queue their
    /// DisplayAlert until then. MAUI drops the window's dialogs when its page changes and takes
    /// them again when the new page gets its view, so a new main page subscribes them again.
    /// </summary>
    void EnablePages()
    {
        if (Window?.Page == null) return;
        if (Window.Page != dialogsPage)
        {
            dialogsPage = Window.Page;
            SubscribeDialogs();
        }
        List<Page> pages = null;
        while (pages == null)
        {
            // The app may change a navigation stack from another thread while it is walked: walk again.
            try { pages = PageTree(Window.Page).Concat(Window.Navigation.ModalStack.SelectMany(PageTree)).ToList(); }
            catch (InvalidOperationException) { }
        }
        foreach (var page in pages)
        {
            if (!page.IsPlatformEnabled) page.IsPlatformEnabled = true;
        }
    }

    Page dialogsPage;

    void SubscribeDialogs()
    {
        var alertManager = typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Window);
        alertManager.GetType().GetMethod("Subscribe").Invoke(alertManager, null);
    }

    static IEnumerable<Page> PageTree(Page page)
    {
        if (page == null) yield break;
        yield return page;
        IEnumerable<Page> children = page switch
        {
            NavigationPage navigationPage => navigationPage.Navigation.NavigationStack,
            TabbedPage tabbedPage => tabbedPage.Children,
            FlyoutPage flyoutPage => new[] { flyoutPage.Flyout, flyoutPage.Detail },
            _ => Array.Empty<Page>()
        };
        foreach (var child in children.SelectMany(PageTree)) yield return child;
    }

    /// <summary>
    /// The page the user looks at: the top modal, else the main page walked down through its
    /// navigation stack, selected tab and flyout detail.
    /// </summary>
    public Page CurrentPage
    {
        get
        {
            var page = Window?.Navigation.ModalStack.LastOrDefault() ?? Window?.Page;
            while (true)
            {
                switch (page)
                {
                    case NavigationPage navigationPage when navigationPage.CurrentPage != null:
                        page = navigationPage.CurrentPage; continue;
                    case TabbedPage tabbedPage when tabbedPage.CurrentPage != null:
                        page = tabbedPage.CurrentPage; continue;
                    case FlyoutPage flyoutPage when flyoutPage.Detail != null:
                        page = flyoutPage.Detail; continue;
                }
                return page;
            }
        }
    }

    /// <summary>
    /// The part of the phone's screen a page gets, in device-independent units (a 411 x 891
    /// screen less its status, title and tab bars).
    /// </summary>
    public static readonly Size PageSize = new(411, 731);

    /// <summary>
    /// Lays the page out at the phone's screen size, as its platform views do before they draw:
    /// each layout gets a platform view that measures and arranges it through its cross-platform
    /// layout, so views that build their children on their first measure build them.
    /// </summary>
    public void LayOut(Page page)
    {
        if (page is not ICrossPlatformLayout pageLayout) return;
        GiveLayoutsViews(page);
        pageLayout.CrossPlatformMeasure(PageSize.Width, PageSize.Height);
        ((IView)page).Arrange(new Rect(Point.Zero, PageSize));
        pageLayout.CrossPlatformArrange(new Rect(Point.Zero, PageSize));
    }

    void GiveLayoutsViews(Element element)
    {
        if (element is View { Handler: null } and ICrossPlatformLayout) ((View)element).Handler = new HostLayoutHandler(Window.Handler.MauiContext);
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>()) GiveLayoutsViews(child);
    }

    readonly System.Runtime.CompilerServices.ConditionalWeakTable<WebView, string> webPages = new();

    /// <summary>
    /// The phone's web view: it loads each new address a web view of the shown page is given
    /// (hidden or not), then tells it the page loaded (or failed), showing the page's title.
    /// </summary>
    public void Load(WebView webView)
    {
        var url = (webView.Source as UrlWebViewSource)?.Url;
        // A web view asked to reload loads its address again, as the platform view does.
        var reload = webView as SyreRa.Components.Web.HybridWebView is { ShouldReloadWebView: true } hybrid ? hybrid : null;
        if (url == null || (reload == null && webPages.TryGetValue(webView, out var loaded) && loaded == url)) return;
        if (reload != null) (reload.ShouldReloadWebView, reload.NavigationFailed, reload.IsLoading) = (false, false, true);
        webPages.AddOrUpdate(webView, url);
        Task.Run(async () =>
        {
            string title = null;
            var result = WebNavigationResult.Success;
            try
            {
                using var client = new HttpClient(Services.GetRequiredService<SyreRa.Core.Entities.Interfaces.Platform.INativeHandler>().MessageHandler);
                var page = await client.GetStringAsync(url);
                title = System.Text.RegularExpressions.Regex.Match(page, "<title>(.*?)</title>").Groups[1].Value;
            }
            catch (Exception)
            {
                result = WebNavigationResult.Failure;
            }
            Dispatcher.Dispatch(() =>
            {
                ((IWebViewController)webView).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, webView.Source, url, result));
                Show(result == WebNavigationResult.Success ? $"[web page loaded] {title}" : $"[web page failed] {url}");
            });
        });
    }

    public void Show(string message)
    {
        lock (Messages) Messages.Add(message);
    }

    /// <summary>
    /// Registers how the phone shows page dialogs: MAUI's AlertManager looks these up under its
    /// keys in the window's services, and each call waits until the user answers on the screen.
    /// </summary>
    public static void AddDialogs(IServiceCollection services)
    {
        services.AddKeyedSingleton<Func<Page, AlertArguments, Task<bool>>>("Microsoft.Maui.Controls.DisplayAlert",
            (_, _) => (page, arguments) => Current.Open<bool>(new Dialog(arguments.Title, arguments.Message,
                new[] { arguments.Accept, arguments.Cancel }.Where(b => b != null).ToList(), arguments.Cancel,
                answer => answer == arguments.Accept && arguments.Accept != null)));
        services.AddKeyedSingleton<Func<Page, ActionSheetArguments, Task<string>>>("Microsoft.Maui.Controls.DisplayActionSheet",
            (_, _) => (page, arguments) => Current.Open<string>(new Dialog(arguments.Title, null,
                (arguments.Buttons ?? Array.Empty<string>()).Append(arguments.Destruction).Append(arguments.Cancel).Where(b => b != null).ToList(),
                arguments.Cancel, answer => answer)));
        services.AddKeyedSingleton<Func<Page, PromptArguments, Task<string>>>("Microsoft.Maui.Controls.DisplayPrompt",
            (_, _) => (page, arguments) => Current.Open<string>(new Dialog(arguments.Title, arguments.Message,
                new[] { arguments.Accept, arguments.Cancel }.ToList(), arguments.Cancel, answer => answer, isPrompt: true)));
    }

    /// <summary>
    /// A text prompt of the phone's own (the microphone, for one); null when cancelled.
    /// </summary>
    public Task<string> Prompt(string title, string message, string accept, string cancel) =>
        Open<string>(new Dialog(title, message, new List<string> { accept, cancel }, cancel, answer => answer, isPrompt: true));

    /// <summary>
    /// The system's file or photo picker over the files offered: the name of the one the user
    /// chooses, null when cancelled.
    /// </summary>
    public Task<string> ChooseFile(string title, List<string> files) =>
        Open<string>(new Dialog(title, null, files.Append("Cancel").ToList(), "Cancel", answer => answer == "Cancel" ? null : answer, kind: "files"));

    /// <summary>
    /// Chooses the named file (the first when none is named) in the open file picker.
    /// </summary>
    public bool Choose(string name)
    {
        Dialog dialog;
        lock (Dialogs)
        {
            dialog = Dialogs.FirstOrDefault();
            var file = dialog?.Kind == "files"
                ? dialog.Buttons.FirstOrDefault(b => b != dialog.Cancel && (name.Length == 0 || string.Equals(b, name, StringComparison.OrdinalIgnoreCase)))
                : null;
            if (file == null) return false;
            Dialogs.RemoveAt(0);
            name = file;
        }
        dialog.Answer(name);
        return true;
    }

    Task<T> Open<T>(Dialog dialog)
    {
        var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        dialog.Answer = answer => result.TrySetResult((T)dialog.ResultOf(answer));
        lock (Dialogs) Dialogs.Add(dialog);
        return result.Task;
    }

    /// <summary>
    /// Answers the oldest open dialog; the app's continuation runs on the next Pump.
    /// </summary>
    public bool Answer(string answer)
    {
        Dialog dialog;
        lock (Dialogs)
        {
            dialog = Dialogs.FirstOrDefault();
            var button = dialog?.Buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase));
            if (dialog == null || (button == null && !dialog.IsPrompt)) return false;
            Dialogs.RemoveAt(0);
            answer = button == dialog.Cancel && button != null ? (dialog.IsPrompt ? null : button) : button ?? answer;
        }
        dialog.Answer(answer);
        return true;
    }

    /// <summary>
    /// The back key, as MainActivity takes it: the app's back-button listeners first while they
    /// ask for it, else the top modal page or the navigation stack.
    /// </summary>
    public void Back()
    {
        var controller = Services.GetService<SyreRa.UI.Entities.Interfaces.Platform.IBackButtonNotificationController>();
        if (controller is { CanNotify: true })
        {
            controller.NotifyBackButtonPressed(CancellationToken.None);
        }
        else if (!(Window.Navigation.ModalStack.LastOrDefault() ?? Window.Page).SendBackButtonPressed())
        {
            if (Window.Navigation.ModalStack.Count > 0) Window.Navigation.PopModalAsync();
            else Show("[back] leaves the app");
        }
    }

    class PlatformApplication(Phone phone) : IPlatformApplication
    {
        public IServiceProvider Services => phone.Services;
        public IApplication Application => phone.App;
    }
}

/// <summary>
/// A dialog on the screen: its text, its buttons, and what answering with a button gives the app.
/// </summary>
public class Dialog(string title, string message, List<string> buttons, string cancel, Func<string, object> resultOf, bool isPrompt = false, string kind = null)
{
    public string Kind { get; } = kind ?? (isPrompt ? "prompt" : "alert");
    public string Title { get; } = title;
    public string Message { get; } = message;
    public List<string> Buttons { get; } = buttons;
    public string Cancel { get; } = cancel;
    public bool IsPrompt { get; } = isPrompt;
    public Func<string, object> ResultOf { get; } = resultOf;
    public Action<string> Answer { get; set; }
}

/// <summary>
/// The platform side of an element that needs one to work (the application and its window): it
/// carries the MauiContext, and no native view.
/// </summary>
class HostElementHandler<TElement> : ElementHandler<TElement, object> where TElement : class, IElement
{
    public HostElementHandler(IMauiContext context) : base(new PropertyMapper<TElement>())
    {
        SetMauiContext(context);
    }

    protected override object CreatePlatformElement() => new object();
}

/// <summary>
/// The platform view of a layout (Android's LayoutViewGroup): it measures and arranges the layout's
/// children through the layout's cross-platform measure and arrange.
/// </summary>
class HostLayoutHandler : ViewHandler<IView, object>
{
    public HostLayoutHandler(IMauiContext context) : base(new PropertyMapper<IView>())
    {
        SetMauiContext(context);
    }

    protected override object CreatePlatformView() => new object();

    public override Size GetDesiredSize(double widthConstraint, double heightConstraint) =>
        ((ICrossPlatformLayout)VirtualView).CrossPlatformMeasure(widthConstraint, heightConstraint);

    public override void PlatformArrange(Rect frame) =>
        ((ICrossPlatformLayout)VirtualView).CrossPlatformArrange(new Rect(Point.Zero, frame.Size));
}

/// <summary>
/// The UI thread: one queue that the host's loop runs, the thread's SynchronizationContext (so
/// awaits come back to it) and MAUI's dispatcher over it.
/// </summary>
public class HostDispatcher : IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<Action> queue = new();
    Thread thread;

    public void AttachToCurrentThread()
    {
        thread = Thread.CurrentThread;
        SynchronizationContext.SetSynchronizationContext(new Context(this));
        DispatcherProvider.SetCurrent(this);
    }

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    public IDispatcher GetForCurrentThread() => this;

    public bool Dispatch(Action action)
    {
        queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => queue.Add(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new Timer(this);

    /// <summary>
    /// Runs one queued action, waiting up to timeoutMilliseconds for it; false when none came.
    /// An exception the app lets through is shown, as the phone's log would.
    /// </summary>
    public bool RunOne(int timeoutMilliseconds)
    {
        if (!queue.TryTake(out var action, timeoutMilliseconds)) return false;
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"[unhandled] {e}");
        }
        return true;
    }

    class Context(HostDispatcher dispatcher) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state) => dispatcher.Dispatch(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state)
        {
            if (!dispatcher.IsDispatchRequired) callback(state);
            else
            {
                using var done = new ManualResetEventSlim();
                dispatcher.Dispatch(() => { try { callback(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }

    class Timer(HostDispatcher dispatcher) : IDispatcherTimer
    {
        System.Threading.Timer timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            timer = new System.Threading.Timer(_ => dispatcher.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        void OnTick()
        {
            if (!IsRunning) return;
            if (!IsRepeating) Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}

// The start program's phone: a plain stand-in for the Android phone that runs the app here. It does
// what Android and MAUI's platform layer do for this app and no more: a UI thread with its dispatcher,
// the Essentials the app calls, a window whose alerts show, the app's start through MainApplication
// and MainActivity; it prints the page on top as text and takes typed commands as touches and keys.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;
using Plugin.FirebasePushNotifications;
using RGPopup.Maui.Extensions;
using Syncfusion.Maui.Inputs;

namespace PelvaVik.Phone;

public class Telefon
{
    const string Yardim = @"Commands:
  type N TEXT        clear input N and type TEXT into it
  date N DD.MM.YYYY  set date picker N
  tap N              tap button, tappable text, frame, image or toolbar item N
  back               the phone's back button
  internet on|off    switch the phone's internet
  token TEXT         the push service gives the phone a new token
  goto URL           the web view on screen goes to URL (as its browser would)
  show               print the screen again
  quit";

    readonly UiThread ui = new();
    readonly Internet internet = new();
    readonly Dictionary<int, object> numaralar = new();
    readonly ConditionalWeakTable<WebView, string> adresler = new();
    Window pencere;
    Page gorunen;

    /// <summary>Starts the app as Android does, then prints the first screen.</summary>
    public void Baslat(bool ios = false, bool internetVar = true)
    {
        internet.NetworkAccess = internetVar ? NetworkAccess.Internet : NetworkAccess.None;
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("tr-TR");
        // The phone reaches no host outside this machine: an outside request fails at once.
        System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://127.0.0.1:9");
        DispatcherProvider.SetCurrent(new UiDispatcher(ui));
        Kur(typeof(Connectivity), "currentImplementation", internet);
        // With --ios, only DeviceInfo.Platform reports iOS. Every other service here keeps its
        // Android behaviour, so only code that checks the platform takes its iOS branch.
        Kur(typeof(DeviceInfo), "currentImplementation", new Cihaz(ios ? DevicePlatform.iOS : DevicePlatform.Android));
        Kur(typeof(Preferences), "defaultImplementation", new Tercihler());
        Kur(typeof(Share), "defaultImplementation", new Paylasim());
        Kur(typeof(Map), "defaultImplementation", new Harita());
        Kur(typeof(PhoneDialer), "defaultImplementation", new Arayici());
        CrossFirebasePushNotification.Current.Token ??= "push-" + Guid.NewGuid().ToString("N");
        ui.Send(_ =>
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("tr-TR");
            while (NavigationExtensions.PopupStack.Count > 0) NavigationExtensions.PopupStack[0].Navigation.PopPopupAsync();
            var uygulama = new MainApplication(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            uygulama.OnCreate();
            var aktivite = new MainActivity();
            typeof(MainActivity).GetMethod("OnCreate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(aktivite, new object[] { null });
            pencere = (Window)Application.Current.Windows[0];
            var servisler = uygulama.Services.CreateScope().ServiceProvider;
            var handler = new PencereHandler();
            handler.SetMauiContext(new MauiContext(new TelefonServisleri(servisler, Uyari)));
            handler.SetVirtualView(pencere);
            pencere.DescendantAdded += (s, e) => { if (e.Element is Page p) Goster(p); };
            Goster(pencere.Page);
            ((IWindow)pencere).Created();
            ((IWindow)pencere).Activated();
        }, null);
        Bekle();
        Yazdir();
    }

    /// <summary>Runs one typed command, waits for the app to settle, then prints the screen.</summary>
    public void Komut(string satir)
    {
        // The command, its first word, and the rest of the line as typed (text may have spaces).
        var bolum = Regex.Match(satir.TrimStart(), @"^(\S+)\s*(\S*) ?(.*)$").Groups;
        string[] parca = { bolum[1].Value, bolum[2].Value, bolum[3].Value };
        string komut = parca[0].ToLowerInvariant();
        if (komut == "help") { Console.WriteLine(Yardim); return; }
        ui.Send(_ =>
        {
            try { Calistir(komut, parca); }
            catch (Exception ex) when (ex is FormatException or KeyNotFoundException or IndexOutOfRangeException or InvalidCastException)
            {
                Console.WriteLine("(not understood: " + satir.Trim() + "; type 'help')");
            }
        }, null);
        Bekle();
        Yazdir();
    }

    void Calistir(string komut, string[] parca)
    {
        switch (komut)
        {
            case "type":
                var giris = (InputView)numaralar[int.Parse(parca[1])];
                if (!giris.IsEnabled) { Console.WriteLine("(that input is disabled)"); return; }
                giris.Text = "";
                foreach (char c in parca[2])
                {
                    if (giris.MaxLength >= 0 && (giris.Text ?? "").Length >= giris.MaxLength) break;
                    giris.Text = (giris.Text ?? "") + c;
                }
                break;
            case "date":
                ((DatePicker)numaralar[int.Parse(parca[1])]).Date = DateTime.ParseExact(parca[2], "dd.MM.yyyy", null);
                break;
            case "tap":
                Dokun(numaralar[int.Parse(parca[1])]);
                break;
            case "back":
                if (NavigationExtensions.PopupStack.Count > 0) pencere.Navigation.PopPopupAsync();
                else pencere.Page.SendBackButtonPressed();
                break;
            case "internet":
                internet.Degistir(parca[1] == "on");
                break;
            case "token":
                CrossFirebasePushNotification.Current.Token = parca[1];
                break;
            case "goto":
                var web = Gorunumler(UstSayfa()).OfType<WebView>().FirstOrDefault();
                if (web == null) { Console.WriteLine("(no web view on screen)"); return; }
                var gidis = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, parca[1]);
                ((IWebViewController)web).SendNavigating(gidis);
                if (gidis.Cancel) return;
                adresler.AddOrUpdate(web, parca[1]);
                ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, parca[1], WebNavigationResult.Success));
                break;
            case "show":
                break;
            default:
                throw new FormatException();
        }
    }

    static void Dokun(object hedef)
    {
        switch (hedef)
        {
            case Button b when b.IsEnabled: ((IButtonController)b).SendClicked(); break;
            case ToolbarItem t: ((IMenuItemController)t).Activate(); break;
            case View v when v.IsEnabled:
                // Only the recognizer's Command runs. Its Tapped event is not raised, unlike a
                // real tap in MAUI, which raises both.
                foreach (var tap in v.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.Command?.Execute(tap.CommandParameter);
                break;
            default: Console.WriteLine("(that is disabled)"); break;
        }
    }

    /// <summary>The page a platform shows: a popup over all, else the top page of the navigation.</summary>
    Page UstSayfa()
    {
        if (NavigationExtensions.PopupStack.Count > 0) return NavigationExtensions.PopupStack[^1];
        return AltSayfa();
    }

    Page AltSayfa()
    {
        Page sayfa = pencere.Page;
        if (sayfa.Navigation.ModalStack.Count > 0) sayfa = sayfa.Navigation.ModalStack[^1];
        while (sayfa is NavigationPage np && np.CurrentPage != null) sayfa = np.CurrentPage;
        return sayfa;
    }

    /// <summary>A page on screen is platform-enabled, and the window's alerts stay subscribed.</summary>
    void Goster(Page sayfa)
    {
        sayfa.IsPlatformEnabled = true;
        if (sayfa is NavigationPage np) foreach (var p in np.Navigation.NavigationStack) p.IsPlatformEnabled = true;
        var alertManager = typeof(Window).GetProperty("AlertManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pencere);
        if (alertManager.GetType().GetProperty("Subscription").GetValue(alertManager) == null)
            alertManager.GetType().GetMethod("Subscribe").Invoke(alertManager, null);
    }

    /// <summary>Shows an alert and answers it with its cancel button, the only one the app gives.</summary>
    static Task<bool> Uyari(Page sayfa, AlertArguments uyari)
    {
        Console.WriteLine("ALERT: " + string.Join(" | ", new[] { uyari.Title, uyari.Message }.Where(s => !string.IsNullOrEmpty(s))) + "  [" + (uyari.Cancel ?? uyari.Accept) + "]");
        return Task.FromResult(false);
    }

    /// <summary>Waits until the UI thread has no queued work and no unfinished async handler.</summary>
    void Bekle()
    {
        var saat = Stopwatch.StartNew();
        int sakin = 0;
        while (sakin < 3 && saat.ElapsedMilliseconds < 20000)
        {
            Thread.Sleep(20);
            sakin = ui.Bekleyen == 0 ? sakin + 1 : 0;
        }
        ui.Send(_ =>
        {
            // Android tells the page that leaves the screen and the one that comes on it.
            var alt = AltSayfa();
            // Appearing and Disappearing are sent only here, once a command has settled, and only
            // for the top navigation or modal page, never for a popup. A page pushed and popped
            // within one command gets neither. MAUI sends them as each navigation happens.
            if (alt == gorunen) return;
            gorunen?.SendDisappearing();
            gorunen = alt;
            alt.SendAppearing();
        }, null);
        if (sakin < 3) return;
        while (ui.Bekleyen > 0 && saat.ElapsedMilliseconds < 20000) Thread.Sleep(20);
    }

    /// <summary>Prints the page on top: its title, toolbar, then every visible element in order.</summary>
    void Yazdir()
    {
        var ekran = new StringBuilder();
        ui.Send(_ =>
        {
            numaralar.Clear();
            var sayfa = UstSayfa();
            ekran.AppendLine("────────────────────────────────────────");
            if (sayfa is RGPopup.Maui.Pages.PopupPage) ekran.AppendLine("(popup)");
            else if (NavigationPage.GetHasNavigationBar(sayfa))
            {
                if (!string.IsNullOrEmpty(sayfa.Title)) ekran.AppendLine("== " + sayfa.Title + " ==");
                foreach (var t in sayfa.ToolbarItems) ekran.AppendLine(No(t) + "toolbar: " + t.Text);
            }
            foreach (var e in ((IVisualTreeElement)sayfa).GetVisualChildren()) Gez((Element)e, ekran);
        }, null);
        Console.Write(ekran.ToString());
    }

    string No(object hedef)
    {
        numaralar[numaralar.Count + 1] = hedef;
        return "[" + numaralar.Count + "] ";
    }

    void Gez(Element e, StringBuilder ekran)
    {
        if (e is VisualElement g && !g.IsVisible) return;
        bool dokunulur = e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        switch (e)
        {
            case Label l:
                string metin = Metin(l);
                if (metin != "") ekran.AppendLine((dokunulur ? No(l) + "tap: " : "") + metin);
                return;
            case SfMaskedEntry m:
                ekran.AppendLine(No(m) + "input" + Ipucu(m.Placeholder) + ": " + m.Value);
                return;
            case InputView i:
                ekran.AppendLine(No(i) + "input" + Ipucu((i as Entry)?.Placeholder) + ": " + i.Text + (i.IsEnabled ? "" : " (disabled)"));
                return;
            case DatePicker d:
                ekran.AppendLine(No(d) + "date: " + d.Date?.ToString(d.Format));
                return;
            case Button b:
                ekran.AppendLine(No(b) + "button: " + b.Text + (b.IsEnabled ? "" : " (disabled)"));
                return;
            case Image r:
                ekran.AppendLine((dokunulur ? No(r) + "tap " : "") + "image: " + Kaynak(r.Source));
                return;
            case WebView w:
                ekran.AppendLine("web: " + WebAdresi(w));
                return;
            case ActivityIndicator a:
                if (a.IsRunning) ekran.AppendLine("(loading…)");
                return;
            case ListView liste:
                foreach (var oge in liste.ItemsSource ?? Array.Empty<object>())
                {
                    var hucre = (ViewCell)liste.ItemTemplate.CreateContent();
                    hucre.BindingContext = oge;
                    Gez(hucre.View, ekran);
                }
                return;
        }
        if (dokunulur)
        {
            ekran.AppendLine(No(e) + "tap: " + string.Join(" ", Gorunumler(e).OfType<Label>().Select(Metin).Where(s => s != "")));
            return;
        }
        var cocuklar = ((IVisualTreeElement)e).GetVisualChildren().Cast<Element>();
        if (e is Grid) cocuklar = cocuklar.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c));
        foreach (var c in cocuklar) Gez(c, ekran);
    }

    static IEnumerable<Element> Gorunumler(Element e) =>
        ((IVisualTreeElement)e).GetVisualChildren().Cast<Element>().SelectMany(c => Gorunumler(c).Prepend(c));

    /// <summary>A label's text without icon-font glyphs (private use area), which a terminal cannot show.</summary>
    static string Metin(Label l)
    {
        string metin = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text ?? "";
        return new string(metin.Where(c => c < '\uE000' || c > '\uF8FF').ToArray()).Replace('\n', ' ').Trim();
    }

    static string Ipucu(string yer) => string.IsNullOrEmpty(yer) ? "" : " (" + yer + ")";

    static string Kaynak(ImageSource kaynak) => kaynak switch
    {
        UriImageSource u => u.Uri?.ToString(),
        FileImageSource f => f.File,
        _ => "",
    };

    string WebAdresi(WebView web)
    {
        if (adresler.TryGetValue(web, out var adres)) return adres;
        if (web.Source is UrlWebViewSource url) return url.Url;
        if (web.Source is not HtmlWebViewSource html) return "";
        var form = Regex.Match(html.Html, "<form action=\"([^\"]*)\"");
        var alanlar = Regex.Matches(html.Html, "name=\"(\\w+)\" value=\"([^\"]*)\"")
            .Select(m => "\n     " + m.Groups[1].Value + " = " + HttpUtility.HtmlDecode(m.Groups[2].Value));
        return "page posting a form to " + form.Groups[1].Value + string.Concat(alanlar);
    }

    static void Kur(Type tip, string alan, object uygulama) =>
        tip.GetField(alan, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, uygulama);

    /// <summary>The window's platform part: it only gives the window a MauiContext.</summary>
    sealed class PencereHandler : ElementHandler<IWindow, object>
    {
        public PencereHandler() : base(new PropertyMapper<IWindow, PencereHandler>()) { }
        protected override object CreatePlatformElement() => new object();
    }

    /// <summary>The app's services, with the phone's alert dialog under MAUI's key for it.</summary>
    sealed class TelefonServisleri(IServiceProvider uygulama, Func<Page, AlertArguments, Task<bool>> uyari) : IKeyedServiceProvider
    {
        public object GetService(Type tip) => uygulama.GetService(tip);

        public object GetKeyedService(Type tip, object anahtar) =>
            anahtar as string == "Microsoft.Maui.Controls.DisplayAlert" ? uyari : (uygulama as IKeyedServiceProvider)?.GetKeyedService(tip, anahtar);

        public object GetRequiredKeyedService(Type tip, object anahtar) =>
            GetKeyedService(tip, anahtar) ?? throw new InvalidOperationException("No service for " + tip);
    }

    /// <summary>
    /// The phone's UI thread. It counts queued work and unfinished async void handlers (which tell
    /// their SynchronizationContext when they start and end), so the phone knows when the app is idle.
    /// </summary>
    sealed class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> kuyruk = new();
        readonly Thread thread;
        int bekleyen;

        public UiThread()
        {
            thread = new Thread(Dongu) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public int Bekleyen => Volatile.Read(ref bekleyen);
        public bool UzerindeMi => Thread.CurrentThread == thread;

        void Dongu()
        {
            SetSynchronizationContext(this);
            foreach (var (gorev, durum) in kuyruk.GetConsumingEnumerable())
            {
                try { gorev(durum); }
                catch (Exception ex) { Console.WriteLine("[app crashed] " + ex); }
                finally { Interlocked.Decrement(ref bekleyen); }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref bekleyen);
            kuyruk.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (UzerindeMi) { d(state); return; }
            using var bitti = new ManualResetEventSlim();
            Post(_ => { try { d(state); } finally { bitti.Set(); } }, null);
            bitti.Wait();
        }

        public override void OperationStarted() => Interlocked.Increment(ref bekleyen);
        public override void OperationCompleted() => Interlocked.Decrement(ref bekleyen);
        public override SynchronizationContext CreateCopy() => this;
    }

    sealed class UiDispatcher(UiThread ui) : IDispatcher, IDispatcherProvider
    {
        public bool IsDispatchRequired => !ui.UzerindeMi;
        public bool Dispatch(Action action) { ui.Post(_ => action(), null); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) { Task.Delay(delay).ContinueWith(_ => Dispatch(action)); return true; }
        /// <summary>
        /// The app can get no timer: CreateTimer throws here, while MAUI's dispatcher returns a
        /// working IDispatcherTimer.
        /// </summary>
        public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
        public IDispatcher GetForCurrentThread() => this;
    }

    sealed class Internet : IConnectivity
    {
        public NetworkAccess NetworkAccess { get; set; }
        /// <summary>
        /// This stub lists WiFi even while NetworkAccess is None. On Android, MAUI lists only the
        /// profiles of connected networks.
        /// </summary>
        public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public void Degistir(bool acik)
        {
            NetworkAccess = acik ? NetworkAccess.Internet : NetworkAccess.None;
            Console.WriteLine("[internet " + (acik ? "on]" : "off]"));
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
        }
    }

    sealed class Cihaz(DevicePlatform platform) : IDeviceInfo
    {
        public string Model => Android.OS.Build.Model;
        public string Manufacturer => Android.OS.Build.Manufacturer;
        public string Name => "Phone";
        public string VersionString => "14";
        public Version Version => new(14, 0);
        public DevicePlatform Platform => platform;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    sealed class Tercihler : IPreferences
    {
        /// <summary>
        /// Values live only in this object, so every start begins with none. MAUI's Preferences
        /// keeps them in the platform's storage across starts.
        /// </summary>
        readonly ConcurrentDictionary<string, object> degerler = new();

        public bool ContainsKey(string key, string sharedName = null) => degerler.ContainsKey(sharedName + "/" + key);
        public void Remove(string key, string sharedName = null) => degerler.TryRemove(sharedName + "/" + key, out _);
        public void Clear(string sharedName = null) { foreach (var k in degerler.Keys.Where(k => k.StartsWith(sharedName + "/"))) degerler.TryRemove(k, out _); }
        /// <summary>
        /// Set stores a value of any T without checking its type. MAUI's Preferences throws for
        /// types it cannot store.
        /// </summary>
        public void Set<T>(string key, T value, string sharedName = null) => degerler[sharedName + "/" + key] = value;
        public T Get<T>(string key, T defaultValue, string sharedName = null) =>
            degerler.TryGetValue(sharedName + "/" + key, out var deger) ? (T)deger : defaultValue;
    }

    sealed class Paylasim : IShare
    {
        public Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine("[share] " + request.Title + ": " + request.Text + (request.Uri == null ? "" : " " + request.Uri));
            return Task.CompletedTask;
        }

        /// <summary>
        /// File shares do nothing and print nothing. MAUI opens the system share sheet with the
        /// files.
        /// </summary>
        public Task RequestAsync(ShareFileRequest request) => Task.CompletedTask;
        public Task RequestAsync(ShareMultipleFilesRequest request) => Task.CompletedTask;
    }

    sealed class Harita : IMap
    {
        public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options)
        {
            Console.WriteLine($"[map] {options?.NavigationMode} directions to {latitude.ToString(System.Globalization.CultureInfo.InvariantCulture)}, {longitude.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// A placemark is neither opened nor printed, and TryOpenAsync with one gives false. MAUI
        /// opens the map app at the placemark.
        /// </summary>
        public Task OpenAsync(Placemark placemark, MapLaunchOptions options) => Task.CompletedTask;
        /// <summary>
        /// For coordinates, TryOpenAsync always gives true after printing the same line as
        /// OpenAsync. On a real phone it gives false when no map app can open them.
        /// </summary>
        public Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options) { OpenAsync(latitude, longitude, options); return Task.FromResult(true); }
        public Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options) => Task.FromResult(false);
    }

    sealed class Arayici : IPhoneDialer
    {
        public bool IsSupported => true;
        public void Open(string number) => Console.WriteLine("[dialer] calling " + number);
    }
}

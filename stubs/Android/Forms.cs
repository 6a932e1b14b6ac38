// Stands in for Xamarin.Forms.Platform.Android: Forms.Init gives Xamarin.Forms what the Android
// platform gives it (Device.PlatformServices, Device.Info, the system resources provider), so pages,
// bindings and `new Application` work without a screen; FormsAppCompatActivity.LoadApplication keeps
// the app, starts it and shows its main page (for a Shell, builds the current page) as the
// platform's renderers would.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Neither argument is read here: the idiom is fixed to phone, and the screen, theme and
        /// resources come from the classes below, where Xamarin.Forms on Android takes them from
        /// the activity's context and configuration.
        /// </summary>
        public static void Init(Android.Content.Context activity, Bundle bundle)
        {
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(Array.Empty<string>());
            Device.Info = new ИнформацияОбУстройстве();
            Device.PlatformServices = new ПлатформенныеСлужбы();
            DependencyService.Register<ISystemResourcesProvider, СистемныеРесурсы>();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            application.SendStart();
            if (application.MainPage is Shell shell)
            {
                shell.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Shell.CurrentState))
                        Показать(shell);
                };
                Показать(shell);
            }
            else
            {
                application.MainPage?.SendAppearing();
            }
        }

        /// <summary>What Shell's renderer does for the section shown: builds its page and makes it appear.</summary>
        static void Показать(Shell shell)
        {
            if (shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController содержимое && содержимое.Page == null)
            {
                содержимое.GetOrCreateContent();
                shell.CurrentPage?.SendAppearing();
            }
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement NewElement { get; }
        public TElement OldElement { get; }
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.View where TElement : VisualElement
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use VisualElementRenderer(Context) instead.")]
        public VisualElementRenderer() { }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }

    /// <summary>A phone of 360 x 640 points at 3 pixels a point.</summary>
    class ИнформацияОбУстройстве : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>The styles Android offers under Device.Styles' keys.</summary>
    class СистемныеРесурсы : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var словарь = new ResourceDictionary();
            void Стиль(string ключ, double размер) =>
                словарь[ключ] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = размер } } };
            Стиль(Device.Styles.TitleStyleKey, 24);
            Стиль(Device.Styles.SubtitleStyleKey, 16);
            Стиль(Device.Styles.BodyStyleKey, 16);
            Стиль(Device.Styles.CaptionStyleKey, 12);
            Стиль(Device.Styles.ListItemTextStyleKey, 16);
            Стиль(Device.Styles.ListItemDetailTextStyleKey, 14);
            return словарь;
        }
    }

    /// <summary>
    /// The one thread of the stand-in is its main thread: actions run at once, timers tick on the
    /// thread pool. Android's named font sizes; no native views, browser or isolated store.
    /// </summary>
    class ПлатформенныеСлужбы : IPlatformServices
    {
        /// <summary>
        /// Both values are fixed in this stub, where Android compares the calling thread's looper
        /// with the main looper and reads the theme from the device's night-mode setting.
        /// </summary>
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The action runs synchronously on the caller's thread before this returns, unlike
        /// Android, which posts it to the main looper to run later.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new Тикер();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var ответ = await new HttpClient().GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return ответ.IsSuccessStatusCode ? await ответ.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated store off the phone");

        /// <summary>
        /// Does nothing in this stub, where Android starts an activity to view the address.
        /// </summary>
        public void OpenUriAction(Uri uri) { }

        /// <summary>Timers that run, kept so the collector doesn't end them.</summary>
        static readonly System.Collections.Generic.HashSet<Timer> Таймеры = new System.Collections.Generic.HashSet<Timer>();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer таймер = null;
            таймер = new Timer(_ =>
            {
                if (!callback())
                {
                    lock (Таймеры) Таймеры.Remove(таймер);
                    таймер.Dispose();
                }
            }, null, Timeout.InfiniteTimeSpan, interval);
            lock (Таймеры) Таймеры.Add(таймер);
            таймер.Change(interval, interval);
        }

        public void QuitApplication() { }

        /// <summary>
        /// Always an all-zero size request in this stub, where Android measures the element's
        /// native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    /// <summary>Animation frames every 16 ms on a timer.</summary>
    class Тикер : Ticker
    {
        private Timer таймер;

        protected override void EnableTimer() =>
            таймер = new Timer(_ => SendSignals(), null, 16, 16);

        protected override void DisableTimer()
        {
            таймер?.Dispose();
            таймер = null;
        }
    }
}

// Stands in for the phone's Xamarin.Forms platform (what Forms.Init sets up on a device): the main
// thread's loop, timers, the animation ticker, named sizes and system resources, with no renderer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// The phone's main thread: a queue of actions run by whoever drives the phone. As the thread's
    /// SynchronizationContext it also receives the continuations of awaits made on it.
    /// </summary>
    public sealed class PhoneLoop : SynchronizationContext
    {
        readonly Queue<(Action run, bool timer)> queue = new Queue<(Action, bool)>();
        readonly List<Exception> crashes = new List<Exception>();

        /// <summary>How long the loop must stay quiet (no work, no request in flight) to count as idle.</summary>
        public TimeSpan Settle { get; set; } = TimeSpan.FromMilliseconds(700);

        /// <summary>The longest one RunUntilIdle waits (against apps that never go quiet).</summary>
        public TimeSpan MaxWait { get; set; } = TimeSpan.FromSeconds(60);

        public void Post(Action run, bool timer = false)
        {
            lock (queue)
            {
                queue.Enqueue((run, timer));
                Monitor.PulseAll(queue);
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs queued work until nothing has come for Settle and no HTTP request is in flight.
        /// Ticks of timers run meanwhile without counting as work. Calls idle() whenever the queue drains.</summary>
        public void RunUntilIdle(Action idle)
        {
            var old = Current;
            SetSynchronizationContext(this);
            try
            {
                var clock = Stopwatch.StartNew();
                var quietSince = TimeSpan.Zero;
                while (clock.Elapsed < MaxWait)
                {
                    (Action run, bool timer) item = default;
                    lock (queue)
                    {
                        if (queue.Count > 0)
                            item = queue.Dequeue();
                    }
                    if (item.run != null)
                    {
                        try { item.run(); }
                        catch (Exception e) { crashes.Add(e); }
                        if (!item.timer)
                            quietSince = clock.Elapsed;
                        continue;
                    }
                    try { idle(); }
                    catch (Exception e) { crashes.Add(e); }
                    if (HttpWatch.InFlight > 0)
                        quietSince = clock.Elapsed;
                    var left = Settle - (clock.Elapsed - quietSince);
                    if (left <= TimeSpan.Zero)
                        break;
                    lock (queue)
                    {
                        if (queue.Count == 0)
                            Monitor.Wait(queue, left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(old);
            }
        }

        /// <summary>Exceptions that escaped the app's code on the loop since the last call.</summary>
        public List<Exception> TakeCrashes()
        {
            var taken = new List<Exception>(crashes);
            crashes.Clear();
            return taken;
        }
    }

    /// <summary>Counts HTTP requests in flight in this process (from HttpClient's diagnostic events).</summary>
    sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static int inFlight;
        static IDisposable subscription;

        public static int InFlight => Volatile.Read(ref inFlight);

        public static void Start() => subscription ??= DiagnosticListener.AllListeners.Subscribe(new HttpWatch());

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this, (name, a, b) => true);
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref inFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref inFlight);
        }

        public void OnCompleted() { }

        public void OnError(Exception error) { }
    }

    /// <summary>Xamarin.Forms' platform services on the phone's loop.</summary>
    sealed class PhonePlatformServices : IPlatformServices
    {
        public const string Platform = "Android";
        readonly PhoneLoop loop;

        public PhonePlatformServices(PhoneLoop loop) => this.loop = loop;

        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Platform;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(action);

        public Ticker CreateTicker() => new PhoneTicker(loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => GetHash(input);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20,
            NamedSize.Header => 22, NamedSize.Title => 20, NamedSize.Subtitle => 16, NamedSize.Caption => 12,
            _ => 14,
        };

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneIsolatedStorage();

        public void OpenUriAction(Uri uri) => Console.WriteLine("[phone] open: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var done = false;
            Timer timer = null;
            timer = new Timer(_ => loop.Post(() =>
            {
                if (done)
                    return;
                done = !callback();
                if (done)
                    timer.Dispose();
            }, timer: true), null, interval, interval);
        }

        public void QuitApplication() => Console.WriteLine("[phone] the app quits");

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>Animations jump to their end at the next tick of the loop.</summary>
    sealed class PhoneTicker : Ticker
    {
        readonly PhoneLoop loop;
        Timer timer;

        public PhoneTicker(PhoneLoop loop) => this.loop = loop;

        protected override void EnableTimer() => timer = new Timer(_ => loop.Post(SendFinish, timer: true), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>A phone screen of 360 x 780 device-independent units.</summary>
    sealed class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(360, 780);

        public override double ScalingFactor => 3;
    }

    /// <summary>The platform's own resources (none beyond the app's).</summary>
    sealed class PhoneResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}

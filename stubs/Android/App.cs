// Stands in for Android.App and Android.App.Job of Mono.Android: Application, Activity, Service,
// Instrumentation (runs an activity's OnCreate as the system does), notifications kept by the
// NotificationManager, PendingIntent, and a JobScheduler that runs a periodic job on a timer.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Application : Context
    {
        /// <summary>The application's context.</summary>
        public static Context Context { get; } = new Application();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }

        /// <summary>The layout shown; the stand-in inflates no views.</summary>
        public int ContentView { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        internal void ВызватьOnCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void SetContentView(int layoutResID) => ContentView = layoutResID;

        /// <summary>Null: no view is inflated off the phone.</summary>
        public T FindViewById<T>(int id) where T : Android.Views.View => null;
    }

    public class Instrumentation : Java.Lang.Object
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            activity.Intent = activity.Intent ?? new Intent(Application.Context, activity.GetType());
            activity.ВызватьOnCreate(icicle);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public string Permission { get; set; }
        public bool Enabled { get; set; }
        public bool DirectBootAware { get; set; }
        public bool IsolatedProcess { get; set; }
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        RedeliverIntent = 3,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    public abstract class Service : Context
    {
        public Notification ForegroundNotification { get; private set; }

        public virtual void OnCreate() { }

        /// <summary>
        /// Returns NotSticky, whereas Android's default implementation returns Sticky.
        /// </summary>
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.NotSticky;

        public virtual void OnTaskRemoved(Intent rootIntent) { }

        public abstract IBinder OnBind(Intent intent);

        /// <summary>
        /// Only records the notification: nothing is posted to the NotificationManager and the
        /// service is not promoted, unlike Android, which shows the notification.
        /// </summary>
        public void StartForeground(int id, Notification notification) => ForegroundNotification = notification;
    }

    public enum NotificationImportance
    {
        Low = 2,
        Max = 5,
    }

    public enum NotificationPriority
    {
        Default = 0,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public bool ShowBadge { get; private set; }
        public bool Lights { get; private set; }
        public bool Vibration { get; private set; }
        public long[] VibrationPattern { get; private set; }

        public void SetShowBadge(bool showBadge) => ShowBadge = showBadge;
        public void EnableLights(bool lights) => Lights = lights;
        public void EnableVibration(bool vibration) => Vibration = vibration;
        public void SetVibrationPattern(long[] pattern) => VibrationPattern = pattern;
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public int Number { get; internal set; }
        public int SmallIcon { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public bool Ongoing { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification уведомление;

            public Builder(Context context, string channelId) => уведомление = new Notification { ChannelId = channelId };

            public Builder SetSmallIcon(int icon) { уведомление.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { уведомление.Title = title; return this; }
            public Builder SetContentText(string text) { уведомление.Text = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { уведомление.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { уведомление.ContentIntent = intent; return this; }
            /// <summary>
            /// Returns the same Notification on each call, where Android builds a new one.
            /// </summary>
            public Notification Build() => уведомление;
        }
    }

    /// <summary>Keeps the channels made and the notifications posted, by id.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();
        public Dictionary<int, Notification> Posted { get; } = new Dictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Channels) Channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification)
        {
            lock (Posted) Posted[id] = notification;
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 0x4000000,
        UpdateCurrent = 0x8000000,
        OneShot = 0x40000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        internal PendingIntent(Intent intent) => Intent = intent;

        /// <summary>The intent started when the notification is tapped.</summary>
        public Intent Intent { get; }

        /// <summary>
        /// Ignores the context, request code and flags and makes a new PendingIntent on each call,
        /// whereas Android returns a token shared by equal intents and applies the flags.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }
}

namespace Android.App.Job
{
    public sealed class JobParameters : Java.Lang.Object
    {
        internal JobParameters(int jobId) => JobId = jobId;

        public int JobId { get; }
    }

    public abstract class JobService : Service
    {
        public abstract bool OnStartJob(JobParameters @params);

        public abstract bool OnStopJob(JobParameters @params);

        /// <summary>
        /// Does nothing, so wantsReschedule is ignored; on Android this tells the scheduler the job
        /// is done.
        /// </summary>
        public void JobFinished(JobParameters @params, bool wantsReschedule) { }

        public sealed override IBinder OnBind(Intent intent) => null;
    }

    public sealed class JobInfo : Java.Lang.Object
    {
        private JobInfo() { }

        public int Id { get; private set; }
        public ComponentName Service { get; private set; }
        public long IntervalMillis { get; private set; }
        public bool IsPersisted { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly JobInfo задание = new JobInfo();

            public Builder(int jobId, ComponentName jobService)
            {
                задание.Id = jobId;
                задание.Service = jobService;
            }

            public Builder SetPeriodic(long intervalMillis) { задание.IntervalMillis = intervalMillis; return this; }
            public Builder SetPersisted(bool isPersisted) { задание.IsPersisted = isPersisted; return this; }
            public JobInfo Build() => задание;
        }
    }

    /// <summary>Runs each scheduled job every period on a timer; scheduling an id again replaces the job.</summary>
    public sealed class JobScheduler : Java.Lang.Object
    {
        public const int ResultSuccess = 1;

        private readonly Dictionary<int, (JobInfo Задание, Timer Таймер)> задания = new Dictionary<int, (JobInfo, Timer)>();

        public int Schedule(JobInfo job)
        {
            var период = TimeSpan.FromMilliseconds(job.IntervalMillis);
            var таймер = new Timer(_ =>
            {
                // A fresh service runs each job with no OnCreate call and its OnStartJob result
                // ignored, where Android calls OnCreate on a newly created service.
                var служба = (JobService)Activator.CreateInstance(job.Service.Type);
                служба.OnStartJob(new JobParameters(job.Id));
            }, null, период, период);
            lock (задания)
            {
                if (задания.TryGetValue(job.Id, out var прежнее))
                {
                    прежнее.Таймер.Dispose();
                }
                задания[job.Id] = (job, таймер);
            }
            return ResultSuccess;
        }
    }
}

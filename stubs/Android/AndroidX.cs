// Stands in for AndroidX.Core.App (Xamarin.AndroidX.Core): NotificationCompat.Builder builds an
// Android.App.Notification, NotificationManagerCompat posts it through the context's
// NotificationManager, TaskStackBuilder gives the PendingIntent of the last intent added.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public const int DefaultLights = 4;

        public class Builder : Java.Lang.Object
        {
            private readonly Notification уведомление;

            public Builder(Context context, string channelId) => уведомление = new Notification { ChannelId = channelId };

            public int Defaults { get; private set; }
            public int Priority { get; private set; }
            public Android.Net.Uri Sound { get; private set; }
            public Android.Graphics.Bitmap LargeIcon { get; private set; }
            public long[] Vibrate { get; private set; }

            public Builder SetAutoCancel(bool autoCancel) { уведомление.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { уведомление.ContentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { уведомление.Title = title; return this; }
            public Builder SetContentText(string text) { уведомление.Text = text; return this; }
            public Builder SetNumber(int number) { уведомление.Number = number; return this; }
            public Builder SetSmallIcon(int icon) { уведомление.SmallIcon = icon; return this; }
            public Builder SetChannelId(string channelId) { уведомление.ChannelId = channelId; return this; }
            public Builder SetOngoing(bool ongoing) { уведомление.Ongoing = ongoing; return this; }
            /// <summary>
            /// Sound, defaults, large icon, vibration and priority stay on this builder and never
            /// reach the Notification built, unlike AndroidX, which applies them.
            /// </summary>
            public Builder SetSound(Android.Net.Uri sound) { Sound = sound; return this; }
            public Builder SetDefaults(int defaults) { Defaults = defaults; return this; }
            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) { LargeIcon = icon; return this; }
            public Builder SetVibrate(long[] pattern) { Vibrate = pattern; return this; }
            public Builder SetPriority(int priority) { Priority = priority; return this; }
            /// <summary>
            /// Returns the same Notification on every call, where AndroidX builds a new one.
            /// </summary>
            public Notification Build() => уведомление;
        }
    }

    public sealed class NotificationManagerCompat
    {
        private readonly NotificationManager менеджер;

        private NotificationManagerCompat(NotificationManager manager) => менеджер = manager;

        public static NotificationManagerCompat From(Context context) =>
            new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));

        public void Notify(int id, Notification notification) => менеджер.Notify(id, notification);
    }

    public sealed class TaskStackBuilder : Java.Lang.Object
    {
        private Intent последний;

        private TaskStackBuilder() { }

        public static TaskStackBuilder Create(Context context) => new TaskStackBuilder();

        /// <summary>The stand-in's activities declare no parents: the stack gains nothing.</summary>
        public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass) => this;

        public TaskStackBuilder AddNextIntent(Intent nextIntent)
        {
            // Keeps only the last intent added, where AndroidX stacks each one.
            последний = nextIntent;
            return this;
        }

        public PendingIntent GetPendingIntent(int requestCode, int flags) =>
            PendingIntent.GetActivity(Android.App.Application.Context, requestCode, последний, (PendingIntentFlags)flags);
    }
}

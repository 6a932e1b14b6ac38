/*
 * Service that refreshes MainWidget once a minute through a self-rescheduling Handler message.
 * OnCreate sends the first UPDATE_MESSAGE, UpdateHandler calls updateWidget, and updateWidget
 * queues the next one. The cycle continues for as long as the service lives. The class also holds
 * helpers for a max-importance channel, a foreground notification and an alarm notification.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;

namespace evdetro.Droid
{
    /// <summary>
    /// Parameterless callback that UpdateHandler invokes for each update message.
    /// </summary>
    public delegate void procedura();

    [Service(Enabled = true, DirectBootAware = true, IsolatedProcess = true)]
    public partial class WidgetService : Service
    {
        internal static int ALARM_DURATION = 300000; //5 минут
        internal static int UPDATE_DURATION = 60000; //1 минута
        private Handler handler;
        private Action runnable;
        private bool isStarted = false;
        private int DELAY_BETWEEN_LOG_MESSAGES = 1000 * 10; // 10 Seconds
        private int NOTIFICATION_SERVICE_ID = 1401;
        private int NOTIFICATION_AlARM_ID = 1402;
        private string NOTIFICATION_CHANNEL_ID = "1403";
        private string NOTIFICATION_CHANNEL_NAME = "MyChannel";
        internal const int UPDATE_MESSAGE = 1000;
        internal UpdateHandler updateHandler;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // If the process is killed, Android restarts the service and redelivers the last
            // intent.
            return StartCommandResult.RedeliverIntent;
        }

        public override void OnTaskRemoved(Intent rootIntent)
        {
            base.OnTaskRemoved(rootIntent);
        }
        public override void OnCreate()
        {
            base.OnCreate();

            // update_fun must be set before the first message is sent; a message handled while it
            // is null would throw.
            updateHandler = new UpdateHandler();
            procedura pr = new procedura(updateWidget);
            updateHandler.update_fun = pr;
            Message message = updateHandler.ObtainMessage();
            message.What = UPDATE_MESSAGE;
            // The first refresh happens UPDATE_DURATION (60000 ms) after creation, not
            // immediately.
            updateHandler.SendMessageDelayed(message, UPDATE_DURATION);
        }

        private void CreateNotificationChannel()
        {
            // On Android 8.0 and later, channel "1403" must exist before either notification
            // helper posts on it.
            NotificationChannel channel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, NOTIFICATION_CHANNEL_NAME, NotificationImportance.Max);
            channel.EnableLights(true);
            channel.EnableVibration(true);
            channel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
            var manager = (NotificationManager)GetSystemService(Context.NotificationService);
            manager.CreateNotificationChannel(channel);
        }

        private void DispatchNotificationThatServiceIsRunning()
        {
            NotificationCompat.Builder notification =
                new NotificationCompat.Builder(this, NOTIFICATION_CHANNEL_ID)
                    .SetDefaults(-1)
                    .SetSmallIcon(2131165294)
                    .SetVibrate(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 })
                    .SetSound(null)
                    .SetChannelId(NOTIFICATION_CHANNEL_ID)
                    .SetPriority((int)NotificationPriority.Default)
                    .SetAutoCancel(false)
                    .SetContentTitle("Mobile")
                    .SetContentText("My service started")
                    .SetOngoing(true);

            NotificationManagerCompat.From(this);
            var n = notification.Build();
            // Promotes the service to the foreground with ongoing notification 1401, which the
            // user cannot swipe away.
            StartForeground(NOTIFICATION_SERVICE_ID, n);
        }

        private void DispatchNotificationThatAlarmIsGenerated(string message)
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            // OneShot lets the pending intent fire only once; ClearTop closes any activities above
            // an existing MainActivity instead of stacking a new one.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent,
                PendingIntentFlags.OneShot);

            Notification.Builder notification =
                new Notification.Builder(this, NOTIFICATION_CHANNEL_ID)
                    .SetSmallIcon(2131165294)
                    .SetContentTitle("Alarm")
                    .SetContentText(message)
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent);

            var notificationManagerCompat = (NotificationManager)GetSystemService(NotificationService);
            // The ID is fixed at 1402, so a new alarm replaces the previous one.
            notificationManagerCompat.Notify(NOTIFICATION_AlARM_ID, notification.Build());
        }

        public void updateWidget()
        {
            var te = KlientDB.ConnectParam.ПолучитьКоличествоСообщений().ToString();
            Intent intentIcon = new Intent(this, typeof(MainWidget));
            intentIcon.SetAction(INI.NameEVENT + "UPDATE");

            // MainWidget gets the action NameEVENT + "UPDATE", the same one UpdateWidgetJOB sends.
            SendBroadcast(intentIcon);

            Message message = updateHandler.ObtainMessage();
            message.What = UPDATE_MESSAGE;
            // Re-arming here keeps the one-minute cycle going; if anything above throws, no
            // further message is queued and the cycle stops.
            updateHandler.SendMessageDelayed(message, UPDATE_DURATION);
        }

        /// <summary>
        /// Built with Handler's parameterless constructor, so it uses the looper of the thread that
        /// creates it. OnCreate runs on the main thread, so updates run there.
        /// </summary>
        [Obsolete]
        internal class UpdateHandler : Handler
        {
            public procedura update_fun;
            public override void HandleMessage(Message msg)
            {
                // Other message codes are ignored.
                if (msg.What == WidgetService.UPDATE_MESSAGE)
                {
                    update_fun();
               }
            }
        }
    }
}

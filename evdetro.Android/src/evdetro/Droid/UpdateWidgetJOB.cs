/*
 * JobService that, on each scheduled run, makes sure the notification channels exist, asks
 * KlientDB for the new-message count, and turns the result into a notification and a MainWidget
 * refresh. OnStartJob hands the work to a thread-pool task and reports completion itself with
 * JobFinished. SS also reaches the static ВывестиСобытие and ВывестиМаркер, and both post under
 * the single ID INI.НомерКанала, so each notification replaces the previous one. ТипОповещения
 * selects the channel: 2 gives Channel_ID0, 1 gives Channel_ID1, anything else gives Channel_ID.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;

namespace evdetro.Droid
{
    [Service(Name = "Politic.WidgetJob", Permission = "android.permission.BIND_JOB_SERVICE")]

    public class UpdateWidgetJOB : JobService
    {

        public UpdateWidgetJOB() { }

        #region Override

        /// <summary>
        /// Copied from the job parameters so that Update's log entries can name the run.
        /// </summary>
        private int JobId;

        public override bool OnStartJob(JobParameters @params)
        {
            JobId = @params.JobId;
            Task.Run(async () =>
            {
                // Update is async void with no await, so it runs to completion before JobFinished
                // is called.
                Update();
                JobFinished(@params, false);
            });
            // Returning true tells the scheduler that the work continues on the task; JobFinished
            // with false marks it done without rescheduling.
            return true;
            }


        public override bool OnStopJob(JobParameters @params)
        {
            // A job stopped early is not rescheduled.
            return false;
        }

        public string СтароеКоличество { get; set; }

        public async void Update()
        {
            // Separate try blocks: a channel setup failure is logged and the count refresh still
            // runs.
            try
            {
                evdetro.Data.Логи.Добавить("OnStartJob", "Update", "Отправка запроса на обновление", JobId.ToString());
                
                var ss = new SS();
                ss.УстановитьКаналУведомлений();
            }
            catch (Exception exception)
            {
                evdetro.Data.Логи.Добавить("OnStartJob", "Update", "ОШИБКА УстановитьКаналУведомлений", exception.Message);
            }

            try
            {
                evdetro.Data.Логи.Добавить("OnStartJob", "Update", "ОбновитьКоличествоНовыхСообщения", JobId.ToString());
                // The result feeds ВывестиСобытие, which posts nothing when ТипОповещения is 0.
                var te = KlientDB.API.ConnectSQLite.ОбновитьКоличествоНовыхСообщения(false);
                ВывестиСобытие(te);
            }
            catch (Exception exception)
            {
                evdetro.Data.Логи.Добавить("OnStartJob", "Update", "ОШИБКА ОбновитьКоличествоНовыхСообщения", exception.Message);
            }
        }

        /// <summary>
        /// Explicit broadcast to MainWidget; the action string is the only payload.
        /// </summary>
        public static void ОтправитьСообщение(string сообщение)
        {
            Intent intentIcon = new Intent(Application.Context, typeof(MainWidget));
            intentIcon.SetAction(сообщение);
            Application.Context.SendBroadcast(intentIcon);
        }

        /// <summary>
        /// Unlike ВывестиСобытие, this posts even when ТипОповещения is 0, and always silently,
        /// because the sound is cleared for every type.
        /// </summary>
        public static void ВывестиМаркер(KlientDB.API.ОтветоличествоНовыхСообщений данные)
        {
            evdetro.Data.Логи.Добавить("UpdateWidgetJOB", "ВывестиМаркер", "Начало", данные.Количество.ToString());

            Bundle bundle = new Bundle();
            bundle.PutInt("count", данные.Количество);
            // The count travels as the "count" extra. The task stack adds MainActivity's parent
            // activities, so Back leads up the hierarchy.
            Intent resultIntent = new Intent(Application.Context, typeof(MainActivity));
            resultIntent.PutExtras(bundle);
            AndroidX.Core.App.TaskStackBuilder stackBuilder = AndroidX.Core.App.TaskStackBuilder.Create(Application.Context);
            stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(MainActivity)));
            stackBuilder.AddNextIntent(resultIntent);
            try
            {
                // Request code 0 with UpdateCurrent reuses one pending intent and replaces its
                // extras, so a tap delivers the latest count. Immutable is required from Android
                // 12.
                PendingIntent resultPendingIntent = stackBuilder.GetPendingIntent(0, (int)(PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable));
                int icon = 2131165296;
                string channel = INI.Channel_ID;
                if (данные.ТипОповещения == 2)
                {
                    channel = INI.Channel_ID0;
                }
                else if (данные.ТипОповещения == 1)
                {
                    channel = INI.Channel_ID1;
                }
                AndroidX.Core.App.NotificationCompat.Builder builder = new AndroidX.Core.App.NotificationCompat.Builder(Application.Context, channel);

                builder.SetAutoCancel(true)
                       .SetContentIntent(resultPendingIntent)
                       .SetContentTitle("Новых сообщений: " + данные.Количество)
                       .SetNumber(данные.Количество)
                       .SetSmallIcon(icon)
                       .SetSound(null);

                // Type 1 keeps only the lights default and, with a count of 0, an empty title;
                // other types get the large icon.
                if (данные.ТипОповещения == 1)
                {
                    builder.SetDefaults((int)AndroidX.Core.App.NotificationCompat.DefaultLights);
                    if (данные.Количество == 0)
                    {
                        builder.SetContentTitle("");
                    }
                }
                else
                {
                    builder.SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, 2131165294));
                }
                AndroidX.Core.App.NotificationManagerCompat Manager = AndroidX.Core.App.NotificationManagerCompat.From(Application.Context);

                Manager.Notify(INI.НомерКанала, builder.Build());
            }
            catch (Exception exception)
            {
                evdetro.Data.Логи.Добавить("UpdateWidgetJOB", "ВывестиМаркер", "ошибка", exception.Message);
            }
            // This has its own try block, so the widget is told to update even if the notification
            // failed.
            try
            {
                ОтправитьСообщение(INI.NameEVENT + "UPDATE");
            }
            catch (Exception exception)
            {
                evdetro.Data.Логи.Добавить("OnStartJob", "Update", "ОШИБКА ОтправитьСообщение", exception.Message);
            }
        }
        public static void ВывестиСобытие(KlientDB.API.ОтветоличествоНовыхСообщений данные)
        {
            evdetro.Data.Логи.Добавить("UpdateWidgetJOB", "ВывестиСобытие", "Начало", данные.Количество.ToString());

            // Type 0 means no alert: nothing is posted and the widget is not signalled.
            if (данные.ТипОповещения == 0) { return; }
            Bundle bundle = new Bundle();
            bundle.PutInt("count", данные.Количество);
            Intent resultIntent = new Intent(Application.Context, typeof(MainActivity));
            resultIntent.PutExtras(bundle);
            AndroidX.Core.App.TaskStackBuilder stackBuilder = AndroidX.Core.App.TaskStackBuilder.Create(Application.Context);
            stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(MainActivity)));
            stackBuilder.AddNextIntent(resultIntent);
            try
            {
                PendingIntent resultPendingIntent = stackBuilder.GetPendingIntent(0, (int)(PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable));
                int icon = 2131165296;
                string channel = INI.Channel_ID;
                // Example: ТипОповещения 2 with Количество 5 posts on Channel_ID0, titled "Новых
                // сообщений: 5", with number 5 and the large icon.
                if (данные.ТипОповещения == 2)
                {
                    channel = INI.Channel_ID0;
                }
                else if (данные.ТипОповещения == 1)
                {
                    channel = INI.Channel_ID1;
                }
                AndroidX.Core.App.NotificationCompat.Builder builder = new AndroidX.Core.App.NotificationCompat.Builder(Application.Context, channel);

                evdetro.Data.Логи.Добавить("UpdateWidgetJOB", "ВывестиСобытие", "Канал", channel);
                builder.SetAutoCancel(true)
                       .SetDefaults(41)
                       .SetContentIntent(resultPendingIntent)
                       .SetContentTitle("Новых сообщений: " + данные.Количество)
                       .SetNumber(данные.Количество)
                       .SetSmallIcon(icon);

                // Type 1 clears the sound and replaces the defaults set above with lights only.
                if (данные.ТипОповещения == 1)
                {
                    evdetro.Data.Логи.Добавить("UpdateWidgetJOB", "ВывестиСобытие", "ТипОповещения",данные.ТипОповещения.ToString());
                    builder.SetSound(null);
                    builder.SetDefaults((int)AndroidX.Core.App.NotificationCompat.DefaultLights);
                    if (данные.Количество == 0)
                    {
                        builder.SetContentTitle("");
                    }
                }
                else
                {
                    builder.SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, 2131165294));
                }

                AndroidX.Core.App.NotificationManagerCompat Manager = AndroidX.Core.App.NotificationManagerCompat.From(Application.Context);

                Manager.Notify(INI.НомерКанала, builder.Build());

                // This is nested inside the outer try, so the widget broadcast is skipped when
                // building or posting the notification throws.
                try
                {
                    ОтправитьСообщение(INI.NameEVENT + "UPDATE");
                }
                catch (Exception exception)
                {
                    evdetro.Data.Логи.Добавить("OnStartJob", "Update", "ОШИБКА ОтправитьСообщение", exception.Message);
                }
            }
            catch (Exception exception)
            {
                evdetro.Data.Логи.Добавить("UpdateWidgetJOB", "ВывестиСобытие", "ошибка", exception.Message);
            }
        }
    }
    #endregion
}

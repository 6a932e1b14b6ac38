using Android.App.Job;
using Android.Content;

namespace evdetro.Droid
{
    /// <summary>
    /// Виджет со счётчиком новых сообщений
    /// </summary>
    [BroadcastReceiver(Label = "Новые сообщения", Exported = false)]
    public class MainWidget : BroadcastReceiver
    {
        /// <summary>
        /// Что показывает виджет: количество новых сообщений
        /// </summary>
        public static string Надпись { get; private set; } = "";

        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action == INI.NameEVENT + "UPDATE" || intent.Action == INI.NameEVENT + "DATAUPDATE")
            {
                Надпись = KlientDB.ConnectParam.ПолучитьКоличествоСообщений().ToString();
            }
        }

        /// <summary>
        /// Запустить периодическое обновление счётчика (UpdateWidgetJOB)
        /// </summary>
        /// <param name="ИД">номер задания</param>
        /// <param name="Период">период в миллисекундах</param>
        /// <param name="Постоянно">сохранить задание после перезагрузки</param>
        public static void ЗапускJOBS(Context context, int ИД, long Период, bool Постоянно)
        {
            var служба = new ComponentName(context, Java.Lang.Class.FromType(typeof(UpdateWidgetJOB)));
            var задание = new JobInfo.Builder(ИД, служба)
                .SetPeriodic(Период)
                .SetPersisted(Постоянно)
                .Build();

            var планировщик = (JobScheduler)context.GetSystemService(Context.JobSchedulerService);
            планировщик.Schedule(задание);
        }
    }
}

/*
 * Runs after a normal or locked boot to restore notification state. It logs the action, prepares
 * the channel and badge counter through SS, refreshes the new-message count from SQLite and shows
 * the persistent event when an alert type is set.
 */
using Android.App;
using Android.Content;
using KlientDB.API;
using System;

namespace evdetro.Droid;

// Показывать информер
[BroadcastReceiver(Exported = true, Enabled = true)]
[IntentFilter(new[] { Intent.ActionBootCompleted, Intent.ActionLockedBootCompleted })]
public class BootReceiver : BroadcastReceiver
{
    public override void OnReceive(Context context, Intent intent)
    {
        Data.Логи.Добавить(nameof(BootReceiver), nameof(OnReceive), "Action", intent.Action);

        // Each of the following steps uses this single SS object.
        SS ss = new SS();

        //Создать канал нотификаций
        ss.УстановитьКаналУведомлений();

        //Обновить счетчик полоски приложения
        ss.ОбновитьСчетчик();

        ОтветоличествоНовыхСообщений Ответ = ConnectSQLite.ОбновитьКоличествоНовыхСообщения(true);
        // The count is logged so that the result at boot time can be checked later.
        Data.Логи.Добавить(nameof(BootReceiver), nameof(OnReceive), nameof(ConnectSQLite.ОбновитьКоличествоНовыхСообщения), Ответ.Количество.ToString());

        // The whole answer is passed on, so the event can use both the count and the alert type.
        if (Ответ.ТипОповещения != evdetro.Константы.ВариантыОповещенияОНовомСообщении.Нет)
        {
            //Вывести постоянное событие
            ss.ВывестиСобытие(Ответ);
        }



    }
}

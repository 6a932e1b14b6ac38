using System;
using System.Linq;
using System.Threading.Tasks;

namespace KlientDB.API
{
    /// <summary>
    /// Проверка лицензии, ключи шифрования и оформление входа у сервера офиса.
    /// </summary>
    public partial class ConnectSQLite
    {
        public event Шифрование0.Событие Ответ;
        void OnОтвет(string данные, string ошибка)
        {
            Ответ?.Invoke(данные, ошибка);
        }

        /// <summary>
        /// Сервер признает лицензию базы: ответ "Этап 2".
        /// </summary>
        public void ПроверкаЛицензииЭтап1()
        {
            ЗапросWEB.Выполнить("ПроверкаЛицензии", null, OnОтвет);
        }

        /// <summary>
        /// Ключи шифрования базы с сервера: этап 1 записывает Ключ и КлючШ, этап 2 - Ключ1 и КлючШ1.
        /// </summary>
        void ПолучитьКлючи(string суффикс)
        {
            ЗапросWEB.Выполнить("ПолучитьКлючи", null, (данные, ошибка) =>
            {
                var з = ПакетДанных.РазобратьЗаписи(данные).FirstOrDefault();
                if (ошибка == "" && з != null)
                {
                    var к = new ConstantSQLite(SQLiteBase.DataBase.database);
                    к.SaveItem("Ключ" + суффикс, з.TryGetValue("Ключ", out var a) ? a : "");
                    к.SaveItem("КлючШ" + суффикс, з.TryGetValue("КлючШ", out var b) ? b : "");
                }
                OnОтвет(данные, ошибка);
            });
        }

        public void ПолучитьКлючШЭтап1()
        {
            ПолучитьКлючи("");
        }

        public void ПолучитьКлючШЭтап2()
        {
            ПолучитьКлючи("1");
        }

        /// <summary>
        /// Повторная активация по коду у сервера текущей базы: ответ - ид лицензии или "".
        /// </summary>
        public void ПолучитьЛицензиюКоду(string код)
        {
            var к = new ConstantSQLite(SQLiteBase.DataBase.database);
            var ws = new WebServiceSOAP(к.GetItem("IPServer"), к.GetItem("NameService"), "globalservice", к.GetItem("User"), к.GetItem("Password"));
            ws.Commanda = "SetAL";
            ws.ДобавитьПараметр("Kod", код + "#Изберательный штаб");
            ws.Ответ += OnОтвет;
            ws.ВыполнитьФоново();
        }

        /// <summary>
        /// Сохраненный профиль подключения текстом "имя#-#значение#$#…" (читает его new ConnectParam(db, текст)).
        /// </summary>
        public void ПолучитьПараметрыСоединенияПоИД(string id)
        {
            Task.Run(() =>
            {
                var п = GetItem(id);
                if (п == null) OnОтвет("", "Подключение не найдено: " + id);
                else OnОтвет(ПоляТХТ.Получить(п), "");
            });
        }

        /// <summary>
        /// Оформление входа базы этого профиля (константа ДанныеВходаТемы на сервере), упакованное в Base64.
        /// </summary>
        public void ПолучитьСтильПодключения(ConnectParam подключение)
        {
            ЗапросWEB.Выполнить(подключение, "ПолучитьКонстанты", ЗапросWEB.Пакет(null, "Ids", "ДанныеВходаТемы"), (данные, ошибка) =>
            {
                var з = ПакетДанных.РазобратьЗаписи(данные).FirstOrDefault();
                string т = з != null && з.TryGetValue("Значение", out var v) ? v : "";
                OnОтвет(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(т)), ошибка);
            });
        }

        /// <summary>
        /// Выгружает оформление входа профиля: логотип и стиль кнопки входа.
        /// </summary>
        public void УстановитьНастройкиВхода(ConnectParam подключение)
        {
            var пакеты = new[]
            {
                ЗапросWEB.Пакет(null, "Имя", "Логотип", "Значение", подключение.КартинкаСтрока ?? ""),
                ЗапросWEB.Пакет(null, "Имя", "КнопкаВходаТХТ", "Значение", подключение.КнопкаВходаТХТ ?? ""),
            };
            ЗапросWEB.ВыполнитьВсе("ЗаписатьКонстанты", пакеты, OnОтвет);
        }

        /// <summary>
        /// Число новых ответов клиенту (сообщения с ИДКонтрагента = ИДКлиента и Новый), еще не полученных телефоном (с его ВерсияСообщений), сразу.
        /// </summary>
        public static ОтветоличествоНовыхСообщений ОбновитьКоличествоНовыхСообщения(bool фоново)
        {
            var к = new ConstantSQLite(SQLiteBase.DataBase.database);
            var данные = ЗапросWEB.ВыполнитьСразу("ПолучитьСообщения", ЗапросWEB.Пакет(null, "ИДКонтрагента", к.GetItem("ИДКлиента") ?? "", "Новый", "1", "ВерсияДанных", к.GetItem("ВерсияСообщений") ?? ""), out var ошибка);
            int n = ошибка == "" ? ПакетДанных.РазобратьЗаписи(данные).Count(з => SQLiteBase.DataBase.database.Find<evdetro.Data.Сообщение>(з["Id"]) == null) : 0;
            return new ОтветоличествоНовыхСообщений { Количество = n, ТипОповещения = n == 0 ? 0 : фоново ? 1 : 2 };
        }
    }
}

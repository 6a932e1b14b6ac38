using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace KlientDB.API
{
    /// <summary>
    /// Операция "GetFiscalPacet" к серверу текущей базы: адрес, сервис, пользователь, пароль и ключи
    /// берутся из ее констант, в теле ИДБазы (константа ИДЛицензии), Версия, ТипДокумента, ИДКлиента.
    /// Ответ приходит в другом потоке; ошибка "" при успехе.
    /// </summary>
    public static class ЗапросWEB
    {
        public const string Версия = "80.30.0731";

        static WebServiceSOAP Сервис(ПакетДанных пакет, string тип)
        {
            var к = new ConstantSQLite(SQLiteBase.DataBase.database);
            var ws = new WebServiceSOAP(к.GetItem("IPServer"), к.GetItem("NameService"), "globalservice", к.GetItem("User"), к.GetItem("Password"));
            ws.Ключ = к.GetItem("Ключ") ?? "";
            ws.КлючШ = к.GetItem("КлючШ") ?? "";
            return Тело(ws, пакет, тип, к.GetItem("ИДЛицензии"), к.GetItem("ИДКлиента"));
        }

        static WebServiceSOAP Тело(WebServiceSOAP ws, ПакетДанных пакет, string тип, string база, string клиент)
        {
            var тело = new ПакетДанных();
            тело.ДобавитьТело("ИДБазы", база);
            тело.ДобавитьТело("Версия", Версия);
            тело.ДобавитьТело("ТипДокумента", тип);
            тело.ДобавитьТело("ИДКлиента", клиент);
            if (пакет != null) foreach (var п in пакет.Тело) тело.ДобавитьТело(п.Key, п.Value);
            ws.Commanda = "GetFiscalPacet";
            ws.ДобавитьПараметр("Parametrs", тело.ToString());
            return ws;
        }

        /// <summary>
        /// Операция к серверу названного профиля подключения (не текущей базы).
        /// </summary>
        public static void Выполнить(ConnectParam подключение, string тип, ПакетДанных пакет, Шифрование0.Событие ответ)
        {
            var ws = Тело(new WebServiceSOAP(подключение.IPServer, подключение.NameService, "globalservice", подключение.User, подключение.Password), пакет, тип, подключение.IDLicenzia, "");
            ws.Ответ += ответ;
            ws.ВыполнитьФоново();
        }

        public static void Выполнить(string тип, ПакетДанных пакет, Шифрование0.Событие ответ)
        {
            var ws = Сервис(пакет, тип);
            ws.Ответ += ответ;
            ws.ВыполнитьФоново();
        }

        public static string ВыполнитьСразу(string тип, ПакетДанных пакет, out string ошибка)
        {
            return Сервис(пакет, тип).Выполнить(out ошибка);
        }

        /// <summary>
        /// Несколько операций подряд в фоне; ответ последней или первая ошибка.
        /// </summary>
        public static void ВыполнитьВсе(string тип, IEnumerable<ПакетДанных> пакеты, Шифрование0.Событие ответ)
        {
            Task.Run(() =>
            {
                string данные = "", ошибка = "";
                foreach (var п in пакеты.ToList())
                {
                    данные = ВыполнитьСразу(тип, п, out ошибка);
                    if (ошибка != "") { данные = ""; break; }
                }
                ответ?.Invoke(данные, ошибка);
            });
        }

        /// <summary>
        /// Выгружает на сервер (таблица "Картинки", Id = ID) картинки, созданные здесь и еще не выгруженные; сразу.
        /// </summary>
        public static string ВыгрузитьКартинки<TК>(IEnumerable<TК> картинки) where TК : Картинка<TК>, new()
        {
            foreach (var к in (картинки ?? new List<TК>()).Where(к => к != null && к.ЭтоСоздатель && !к.ВложениеВыгружено).ToList())
            {
                ВыполнитьСразу("ЗаписатьКартинки", Пакет(к, "Id", к.ID), out var ошибка);
                if (ошибка != "") return ошибка;
                // A video's clip goes up too; ВыгрузитьВидео marks it uploaded once the server has it.
                if (к.ТипМедиа == "1") { к.ВыгрузитьВидео(); continue; }
                к.ВложениеВыгружено = true;
                к.Save();
            }
            return "";
        }

        /// <summary>
        /// Пакет из хранимых полей объекта (как их перечисляет ПоляТХТ) и дополнительных пар.
        /// </summary>
        public static ПакетДанных Пакет(object объект, params string[] пары)
        {
            var п = new ПакетДанныхКлиент();
            if (объект != null)
                foreach (var св in ПоляТХТ.Свойства(объект.GetType())) п.ДобавитьТело(св.Name, ПоляТХТ.ВТекст(св.GetValue(объект)));
            for (int i = 0; i + 1 < пары.Length; i += 2) п.ДобавитьТело(пары[i], пары[i + 1]);
            return п;
        }

        /// <summary>
        /// Заполняет одноименные хранимые поля объекта из записи ответа.
        /// </summary>
        public static void Заполнить(object объект, Dictionary<string, string> запись)
        {
            foreach (var св in ПоляТХТ.Свойства(объект.GetType()))
                if (запись.TryGetValue(св.Name, out var з)) св.SetValue(объект, ПоляТХТ.ИзТекста(з, св.PropertyType));
        }

        public static List<T> Список<T>(string данные) where T : new()
        {
            var r = new List<T>();
            foreach (var запись in ПакетДанных.РазобратьЗаписи(данные))
            {
                var о = new T();
                Заполнить(о, запись);
                r.Add(о);
            }
            return r;
        }

        /// <summary>
        /// Наибольшая ВерсияДанных записей ответа, или прежняя, если записей нет.
        /// </summary>
        public static string ВерсияДанных(string данные, string прежняя)
        {
            long м = 0;
            foreach (var з in ПакетДанных.РазобратьЗаписи(данные))
                if (з.TryGetValue("ВерсияДанных", out var в) && long.TryParse(в, out var n) && n > м) м = n;
            return м > 0 ? м.ToString() : прежняя ?? "";
        }
    }
}

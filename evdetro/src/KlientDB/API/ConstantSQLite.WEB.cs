/*
 * Exchanges settings with the office server through ЗапросWEB. It reads all constants into the
 * local table, writes chosen constants, reads and writes the client's profile, and fetches the
 * discount code. Results come back through the Ответ event, or through ОтветСловарь for
 * ПолучитьКонстанты, so callers subscribe before calling. The client id comes from the local
 * ИДКлиента key, and a missing key is sent as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace KlientDB.API
{
    /// <summary>
    /// Настройки, которые хранит сервер офиса (таблица "Константы" базы, записи Имя/Значение), и
    /// профиль пользователя (таблица "Профили", запись на ИДКлиента).
    /// </summary>
    public partial class ConstantSQLite
    {
        /// <summary>
        /// Carries the name-to-value pairs and the error text.
        /// </summary>
        public delegate void СобытиеСловарь(Dictionary<string, string> ответ, string ошибка);
        public event Шифрование0.Событие Ответ;
        public event СобытиеСловарь ОтветСловарь;

        void OnОтвет(string данные, string ошибка)
        {
            Ответ?.Invoke(данные, ошибка);
        }

        /// <summary>
        /// Получает все константы базы и записывает их в эту базу; ДанныеВходаТемы и Логотип еще и в DataBase0.
        /// </summary>
        public void UpDate()
        {
            ЗапросWEB.Выполнить("ПолучитьКонстанты", null, (данные, ошибка) =>
            {
                // Local writes happen only when the error text is empty, but Ответ is raised in
                // every case, so subscribers must check the error.
                if (ошибка == "")
                    foreach (var з in ПакетДанных.РазобратьЗаписи(данные))
                    {
                        string имя = з.TryGetValue("Имя", out var и) ? и : "";
                        string значение = з.TryGetValue("Значение", out var зн) ? зн : "";
                        // Records without a name are skipped, and a missing Значение is stored as
                        // an empty string.
                        if (имя == "") continue;
                        SaveItem(имя, значение);
                        // When DataBase0 is not open yet, the two login keys are saved only in
                        // this instance's base.
                        if ((имя == "ДанныеВходаТемы" || имя == "Логотип") && SQLiteBase.DataBase0 != null)
                            new ConstantSQLite(SQLiteBase.DataBase0.database).SaveItem(имя, значение);
                    }
                OnОтвет(данные, ошибка);
            });
        }

        /// <summary>
        /// The client id is ignored: this method, ПолучитьПрава and ПолучитьОсновныеНастройки all
        /// do the same full reload.
        /// </summary>
        public void UpDateСтиль(string идКлиента)
        {
            UpDate();
        }

        public void ПолучитьПрава()
        {
            UpDate();
        }

        public void ПолучитьОсновныеНастройки()
        {
            UpDate();
        }

        static ПакетДанных Константа(string имя, string значение)
        {
            return ЗапросWEB.Пакет(null, "Имя", имя, "Значение", значение ?? "");
        }

        /// <summary>
        /// Записывает константы на сервер и в эту базу; ответ после последней записи.
        /// </summary>
        void Установить(List<KeyValuePair<string, string>> значения)
        {
            // Local values are saved before the server call, so they stay even if the server write
            // fails. A null value becomes empty both here and in Константа.
            foreach (var з in значения) SaveItem(з.Key, з.Value ?? "");
            ЗапросWEB.ВыполнитьВсе("ЗаписатьКонстанты", значения.Select(з => Константа(з.Key, з.Value)), OnОтвет);
        }

        public void УстановитьОсновныеНастройки(string торговаяМарка, string должность, string описание, string картинкаТХТ, List<Constant> опции)
        {
            var з = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("ТорговаяМарка", торговаяМарка),
                new KeyValuePair<string, string>("Должность", должность),
                new KeyValuePair<string, string>("ПодключениеОписаниеНадпись", описание),
                new KeyValuePair<string, string>("Логотип", картинкаТХТ),
            };
            // Options follow the four fixed keys. If an option reuses one of those ids, SaveItem
            // replaces the earlier value, so the option's value wins locally.
            з.AddRange(опции.Select(о => new KeyValuePair<string, string>(о.Id, о.Value)));
            Установить(з);
        }

        /// <summary>
        /// Роль и доступ: раздел прав, в котором пользователь меняет эти константы.
        /// </summary>
        public void УстановитьКонстанты(List<Constant> константы, string роль, string доступ)
        {
            // роль and доступ are not sent; only each constant's id and value are written.
            Установить(константы.Select(о => new KeyValuePair<string, string>(о.Id, о.Value)).ToList());
        }

        /// <summary>
        /// Значения названных констант с сервера: ОтветСловарь(имя → значение).
        /// </summary>
        public void ПолучитьКонстанты(List<string> имена)
        {
            // Fetches every constant and filters on the client. Names the server lacks are absent
            // from the dictionary rather than empty, and the dictionary is delivered whatever the
            // error text.
            ЗапросWEB.Выполнить("ПолучитьКонстанты", null, (данные, ошибка) =>
            {
                var r = new Dictionary<string, string>();
                foreach (var з in ПакетДанных.РазобратьЗаписи(данные))
                    if (з.TryGetValue("Имя", out var и) && имена.Contains(и)) r[и] = з.TryGetValue("Значение", out var зн) ? зн : "";
                ОтветСловарь?.Invoke(r, ошибка);
            });
        }

        public void ПолучитьПрофиль()
        {
            var п = ЗапросWEB.Пакет(null, "Ids", GetItem("ИДКлиента") ?? "");
            ЗапросWEB.Выполнить("ПолучитьПрофили", п, (данные, ошибка) =>
            {
                var з = ПакетДанных.РазобратьЗаписи(данные).FirstOrDefault();
                // ФИО and Телефон are stored only from a record returned without error; these are
                // the keys УстановитьПрофиль later sends.
                if (ошибка == "" && з != null)
                {
                    SaveItem("ФИО", з.TryGetValue("ФИО", out var ф) ? ф : "");
                    SaveItem("Телефон", з.TryGetValue("Телефон", out var т) ? т : "");
                }
                OnОтвет(данные, ошибка);
            });
        }

        public void УстановитьПрофиль()
        {
            // Sends the locally stored ФИО and Телефон, so new values must be saved with SaveItem
            // before this call.
            var п = ЗапросWEB.Пакет(null, "Id", GetItem("ИДКлиента") ?? "", "ФИО", GetItem("ФИО") ?? "", "Телефон", GetItem("Телефон") ?? "");
            ЗапросWEB.Выполнить("ЗаписатьПрофили", п, OnОтвет);
        }

        /// <summary>
        /// Код скидки клиента из таблицы "КодыСкидки" (запись на ИДКлиента, поле Код).
        /// </summary>
        public void ПолучитьКодСкидки()
        {
            var п = ЗапросWEB.Пакет(null, "Ids", GetItem("ИДКлиента") ?? "");
            ЗапросWEB.Выполнить("ПолучитьКодыСкидки", п, (данные, ошибка) =>
            {
                var з = ПакетДанных.РазобратьЗаписи(данные).FirstOrDefault();
                // An empty answer without an error becomes an error, so Ответ gets an empty code
                // with a message. A record lacking Код gives an empty code and no error.
                if (ошибка == "" && з == null) ошибка = "Код скидки не выдан";
                OnОтвет(з != null && з.TryGetValue("Код", out var к) ? к : "", ошибка);
            });
        }
    }
}

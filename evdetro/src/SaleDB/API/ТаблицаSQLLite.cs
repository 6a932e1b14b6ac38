using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using KlientDB.API;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Общая часть хранилищ SaleDB: соединение (по умолчанию текущая база SQLiteBase.DataBase),
    /// событие Ответ и обмен с сервером офиса через ЗапросWEB (GetFiscalPacet: ИДБазы, ТипДокумента и
    /// пары имя#-#значение); "Получить"+таблица возвращает записи таблицы
    /// (поля - одноименные свойства строк), "Записать"+таблица записывает запись и возвращает ее ключ.
    /// Обработка получает текст ответа и возвращает текст ошибки или "".
    /// </summary>
    public class ТаблицаSQLLite
    {
        protected SQLiteConnection db;

        public event Шифрование0.Событие Ответ;

        public ТаблицаSQLLite()
        {
            db = SQLiteBase.DataBase.database;
        }

        public ТаблицаSQLLite(SQLiteConnection DB)
        {
            db = DB;
        }

        /// <summary>
        /// Группы и элементы группы группаИд ("" - верхний уровень), без группировок - все элементы;
        /// текстОтбора - вхождение в наименование; группы первыми, затем по наименованию.
        /// </summary>
        protected static IEnumerable<T> Отобрать<T>(IEnumerable<T> список, string группаИд, string текстОтбора, bool безГруппировок) where T : KlientDB.Справочник
        {
            if (безГруппировок)
                список = список.Where(i => !i.ЭтоГруппа);
            else
                список = список.Where(i => (i.IdParent ?? "") == (группаИд ?? ""));
            if (!string.IsNullOrEmpty(текстОтбора))
                список = список.Where(i => (i.Наименование ?? "").ToUpper().Contains(текстОтбора.ToUpper()));
            return список.OrderByDescending(i => i.ЭтоГруппа).ThenBy(i => i.Наименование);
        }

        /// <summary>
        /// Отправляет запрос в фоне; ответ разбирает обработка (возвращает текст ошибки или ""),
        /// затем поднимается Ответ. Ошибка связи приходит в Ответ как есть.
        /// </summary>
        protected void Запрос(string типДокумента, IEnumerable<KeyValuePair<string, string>> параметры, Func<string, string> обработка)
        {
            var пакет = new ПакетДанных();
            foreach (var п in параметры) пакет.ДобавитьТело(п.Key, п.Value);
            ЗапросWEB.Выполнить(типДокумента, пакет, (ответ, ошибка) =>
            {
                if (!string.IsNullOrEmpty(ошибка))
                {
                    Ответ?.Invoke("", ошибка);
                    return;
                }
                string результат;
                try
                {
                    результат = обработка(ответ);
                }
                catch (Exception ex)
                {
                    результат = ex.Message;
                }
                Ответ?.Invoke(ответ, результат ?? "");
            });
        }

        /// <summary>
        /// Загрузка всей таблицы: строки ответа заменяют прежнее содержимое.
        /// </summary>
        protected void ЗагрузитьТаблицу<T>(string таблица, Action<T> дополнить = null) where T : new()
        {
            Запрос("Получить" + таблица, new KeyValuePair<string, string>[0], ответ =>
            {
                var записи = ПакетДанных.РазобратьЗаписи(ответ);
                db.RunInTransaction(() =>
                {
                    db.DeleteAll<T>();
                    foreach (var запись in записи)
                    {
                        var строка = Заполнить(new T(), запись);
                        дополнить?.Invoke(строка);
                        db.Insert(строка);
                    }
                });
                return "";
            });
        }

        /// <summary>
        /// Переносит поля записи в одноименные свойства (числа - с точкой, булево - 1/Да/true).
        /// </summary>
        public static T Заполнить<T>(T объект, Dictionary<string, string> запись)
        {
            foreach (var свойство in объект.GetType().GetProperties().Where(p => p.CanWrite && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0))
            {
                if (!запись.TryGetValue(свойство.Name, out var текст)) continue;
                var тип = свойство.PropertyType;
                object значение;
                if (тип == typeof(string)) значение = текст;
                else if (тип == typeof(bool)) значение = текст == "1" || текст == "Да" || текст.ToLower() == "true";
                else if (тип == typeof(decimal) || тип == typeof(int)) значение = Convert.ChangeType(текст == "" ? "0" : текст.Replace(',', '.'), тип, CultureInfo.InvariantCulture);
                else if (тип == typeof(DateTime)) значение = текст == "" ? DateTime.MinValue : DateTime.Parse(текст, CultureInfo.InvariantCulture);
                else continue;
                свойство.SetValue(объект, значение);
            }
            return объект;
        }

        public static string ЧислоТХТ(decimal число) => число.ToString(CultureInfo.InvariantCulture);
    }
}

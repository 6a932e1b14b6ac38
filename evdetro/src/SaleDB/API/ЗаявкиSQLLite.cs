using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Таблица заявок и возвратов; их строки - в ЗаявкиТоварыSQLLite с IdДокумента = Id заявки.
    /// </summary>
    public class ЗаявкиSQLLite<З, T> : ТаблицаSQLLite where З : Заявки<T>, new() where T : ЗаявкиТовары, new()
    {
        public ЗаявкиSQLLite() { }
        public ЗаявкиSQLLite(SQLiteConnection DB) : base(DB) { }

        string Таблица => db.GetMapping<З>().TableName;

        public void CreateTable() => db.CreateTable<З>();

        /// <summary>
        /// Записывает заявку; ее сумма - сумма ее строк.
        /// </summary>
        public void SaveItem(З item)
        {
            item.СуммаДокумента = new ЗаявкиТоварыSQLLite<T>(db) { идДокумента = item.Id }.СуммаДокумента(null, null);
            db.RunInTransaction(() =>
            {
                db.Execute("DELETE FROM " + Таблица + " WHERE Id = ?", item.Id);
                db.Insert(item);
            });
        }

        /// <summary>
        /// Удаляет заявку вместе с ее строками.
        /// </summary>
        public void DeleteItem(string id)
        {
            db.Execute("DELETE FROM " + Таблица + " WHERE Id = ?", id);
            new ЗаявкиТоварыSQLLite<T>(db) { идДокумента = id }.DeleteItems(null, null);
        }

        public IEnumerable<З> GetItems() => db.Table<З>().ToList();

        /// <summary>
        /// Документы вида тип с датой в [с, по]; контрагент null - по всем покупателям.
        /// </summary>
        public IEnumerable<З> GetItems(DateTime с, DateTime по, Контрагенты контрагент, int тип)
        {
            var список = db.Table<З>().Where(i => i.Tip == тип && i.Дата >= с && i.Дата <= по).ToList();
            if (контрагент != null)
                список = список.Where(i => i.КонтрагентИД == контрагент.Id).ToList();
            return список.OrderBy(i => i.Дата);
        }

        public int КоличествоНеотправленных() => db.Table<З>().Where(i => !i.Oтправлен).Count();

        /// <summary>
        /// Выгружает документ со строками в таблицу сервера "ЗаявкаПокупателя" (Tip 0) или
        /// "ВозвратОтПокупателя" (Tip 1); строки идут полем Состав - записями того же вида.
        /// Ответ сервера - номер документа: он записывается в заявку, она помечается отправленной
        /// и сохраняется.
        /// </summary>
        public void Отправить(З заявка)
        {
            var строки = new ЗаявкиТоварыSQLLite<T>(db) { идДокумента = заявка.Id }.GetItems(null, null);
            string состав = string.Join("#$#", строки.Select(с => KlientDB.API.ПакетДанных.Собрать(new Dictionary<string, string>
            {
                { "Номенклатура", с.Номенклатура }, { "Количество", ЧислоТХТ(с.Количество) }, { "ИДЕдиница", с.ИДЕдиница },
                { "Коэффициент", ЧислоТХТ(с.Коэффициент) }, { "Цена", ЧислоТХТ(с.Цена) }, { "Сумма", ЧислоТХТ(с.Сумма) }, { "Комментарий", с.Комментарий }
            }, "#-#")));
            var параметры = new Dictionary<string, string>
            {
                { "Id", заявка.Id }, { "Дата", заявка.Дата.ToString("s", CultureInfo.InvariantCulture) }, { "Контрагент", заявка.КонтрагентИД },
                { "ТипЦены", заявка.ТипЦеныИД }, { "Скидка", ЧислоТХТ(заявка.Скидка) }, { "Комментарий", заявка.Комментарий },
                { "СуммаДокумента", ЧислоТХТ(заявка.СуммаДокумента) }, { "Состав", состав }
            };
            Запрос(заявка.Tip == 1 ? "ЗаписатьВозвратОтПокупателя" : "ЗаписатьЗаявкаПокупателя", параметры, ответ =>
            {
                if (string.IsNullOrEmpty(ответ))
                    return "Сервер не вернул номер документа";
                заявка.Номер = ответ;
                заявка.Oтправлен = true;
                SaveItem(заявка);
                return "";
            });
        }
    }
}

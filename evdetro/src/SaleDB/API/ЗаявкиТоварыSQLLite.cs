using System.Collections.Generic;
using System.Linq;
using KlientDB;
using KlientDB.API;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Строки заявок (таблица ЗаявкиТовары). Статические члены работают с текущим черновиком -
    /// строками заявки, чей Id записан в настройку "ИДЧерновика"; члены экземпляра - со строками
    /// документа идДокумента (заявки или корзины партнера).
    /// </summary>
    public class ЗаявкиТоварыSQLLite<T> : ТаблицаSQLLite where T : ЗаявкиТовары, new()
    {
        public string идДокумента;

        public ЗаявкиТоварыSQLLite() { }
        public ЗаявкиТоварыSQLLite(SQLiteConnection DB) : base(DB) { }

        public void CreateTable() => db.CreateTable<T>();

        static ЗаявкиТоварыSQLLite<T> Черновик() => new ЗаявкиТоварыSQLLite<T> { идДокумента = ConstantSQLite.ПолучитьДанные("ИДЧерновика") };

        public static IEnumerable<T> ПолучитьТекущийЧерновик() => Черновик().GetItems(null, null);

        public static IEnumerable<T> ПолучитьТекущийЧерновик(string номенклатураИд) => Черновик().GetItems(номенклатураИд, null);

        public static decimal СуммаТекущегоЧерновика() => Черновик().СуммаДокумента(null, null);

        /// <summary>
        /// Количество строк (позиций) текущего черновика.
        /// </summary>
        public static decimal КоличествоПоПозицииЧерновик<TT>() where TT : ЗаявкиТовары, new()
        {
            return ЗаявкиТоварыSQLLite<TT>.ПолучитьТекущийЧерновик().Count();
        }

        /// <summary>
        /// Подобранное в черновике количество товара в базовых единицах.
        /// </summary>
        public static decimal КоличествоПоПозицииЧерновик<TT>(string номенклатураИд) where TT : ЗаявкиТовары, new()
        {
            return ЗаявкиТоварыSQLLite<TT>.ПолучитьТекущийЧерновик(номенклатураИд).Sum(i => i.Количество * (i.Коэффициент == 0 ? 1 : i.Коэффициент));
        }

        public static void Удалить(string id) => new ЗаявкиТоварыSQLLite<T>().DeleteItem(id);

        public static decimal СуммаДокумента(Заявки<T> заявка)
        {
            return new ЗаявкиТоварыSQLLite<T> { идДокумента = заявка.Id }.СуммаДокумента(null, null);
        }

        /// <summary>
        /// Строки документа идДокумента; номенклатураИд null или "" - все товары, гостьИд null или
        /// "" - все гости.
        /// </summary>
        public IEnumerable<T> GetItems(string номенклатураИд, string гостьИд)
        {
            var ид = идДокумента ?? "";
            IEnumerable<T> список = db.Table<T>().Where(i => i.IdДокумента == ид).ToList();
            if (!string.IsNullOrEmpty(номенклатураИд))
                список = список.Where(i => i.Номенклатура == номенклатураИд);
            if (!string.IsNullOrEmpty(гостьИд))
                список = список.Where(i => i.ГостьИД == гостьИд);
            return список;
        }

        public decimal СуммаДокумента(string номенклатураИд, string гостьИд) => GetItems(номенклатураИд, гостьИд).Sum(i => i.Сумма);

        /// <summary>
        /// То же по корзине партнера: ключ документа - Id партнера и Id мероприятия подряд.
        /// </summary>
        public decimal СуммаДокумента(Справочник партнер, Справочник мероприятие, string номенклатураИд, string гостьИд)
        {
            идДокумента = (партнер?.Id ?? "") + (мероприятие?.Id ?? "");
            return СуммаДокумента(номенклатураИд, гостьИд);
        }

        public void SaveItem(T item)
        {
            db.RunInTransaction(() =>
            {
                DeleteItem(item.Id);
                db.Insert(item);
            });
        }

        public void DeleteItem(string id)
        {
            db.Execute("DELETE FROM " + db.GetMapping<T>().TableName + " WHERE Id = ?", id);
        }

        public void DeleteItems(string номенклатураИд, string гостьИд)
        {
            foreach (var item in GetItems(номенклатураИд, гостьИд).ToList())
                DeleteItem(item.Id);
        }
    }
}

/*
 * Keeps buyers' debts in a local SQLite table. CreateTable makes the table, UpDate loads the
 * server table "Долги" through the inherited ЗагрузитьТаблицу, and GetItem looks up one buyer.
 */
using System.Linq;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Долги покупателей. Загружаются с сервера таблицей "Долги".
    /// </summary>
    public class ДолгиSQLLite : ТаблицаSQLLite
    {
        public ДолгиSQLLite() { }
        public ДолгиSQLLite(SQLiteConnection DB) : base(DB) { }

        public void CreateTable() => db.CreateTable<Долги>();

        public void UpDate()
        {
            ЗагрузитьТаблицу<Долги>("Долги");
        }

        public Долги GetItem(string контрагентИд)
        {
            // Returns the first matching row, or null when the buyer has no debt row.
            return db.Table<Долги>().Where(i => i.КонтрагентИД == контрагентИд).FirstOrDefault();
        }
    }
}

/*
 * Keeps nomenclature units in a local SQLite table. CreateTable makes the table, and UpDate loads
 * the server table "Единицы" through the inherited ЗагрузитьТаблицу. GetItem finds one unit by Id,
 * and ПолучитьЕдиницы lists every unit whose ВладелецИД is the given item.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Единицы номенклатуры. Загружаются с сервера таблицей "Единицы".
    /// </summary>
    public class ЕдиницыSQLLite : ТаблицаSQLLite
    {
        public ЕдиницыSQLLite() { }
        public ЕдиницыSQLLite(SQLiteConnection DB) : base(DB) { }

        public void CreateTable() => db.CreateTable<Единицы>();

        public void UpDate()
        {
            ЗагрузитьТаблицу<Единицы>("Единицы");
        }

        public Единицы GetItem(string id)
        {
            // Returns null when no unit has this Id.
            return db.Table<Единицы>().Where(i => i.Id == id).FirstOrDefault();
        }

        public List<Единицы> ПолучитьЕдиницы(string номенклатураИд)
        {
            // Returns an empty list, not null, when the item has no units.
            return db.Table<Единицы>().Where(i => i.ВладелецИД == номенклатураИд).ToList();
        }
    }
}

/*
 * Local store of price types, refreshed by replacing the whole table from the server and looked up
 * by Id.
 */
using System.Linq;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Типы цен. Загружаются с сервера таблицей "ТипыЦен".
    /// </summary>
    public class ТипыЦенSQLLite : ТаблицаSQLLite
    {
        public ТипыЦенSQLLite() { }
        public ТипыЦенSQLLite(SQLiteConnection DB) : base(DB) { }

        public void CreateTable() => db.CreateTable<ТипыЦен>();

        public void UpDate()
        {
            ЗагрузитьТаблицу<ТипыЦен>("ТипыЦен");
        }

        public ТипыЦен GetItem(string id)
        {
            // Gives null when no row has this Id.
            return db.Table<ТипыЦен>().Where(i => i.Id == id).FirstOrDefault();
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Таблица покупателей. Загружается с сервера таблицей "Контрагенты".
    /// </summary>
    public class КонтрагентыSQLLite : ТаблицаSQLLite
    {
        public КонтрагентыSQLLite() { }
        public КонтрагентыSQLLite(SQLiteConnection DB) : base(DB) { }

        public void CreateTable() => db.CreateTable<Контрагенты>();

        public void UpDate()
        {
            ЗагрузитьТаблицу<Контрагенты>("Контрагенты");
        }

        public Контрагенты GetItem(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            return db.Table<Контрагенты>().Where(i => i.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// Группы и элементы группы группаИд ("" - верхний уровень), или без группировок все
        /// элементы; текстОтбора отбирает по вхождению в наименование.
        /// </summary>
        public IEnumerable<Контрагенты> GetItems(string группаИд, string текстОтбора, bool безГруппировок)
        {
            return Отобрать(db.Table<Контрагенты>().ToList(), группаИд, текстОтбора, безГруппировок);
        }
    }
}

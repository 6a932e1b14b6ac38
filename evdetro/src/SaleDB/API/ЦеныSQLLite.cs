using System.Linq;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Цены номенклатуры по типам цен. Загружаются с сервера таблицей "Цены" (НоменклатураИД, ТипЦеныИД, Цена).
    /// </summary>
    public class ЦеныSQLLite : ТаблицаSQLLite
    {
        public ЦеныSQLLite() { }
        public ЦеныSQLLite(SQLiteConnection DB) : base(DB) { }

        public void CreateTable() => db.CreateTable<Цены>();

        public void UpDate()
        {
            ЗагрузитьТаблицу<Цены>("Цены", ц => ц.Id = ц.НоменклатураИД + "#" + ц.ТипЦеныИД);
        }

        /// <summary>
        /// Цена номенклатуры по типу цен, null - такой цены нет.
        /// </summary>
        public decimal? Получить(string номенклатураИд, string типЦеныИд)
        {
            string ключ = номенклатураИд + "#" + типЦеныИд;
            return db.Table<Цены>().Where(i => i.Id == ключ).FirstOrDefault()?.Цена;
        }
    }
}

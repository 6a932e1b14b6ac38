/*
 * Local copy of stock balances per item, replaced whole from the server by UpDate and read by item
 * Id; НоменклатураSQLLite calls Получить to fill the unstored Остаток of goods.
 */
using System.Linq;
using KlientDB;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Остатки номенклатуры. Загружаются с сервера таблицей "ОстаткиНоменклатуры".
    /// </summary>
    public class ОстаткиНоменклатурыSQLite<N, K, C> : ТаблицаSQLLite
        where N : Номенклатура<K, C, N>, new()
        where K : Картинка<K>, new()
        where C : Цвет0, new()
    {
        public ОстаткиНоменклатурыSQLite() { }
        public ОстаткиНоменклатурыSQLite(SQLiteConnection DB) : base(DB) { }

        public void CreateTable() => db.CreateTable<ОстаткиНоменклатуры>();

        public void UpDate()
        {
            ЗагрузитьТаблицу<ОстаткиНоменклатуры>("ОстаткиНоменклатуры");
        }

        public decimal Получить(string номенклатураИд)
        {
            // An item with no balance row gives 0, so callers see a missing row and zero stock the
            // same way.
            return db.Table<ОстаткиНоменклатуры>().Where(i => i.НоменклатураИД == номенклатураИд).FirstOrDefault()?.Остаток ?? 0;
        }
    }
}

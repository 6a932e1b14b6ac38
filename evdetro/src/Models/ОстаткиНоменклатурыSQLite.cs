/*
 * Binds the sale library's generic ОстаткиНоменклатурыSQLite store to the app's Номенклатура,
 * Картинка and Цвет types, with default and connection-taking constructors.
 */
using KlientDB.API;
using evdetro.Data;
using SaleDB.API;
using SQLite;

namespace evdetro.Models
{
    public class ОстаткиНоменклатурыSQLite : ОстаткиНоменклатурыSQLite<Номенклатура, Картинка, evdetro.Models.Цвет>
    {
        public ОстаткиНоменклатурыSQLite() : base() { }

        public ОстаткиНоменклатурыSQLite(SQLiteConnection DB) : base(DB)
        {
        }
    }

}

/*
 * Binds the sale library's generic НоменклатураSQLLite store to the app's Номенклатура, Картинка
 * and Цвет types, with default and connection-taking constructors.
 */
using KlientDB.API;
using evdetro.Data;
using SaleDB.API;
using SQLite;

namespace evdetro.Models
{
    public class НоменклатураSQLLite : НоменклатураSQLLite<Номенклатура, Картинка, evdetro.Models.Цвет>
    {
        public НоменклатураSQLLite() : base()
        {

        }

        public НоменклатураSQLLite(SQLiteConnection DB) : base(DB)
        {
        }
    }

}

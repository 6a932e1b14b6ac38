/*
 * Binds the generic theme store to Картинка and Темы, passing an optional SQLite connection
 * through.
 */
using Xamarin.Forms;
using KlientDB.API;
using evdetro.Data;
using SQLite;

namespace evdetro.Models
{
    public class ТемыSQLite : ТемыSQLite<Картинка, Темы>
    {
        public ТемыSQLite(SQLiteConnection DB) : base(DB) { }
        public ТемыSQLite() : base() { }
    }
}

/*
 * Subclasses the library SQLite connection class, passing either a given SQLiteConnection or
 * nothing to the matching base constructor.
 */
using KlientDB;
using KlientDB.API;
using SQLite;

namespace evdetro.Models
{
    public class ConnectSQLite : KlientDB.API.ConnectSQLite
    {
        public ConnectSQLite(SQLiteConnection DB) : base(DB)
        {
        }
        public ConnectSQLite() : base()
        {



        }
    }



}

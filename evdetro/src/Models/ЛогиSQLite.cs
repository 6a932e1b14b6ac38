/*
 * Gives access to the Логи table over one SQLiteConnection, taken from SQLiteBase.DataBase0 by
 * default. Reads return entries newest first by Дата. A missing key yields null. Saving only ever
 * inserts.
 */
using System.Collections.Generic;
using SQLite;
using evdetro.Data;
using System.Linq;
using KlientDB.API;

namespace evdetro.Models
{
    public class ЛогиSQLite
    {
        SQLiteConnection db;

        public ЛогиSQLite()
        {
            db = SQLiteBase.DataBase0.database;
        }

        public ЛогиSQLite(SQLiteConnection DB)
        {
            db = DB;
        }


        public void CreateTable()
        {
            db.CreateTable<Логи>();
        }

        public IEnumerable<Логи> GetItems()
        {
            // Sorts in memory and materialises with ToList, so callers get a snapshot that later
            // writes do not change.
            return (from i in db.Table<Логи>() select i).OrderByDescending(i => i.Дата).ToList();
        }

        public Логи GetItem(string id)
        {
            try
            {
                // Get throws when no row has that key; the catch turns that, and any other
                // failure, into null.
                return db.Get<Логи>(id);
            }
            catch
            {
                return null;
            }
        }


        public int DeleteItem(string id)
        {
            // Returns the count of deleted rows, so 0 means no row had that key.
            return db.Delete<Логи>(id);
        }
        public void DeleteItems()
        {
            db.DeleteAll<Логи>();
        }

        public string SaveItem(Логи item)
        {
            // Always inserts and never updates an existing row.
            db.Insert(item);
            return item.Id;
        }
    }

}

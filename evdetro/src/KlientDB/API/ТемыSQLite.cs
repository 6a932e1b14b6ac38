using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace KlientDB.API
{
    /// <summary>
    /// Таблица тем (temas) базы. Обмен темами с сервером — в ТемыSQLite.WEB.
    /// </summary>
    public partial class ТемыSQLite<TКартинка, TТемы>
        where TКартинка : Картинка<TКартинка>, new()
        where TТемы : Темы<TКартинка>, new()
    {
        protected SQLiteConnection db;

        /// <summary>
        /// Истина — работа с общей базой темы сервера ИСО (DataBase0), ложь — с базой лицензии.
        /// </summary>
        public bool ЭтоСерверИСО { get; set; }

        public ТемыSQLite()
        {
            db = SQLiteBase.DataBase.database;
        }
        public ТемыSQLite(SQLiteConnection DB)
        {
            db = DB;
        }

        public void CreateTable()
        {
            db.CreateTable<TТемы>();
        }

        public TТемы GetItem(string id)
        {
            return db.Find<TТемы>(id);
        }

        public IEnumerable<TТемы> GetItems()
        {
            return db.Table<TТемы>().ToList();
        }

        /// <summary>
        /// Темы, в наименовании которых есть фильтр (без учета регистра); пустой фильтр — все.
        /// </summary>
        public IEnumerable<TТемы> GetItems(string фильтр)
        {
            if (string.IsNullOrEmpty(фильтр)) return GetItems();
            var ф = фильтр.ToUpper();
            return GetItems().Where(t => (t.Наименование ?? "").ToUpper().Contains(ф)).ToList();
        }

        /// <summary>
        /// Записывает тему; новая получает ИД.
        /// </summary>
        public string SaveItem(TТемы тема)
        {
            if (string.IsNullOrEmpty(тема.Id)) тема.Id = Guid.NewGuid().ToString();
            db.InsertOrReplace(тема);
            return тема.Id;
        }

        public int DeleteItem(string id)
        {
            return db.Delete<TТемы>(id);
        }
    }
}

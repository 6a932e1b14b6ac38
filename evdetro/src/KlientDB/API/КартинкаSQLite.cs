using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace KlientDB.API
{
    /// <summary>
    /// Таблица картинок (kartinki) базы.
    /// </summary>
    public class КартинкаSQLite<T> where T : Картинка<T>, new()
    {
        protected SQLiteConnection db;

        /// <summary>
        /// Ход выгрузки картинки: до (готово = false) и после (готово = true).
        /// </summary>
        public event Action<T, bool, string> ОтветКартинка;

        public КартинкаSQLite()
        {
            db = SQLiteBase.DataBase.database;
        }
        public КартинкаSQLite(SQLiteConnection DB)
        {
            db = DB;
        }

        public void CreateTable()
        {
            db.CreateTable<T>();
        }

        /// <summary>
        /// Картинки владельца ("o" + ИД карточки или сообщения).
        /// </summary>
        public IEnumerable<T> GetItems(string владелец)
        {
            return db.Table<T>().Where(i => i.Владелец == владелец).ToList();
        }

        public IEnumerable<T> GetItemsБезРазмера()
        {
            return db.Table<T>().Where(i => i.ШиринаКартинки == 0).ToList();
        }

        public void УдалитьПоВладельцу(Сообщение<T> сообщение)
        {
            Сообщение<T>.УдалитьКартинки(сообщение.Id);
        }

        protected void OnОтветКартинка(T картинка, bool готово, string ошибка)
        {
            ОтветКартинка?.Invoke(картинка, готово, ошибка);
        }
    }
}

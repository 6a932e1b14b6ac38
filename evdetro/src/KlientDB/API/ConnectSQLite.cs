using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace KlientDB.API
{
    /// <summary>
    /// Профили подключений (строки evdetro.Data.ConnectParam) в базе; без базы в конструкторе — в общей DataBase0.
    /// Обмен с сервером (лицензия, ключи, стиль) — в ConnectSQLite.WEB.
    /// </summary>
    public partial class ConnectSQLite
    {
        protected SQLiteConnection db;

        /// <summary>
        /// Счетчик опроса новых сообщений: растет на 1 в секунду, экраны ставят 1000, главная обновляет счетчики при сдвиге больше 60 и начинает отсчет с 0.
        /// </summary>
        public static int СчеттчикКоличествоСообщений;
        static readonly System.Threading.Timer ТаймерСообщений = new System.Threading.Timer(_ => System.Threading.Interlocked.Increment(ref СчеттчикКоличествоСообщений), null, 1000, 1000);

        public ConnectSQLite(SQLiteConnection DB)
        {
            db = DB;
        }
        public ConnectSQLite()
        {
            db = SQLiteBase.DataBase0.database;
        }

        public void CreateTable()
        {
            db.CreateTable<evdetro.Data.ConnectParam>();
        }

        public List<evdetro.Data.ConnectParam> GetItems()
        {
            return db.Table<evdetro.Data.ConnectParam>().ToList();
        }

        public evdetro.Data.ConnectParam GetItem(string id)
        {
            return db.Find<evdetro.Data.ConnectParam>(id);
        }

        public void SaveItem(ConnectParam item)
        {
            db.InsertOrReplace(item, typeof(evdetro.Data.ConnectParam));
        }

        public int DeleteItem(string id)
        {
            return db.Delete<evdetro.Data.ConnectParam>(id);
        }

        /// <summary>
        /// Оформление текущего подключения (ИДТекущегоПодключения в DataBase0): логотип, торговая марка, кнопка входа.
        /// </summary>
        public static void ОбновитьОФормлениеПодключения(string логотип, string торговаяМарка, string кнопкаВходаТХТ)
        {
            SQLiteBase.Логотип = логотип;
            var db0 = SQLiteBase.DataBase0.database;
            var ид = new ConstantSQLite(db0).GetItem("ИДТекущегоПодключения");
            var профиль = ид == null ? null : db0.Find<evdetro.Data.ConnectParam>(ид);
            if (профиль == null) return;
            профиль.КартинкаСтрока = логотип;
            профиль.NameConnect = торговаяМарка;
            профиль.КнопкаВходаТХТ = кнопкаВходаТХТ;
            профиль.Save(db0);
        }
    }

    /// <summary>
    /// Сколько новых сообщений и как о них оповещать (0 — нет, 1 — тихо, 2 — без звука, прочее — со звуком).
    /// </summary>
    public class ОтветоличествоНовыхСообщений
    {
        public int Количество { get; set; }
        public int ТипОповещения { get; set; }
    }
}

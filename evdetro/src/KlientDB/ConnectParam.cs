using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Профиль подключения: сервер, сервис, пользователь, лицензия и оформление входа.
    /// Id профиля — он же ИД базы лицензии ("dd" + Id + ".db").
    /// </summary>
    [Table("connectparam")]
    public class ConnectParam
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string IPServer { get; set; }
        public string NameService { get; set; }
        public string NameClaster { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string NameConnect { get; set; }
        public bool IsServerLicenziy { get; set; }
        public string IDLicenzia { get; set; }
        public string Kod { get; set; }
        public string КартинкаСтрока { get; set; }
        public string КнопкаВходаТХТ { get; set; }

        public ConnectParam() { }

        /// <summary>
        /// Профиль из ответа сервера (пары "имя#-#значение" через "#$#"), записанный в db.
        /// </summary>
        public ConnectParam(SQLiteConnection db, string данные)
        {
            ПоляТХТ.Заполнить(this, данные);
            Save(db);
        }

        public void Save(SQLiteConnection db)
        {
            db.InsertOrReplace(this);
        }

        /// <summary>
        /// Число новых сообщений для виджета (Android)
        /// </summary>
        public static int ПолучитьКоличествоСообщений()
        {
            return API.ConnectSQLite.ОбновитьКоличествоНовыхСообщения(true).Количество;
        }
    }
}

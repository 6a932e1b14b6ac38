using SQLite;

namespace evdetro.Data
{
    /// <summary>
    /// Профиль подключения к сервису.
    /// </summary>
    public class ConnectParam : KlientDB.ConnectParam
    {
        public ConnectParam() : base() { }
        public ConnectParam(SQLiteConnection db, string данные) : base(db, данные) { }
    }
}

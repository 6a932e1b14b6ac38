using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Таблица строк отчета (кэш); вызывающий код ее пока не читает.
    /// </summary>
    public class ЭлементОтчетаSQLLite<T> : ТаблицаSQLLite where T : ЭлементОтчета, new()
    {
        public ЭлементОтчетаSQLLite() { }
        public ЭлементОтчетаSQLLite(SQLiteConnection DB) : base(DB) { }

        public void CreateTable() => db.CreateTable<T>();
    }
}

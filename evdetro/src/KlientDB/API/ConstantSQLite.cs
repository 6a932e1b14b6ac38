using SQLite;

namespace KlientDB.API
{
    /// <summary>
    /// Таблица настроек (ключ — значение) одной базы. Обмен настройками с сервером — в ConstantSQLite.WEB.
    /// </summary>
    public partial class ConstantSQLite
    {
        protected SQLiteConnection db;

        public ConstantSQLite(SQLiteConnection DB)
        {
            db = DB;
        }
        public ConstantSQLite()
        {
            db = SQLiteBase.DataBase.database;
        }

        public void CreateTable()
        {
            db.CreateTable<Constant>();
        }

        /// <summary>
        /// Значение ключа или null, если его нет.
        /// </summary>
        public string GetItem(string ключ)
        {
            return db.Find<Constant>(ключ)?.Value;
        }

        public string Получить(string ключ, string поУмолчанию = null)
        {
            return GetItem(ключ) ?? поУмолчанию;
        }

        /// <summary>
        /// "Да" — истина, "Нет" — ложь, нет ключа — значение по умолчанию.
        /// </summary>
        public bool ПолучитьБулево(string ключ, bool поУмолчанию = false)
        {
            var значение = GetItem(ключ);
            if (значение == null) return поУмолчанию;
            return new Constant(ключ, значение).ValueBool;
        }

        /// <summary>
        /// Записывает значение ключа (новое или поверх старого); возвращает ключ.
        /// </summary>
        public string SaveItem(string ключ, string значение)
        {
            db.InsertOrReplace(new Constant(ключ, значение));
            return ключ;
        }

        public string SaveItemBool(string ключ, bool значение)
        {
            db.InsertOrReplace(new Constant { Id = ключ, ValueBool = значение });
            return ключ;
        }

        /// <summary>
        /// Причины отказа в публикации (ключ ПричиныОтказаПубликации).
        /// </summary>
        public string СписокПричинОтказаТХТ
        {
            get => Получить("ПричиныОтказаПубликации", "");
            set => SaveItem("ПричиныОтказаПубликации", value);
        }

        public static string ПолучитьДанные(string ключ)
        {
            return new ConstantSQLite(SQLiteBase.DataBase.database).GetItem(ключ);
        }

        public static void УстановитьДанные(string ключ, string значение)
        {
            new ConstantSQLite(SQLiteBase.DataBase.database).SaveItem(ключ, значение);
        }

        public static string ПолучитьРежимМедиа()
        {
            return ПолучитьДанные("РежимМедиа");
        }
    }
}

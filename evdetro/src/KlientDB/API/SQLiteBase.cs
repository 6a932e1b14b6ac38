using System;
using System.IO;
using SQLite;

namespace KlientDB.API
{
    /// <summary>
    /// Локальные базы sqlite-net: DataBase — база текущей лицензии (dd&lt;ИД&gt;.db), DataBase0 — общая база
    /// (профили подключений, ИД текущей базы, журнал). Файлы лежат в LocalApplicationData.
    /// </summary>
    public class SQLiteBase
    {
        public SQLiteConnection database;

        public SQLiteBase(string dataPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(dataPath));
            database = new SQLiteConnection(dataPath);
        }

        public static string Путь(string файл)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), файл);
        }

        /// <summary>
        /// ИД пользователя, вошедшего в сервис.
        /// </summary>
        public static string ТекущийПользователь;
        /// <summary>
        /// Логотип (Base64) текущего подключения.
        /// </summary>
        public static string Логотип;

        public static SQLiteBase dataBase;
        public static SQLiteBase dataBase0;

        /// <summary>
        /// База текущей лицензии; если не открыта, открывается (с таблицами) по ИД, записанному в DataBase0 под "ИДТекущейБазы".
        /// </summary>
        public static SQLiteBase DataBase
        {
            get
            {
                if (dataBase == null)
                {
                    string ид = new ConstantSQLite(DataBase0.database).GetItem("ИДТекущейБазы");
                    evdetro.Services.SQLiteBase.ПодключитьБазуПоИД(ид);
                }
                return dataBase;
            }
        }

        /// <summary>
        /// Общая база; при первом обращении открывается и получает свои таблицы (СоздатьТаблицы0).
        /// </summary>
        public static SQLiteBase DataBase0
        {
            get
            {
                if (dataBase0 == null)
                {
                    var база = new evdetro.Services.SQLiteBase(Путь("dd0.db"));
                    evdetro.Services.SQLiteBase.СоздатьТаблицы0(база.database);
                    dataBase0 = база;
                }
                return dataBase0;
            }
        }
    }
}

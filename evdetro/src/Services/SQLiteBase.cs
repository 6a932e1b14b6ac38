/*
 * Extends the KlientDB SQLite base with creation of the app's tables and static helpers: opening a
 * database file in local application data, a short vibration and a beep run on a background task.
 * Both table-creation methods create the same tables in the same order, one on the inherited
 * database and one on a given connection. ПодключитьБазу replaces the static dataBase and then
 * creates its tables. The beep length reaches the background task through a static field.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using KlientDB.API;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.Services
{
    public class SQLiteBase : KlientDB.API.SQLiteBase
    {

        public SQLiteBase(string dataPath) : base(dataPath)
        {
        }

        /// <summary>
        /// Creates the tables on the inherited database connection. Only a failure on the final log
        /// table is swallowed; errors on any earlier table reach the caller.
        /// </summary>
        public void СоздатьТаблицы()
        {
            var const_ = new Models.ConstantSQLite(database);
            const_.CreateTable();

            var connect = new Models.ConnectSQLite(database);
            connect.CreateTable();

            var pict = new Models.КартинкаSQLite(database);
            pict.CreateTable();

            var topic = new Models.ТемыSQLite(database);
            topic.CreateTable();

            var webm = new Models.СообщенияWEB(database);
            webm.CreateTable();

            var номенклатура = new Models.НоменклатураSQLLite(database);
            номенклатура.CreateTable();

            var контрагенты = new SaleDB.API.КонтрагентыSQLLite(database);
            контрагенты.CreateTable();

            var долги = new SaleDB.API.ДолгиSQLLite(database);
            долги.CreateTable();

            var единицы = new SaleDB.API.ЕдиницыSQLLite(database);
            единицы.CreateTable();

            var заявки = new SaleDB.API.ЗаявкиSQLLite<SaleModul.Data.Заявки, SaleModul.Data.ЗаявкиТовары>(database);
            заявки.CreateTable();

            var заявки_товаров = new SaleDB.API.ЗаявкиТоварыSQLLite<SaleModul.Data.ЗаявкиТовары>(database);
            заявки_товаров.CreateTable();

            var остатки = new Models.ОстаткиНоменклатурыSQLite(database);
            остатки.CreateTable();

            var типы_цен = new SaleDB.API.ТипыЦенSQLLite(database);
            типы_цен.CreateTable();

            var цены = new SaleDB.API.ЦеныSQLLite(database);
            цены.CreateTable();

            // An exception from the log table is ignored, so it never reaches the caller.
            try
            {
                var логи = new Models.ЛогиSQLite(database);
                логи.CreateTable();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs the same sequence as СоздатьТаблицы against any connection, without needing an
        /// instance.
        /// </summary>
        public static void СоздатьТаблицы0(SQLite.SQLiteConnection database)
        {
            var const_ = new Models.ConstantSQLite(database);
            const_.CreateTable();

            var connect = new Models.ConnectSQLite(database);
            connect.CreateTable();

            var pict = new Models.КартинкаSQLite(database);
            pict.CreateTable();

            var topic = new Models.ТемыSQLite(database);
            topic.CreateTable();

            var webm = new Models.СообщенияWEB(database);
            webm.CreateTable();

            var номенклатура = new Models.НоменклатураSQLLite(database);
            номенклатура.CreateTable();

            var контрагенты = new SaleDB.API.КонтрагентыSQLLite(database);
            контрагенты.CreateTable();

            var долги = new SaleDB.API.ДолгиSQLLite(database);
            долги.CreateTable();

            var единицы = new SaleDB.API.ЕдиницыSQLLite(database);
            единицы.CreateTable();

            var заявки = new SaleDB.API.ЗаявкиSQLLite<SaleModul.Data.Заявки, SaleModul.Data.ЗаявкиТовары>(database);
            заявки.CreateTable();

            var заявки_товаров = new SaleDB.API.ЗаявкиТоварыSQLLite<SaleModul.Data.ЗаявкиТовары>(database);
            заявки_товаров.CreateTable();

            var остатки = new Models.ОстаткиНоменклатурыSQLite(database);
            остатки.CreateTable();

            var типы_цен = new SaleDB.API.ТипыЦенSQLLite(database);
            типы_цен.CreateTable();

            var цены = new SaleDB.API.ЦеныSQLLite(database);
            цены.CreateTable();

            try
            {
                var логи = new Models.ЛогиSQLite(database);
                логи.CreateTable();
            }
            catch (Exception)
            {
            }
        }

        public void УдалитьДокументы()
        {
        }

        public static void ClicKey()
        {
            // A 30 millisecond vibration.
            Vibration.Vibrate(TimeSpan.FromSeconds(0.03));
        }

        public static void ПодключитьБазуПоИД(string ИДбазы)
        {
            // For example, the id "7" opens the file "dd7.db".
            ПодключитьБазу("dd" + ИДбазы + ".db");
        }
        public static void ПодключитьБазу(string база)
        {
            // The file sits in local application data, and the new instance replaces the inherited
            // static dataBase for all later users.
            dataBase = new SQLiteBase(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), база));
            // A new base gets its tables here; existing tables are left as they are.
            ((SQLiteBase)dataBase).СоздатьТаблицы();
        }

        /// <summary>
        /// Set by the callers below and read by Сигнал only when the background task actually runs.
        /// </summary>
        private static int ДлинаЗвука;
        public static void СигналФоново(int длина)
        {
            ДлинаЗвука = длина;
            // The task is discarded, so nothing waits on the beep and its exceptions are not
            // observed here.
            var _ = Task.Run(() =>
            {
                Сигнал();
            });
        }

        public static void СигналФоновоТревога()
        {
            // A fixed length of 500 is used for the alarm beep.
            ДлинаЗвука = 500;
            var _ = Task.Run(() =>
            {
                Сигнал();
            });
        }
        public static void Сигнал()
        {
            // The platform implementation of ISS is resolved at call time and given the current
            // stored length.
            DependencyService.Get<ISS>().Beep(ДлинаЗвука);
            return;
        }
    }
}

using System;
using System.IO;
using System.Linq;
using Xunit;
using Базы = KlientDB.API.SQLiteBase;

// The app keeps its open bases in statics (SQLiteBase.DataBase, DataBase0): tests that open
// or switch them must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace evdetro.Tests
{
    /// <summary>
    /// Local storage of the KlientDB library as the app's classes use it; local data in a temporary folder.
    /// </summary>
    public class KlientDBTests
    {
        static KlientDBTests()
        {
            if (Environment.GetEnvironmentVariable("XDG_DATA_HOME") == null)
            {
                var папка = Directory.CreateTempSubdirectory("evdetro-klientdb").FullName;
                Environment.SetEnvironmentVariable("HOME", папка);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(папка, ".local", "share"));
            }
        }

        public KlientDBTests()
        {
            new Models.ConstantSQLite(Базы.DataBase0.database).CreateTable();
            new Models.ConnectSQLite(Базы.DataBase0.database).CreateTable();
            new Models.ConstantSQLite(Базы.DataBase.database).CreateTable();
            new Models.ConnectSQLite(Базы.DataBase.database).CreateTable();
        }

        /// <summary>
        /// An option written as НастройкиГлавнойСтраницыViewModel writes it is read back under the same key;
        /// a key never written gives the default.
        /// </summary>
        [Fact]
        public void НастройкаЧитаетсяПодКлючомЗаписи()
        {
            var константы = new Models.ConstantSQLite();
            константы.SaveItemBool("ОпцияОбращения", false);
            константы.SaveItem("НаименованиеОбращения", "Вопросы кандидату");

            var чтение = new Models.ConstantSQLite();
            Assert.False(чтение.ПолучитьБулево("ОпцияОбращения", true));
            Assert.Equal("Вопросы кандидату", чтение.Получить("НаименованиеОбращения", "Ваши вопросы"));
            Assert.True(чтение.ПолучитьБулево("КлючБезЗаписи" + Guid.NewGuid(), true));
            Assert.Null(чтение.GetItem("КлючБезЗаписи" + Guid.NewGuid()));
        }

        /// <summary>
        /// ConnectViewModel saves a profile to the current base and to DataBase0; deleting it (the connection
        /// page) acts on DataBase0's list only.
        /// </summary>
        [Fact]
        public void ПрофильПодключенияСохраняетсяВОбеБазыИУдаляется()
        {
            var ид = Guid.NewGuid().ToString();
            var профиль = new Data.ConnectParam { Id = ид, IPServer = "127.0.0.1:8080", NameService = "office", NameConnect = "Штаб", User = "office", Password = "pass" };
            new Models.ConnectSQLite(Базы.DataBase.database).SaveItem(профиль);
            new Models.ConnectSQLite(Базы.DataBase0.database).SaveItem(профиль);

            var список0 = new Models.ConnectSQLite(Базы.DataBase0.database);
            Assert.Equal("Штаб", список0.GetItems().Single(п => п.Id == ид).NameConnect);
            Assert.Equal("office", new Models.ConnectSQLite(Базы.DataBase.database).GetItem(ид).NameService);

            new Models.ConnectSQLite(Базы.DataBase0.database).DeleteItem(ид);
            Assert.DoesNotContain(список0.GetItems(), п => п.Id == ид);
            Assert.NotNull(new Models.ConnectSQLite(Базы.DataBase.database).GetItem(ид));
        }

        /// <summary>
        /// A profile built from a server reply ("name#-#value" pairs) is stored in the base it is given.
        /// </summary>
        [Fact]
        public void ПрофильИзОтветаСервераЗаписываетсяВБазу()
        {
            var ид = Guid.NewGuid().ToString();
            var профиль = new Data.ConnectParam(Базы.DataBase0.database, "Id#-#" + ид + "#$#IPServer#-#127.0.0.1:9#$#IsServerLicenziy#-#1#$#Незнакомое#-#x");
            Assert.True(профиль.IsServerLicenziy);
            Assert.Equal("127.0.0.1:9", new Models.ConnectSQLite().GetItem(ид).IPServer);
        }
    }
}

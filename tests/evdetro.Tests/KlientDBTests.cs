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

        /// <summary>
        /// Options are read back under the keys they are written with: the main-page settings screen shows
        /// what the settings table holds under ОпцияОбращения, ЕстьБилеты ...; a key never written gives the default.
        /// </summary>
        [Fact]
        public void НастройкаЧитаетсяПодКлючомЗаписи()
        {
            var константы = new Models.ConstantSQLite();
            константы.SaveItemBool("ОпцияОбращения", true);
            константы.SaveItemBool("ЕстьБилеты", false);
            константы.SaveItem("НаименованиеОбращения", "Вопросы кандидату");

            var экран = new CaldeLin.НастройкиГлавнойСтраницы.НастройкиГлавнойСтраницыViewModel();
            Assert.True(экран.ОпцииОбращение);
            Assert.False(экран.ЕстьБилеты);
            Assert.Equal("Вопросы кандидату", экран.НаименованиеОбращения);

            var чтение = new Models.ConstantSQLite();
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
        /// A card's body goes through its text form (BaseViewModelКарточка: Содержание = Документ.ПолучитьТХТ(),
        /// then Заполнить(Содержание)) without losing blocks, styles or colours; plain text becomes one text block.
        /// </summary>
        [Fact]
        public void ДокументПереживаетТекстовуюФорму()
        {
            var документ = new Data.ДокументПросмотр();
            документ.ФонЦвет.Установить(10, 20, 30, 255);
            var строка = new Data.ДокументСтрока { Текст = "Встреча в 18:00", РазмерТекст = Data.ДокументСтрока.РазмерыТекста[3], НаписаниеTXT = Data.ДокументСтрока.Написания[1] };
            строка.ТекстЦвет.Установить(200, 0, 0, 255);
            документ.Строки.Add(строка);
            документ.Строки.Add(new Data.ДокументСтрока { Тип = "1", КартинкиИД = "" });

            var прочитанный = new Data.ДокументПросмотр();
            прочитанный.Заполнить(документ.ПолучитьТХТ(), "#$$#", "#--#");
            Assert.Equal(2, прочитанный.Строки.Count);
            Assert.Equal("Встреча в 18:00", прочитанный.Строки[0].Текст);
            Assert.Equal(Data.ДокументСтрока.Написания[1], прочитанный.Строки[0].НаписаниеTXT);
            Assert.Equal(200, прочитанный.Строки[0].ТекстЦвет.R);
            Assert.Equal("1", прочитанный.Строки[1].Тип);
            Assert.Equal(документ.ФонЦвет.ПолучитьТХТ(), прочитанный.ФонЦвет.ПолучитьТХТ());

            прочитанный.Заполнить("Просто текст");
            Assert.Equal("Просто текст", прочитанный.Строки.Single().Текст);
        }

        /// <summary>
        /// A camera shot becomes a picture as MediaPage makes it (ПолучитьКартинку: size and a 120×180
        /// preview), is stored under its owner, and is read back by its id and by its owner.
        /// </summary>
        [Fact]
        public void КартинкаСохраняетсяУменьшаетсяИЧитается()
        {
            byte[] снимок;
            using (var b = new SkiaSharp.SKBitmap(800, 600))
            {
                using (var c = new SkiaSharp.SKCanvas(b)) c.Clear(SkiaSharp.SKColors.CornflowerBlue);
                using (var d = b.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 90)) снимок = d.ToArray();
            }
            var картинка = Data.Картинка.ПолучитьКартинку(снимок, 80);
            var владелец = "o" + Guid.NewGuid();
            картинка.Владелец = владелец;
            картинка.Save();

            var прочитанная = new Data.Картинка(картинка.ID);
            Assert.False(прочитанная.ТребуетсяЗагрузка);
            Assert.Equal(new[] { 800, 600 }, new[] { прочитанная.ШиринаКартинки, прочитанная.ВысотаКартинки });
            Assert.Equal(new[] { 800, 600 }, прочитанная.ПолучитьРазмерBitmapИзСтроки());
            using (var превью = SkiaSharp.SKBitmap.Decode(Convert.FromBase64String(прочитанная.КартинкаТХТ120)))
                Assert.Equal(new[] { 120, 90 }, new[] { превью.Width, превью.Height });
            Assert.Equal(картинка.ID, new KlientDB.API.КартинкаSQLite<Data.Картинка>().GetItems(владелец).Single().ID);
        }

        /// <summary>
        /// An id with no stored picture gives an empty picture waiting for the server.
        /// </summary>
        [Fact]
        public void НеизвестнаяКартинкаЖдетЗагрузки()
        {
            var картинка = new Data.Картинка(Guid.NewGuid().ToString());
            Assert.True(картинка.ТребуетсяЗагрузка);
            Assert.False(картинка.НеПустая);
        }

        /// <summary>
        /// Логи.Добавить, called by the Android head's jobs, stores the entry; the log list shows it first.
        /// </summary>
        [Fact]
        public void ЗаписьЖурналаДобавляетсяИВидна()
        {
            var метка = Guid.NewGuid().ToString();
            Data.Логи.Добавить("BootReceiver", "OnReceive", метка, "3");
            var первая = new Models.ЛогиSQLite().GetItems().First();
            Assert.Equal(метка, первая.Метка);
            Assert.Equal("BootReceiver", первая.Модуль);
            Assert.Equal("3", первая.Сообщение);
        }
    }
}

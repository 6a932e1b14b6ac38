extern alias server;
using System;
using System.IO;
using System.Threading.Tasks;
using evdetro.Services;
using Xamarin.Forms;
using Xunit;
using static evdetro.Tests.Общее;

namespace evdetro.Tests
{
    /// <summary>
    /// The office's server stand-in and the licence server stand-in, each on a free port of 127.0.0.1.
    /// </summary>
    public class СерверыFixture : IDisposable
    {
        public readonly server::Server.Сервер Сервер = new server::Server.Сервер(Path.Combine(AppContext.BaseDirectory, "Данные.txt"));
        public readonly server::Server.СерверЛицензий Лицензии = new server::Server.СерверЛицензий();
        public string Адрес => "127.0.0.1:" + Сервер.Порт;

        public СерверыFixture()
        {
            // On a phone the app's data folder exists; ConnectViewModel opens bases under it.
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            Сервер.Запустить();
            Лицензии.Запустить();
            Environment.SetEnvironmentVariable("EVDETRO_LICENCE_SERVER", "127.0.0.1:" + Лицензии.Порт);
        }

        /// <summary>
        /// The base as a connection by code leaves it: its file and the server's settings.
        /// </summary>
        public Models.ConstantSQLite ПодключитьБазу()
        {
            Services.SQLiteBase.ПодключитьБазуПоИД(База);
            var к = new Models.ConstantSQLite();
            к.SaveItem("IPServer", Адрес);
            к.SaveItem("NameService", "office");
            к.SaveItem("User", "office");
            к.SaveItem("Password", "office-pass");
            к.SaveItem("ИДЛицензии", База);
            return к;
        }

        public void Dispose()
        {
            Сервер.Остановить();
            Лицензии.Остановить();
        }
    }

    [Collection("Приложение")]
    public class WebTests : IClassFixture<СерверыFixture>
    {
        readonly СерверыFixture f;
        public WebTests(СерверыFixture f) { this.f = f; }

        static Task<(string данные, string ошибка)> Выполнить(WebServiceSOAP ws)
        {
            var tcs = new TaskCompletionSource<(string, string)>();
            ws.Ответ += (д, о) => tcs.TrySetResult((д, о));
            ws.ВыполнитьФоново();
            return tcs.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        static Task<(string данные, string ошибка)> Ждать(Action<Шифрование0.Событие> подписать, Action вызвать)
        {
            var tcs = new TaskCompletionSource<(string, string)>();
            подписать((д, о) => tcs.TrySetResult((д, о)));
            вызвать();
            return tcs.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// The connection page's button on the manual path: the profile's server, service, user and
        /// password, and the code; done when the page sends "StartView" on its way to the main page.
        /// </summary>
        async Task<ViewModels.ConnectViewModel> ПодключитьсяПоКоду()
        {
            var страница = new ViewModels.ConnectViewModel();
            страница.IsServerLicenziy = false;
            страница.IPServer = f.Адрес;
            страница.NameService = "office";
            страница.User = "office";
            страница.Password = "office-pass";
            страница.Kod = "1234-5678";
            var подписчик = new object();
            var готово = new TaskCompletionSource();
            MessagingCenter.Subscribe<ViewModels.BaseViewModel>(подписчик, "StartView", _ => готово.TrySetResult());
            страница.OnClicConect.Execute(null);
            await готово.Task.WaitAsync(TimeSpan.FromSeconds(10));
            MessagingCenter.Unsubscribe<ViewModels.BaseViewModel>(подписчик, "StartView");
            return страница;
        }

        /// <summary>
        /// Connecting by code through the manual path gives the base its id (the local base dd&lt;id&gt;.db,
        /// ИДЛицензии), and the main page's ПолучитьОсновныеНастройки brings the office's settings into it.
        /// </summary>
        [Fact]
        public async Task ПодключениеПоКодуДаетБазеИДИНастройкиОфиса()
        {
            var страница = await ПодключитьсяПоКоду();

            Assert.Equal(База, страница.IDЛицении);
            Assert.EndsWith("dd" + База + ".db", KlientDB.API.SQLiteBase.DataBase.database.DatabasePath);
            Assert.Equal(База, new Models.ConstantSQLite().Получить("ИДЛицензии"));
            var константы = new Models.ConstantSQLite();
            var (_, ошибка) = await Ждать(о => константы.Ответ += о, константы.ПолучитьОсновныеНастройки);
            Assert.Equal("", ошибка);
            Assert.Equal("Штаб кандидата Петрова", new Models.ConstantSQLite().Получить("ТорговаяМарка"));
            Assert.True(new Models.ConstantSQLite().ПолучитьБулево("ОпцияОбращения"));
        }

        /// <summary>
        /// Through the licence server (its address from EVDETRO_LICENCE_SERVER), the stand-in refuses and
        /// the connection page shows the refusal.
        /// </summary>
        [Fact]
        public async Task ПодключениеЧерезСерверЛицензийПоказываетОтказ()
        {
            var страница = new ViewModels.ConnectViewModel();
            страница.Kod = "1234-5678";
            var показано = new TaskCompletionSource();
            страница.PropertyChanged += (s, e) => { if (e.PropertyName == "IsVisibleError" && страница.IsVisibleError) показано.TrySetResult(); };
            страница.OnClicConect.Execute(null);
            await показано.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.True(страница.IsServerLicenziy);
            Assert.Equal(server::Server.СерверЛицензий.ТекстОтказа, страница.ТекстОшибки);
        }

        /// <summary>
        /// A voter's question in an article's discussion goes up to the server and comes back in the
        /// discussion's list.
        /// </summary>
        [Fact]
        public async Task СообщениеВыгруженноеНаСерверВозвращаетсяВОбсуждении()
        {
            await ПодключитьсяПоКоду();
            var статья = new Data.Статьи { Id = "6a7b8c9d-0e1f-4a2b-8c3d-4e5f6a7b8c90" };
            var вопрос = new Data.Сообщение { Содержание = "Будет ли освещение в парке?", ИДСтатья = статья.Id, ТипСообщения = "Входящий" };
            var отправка = new Models.СообщенияWEB();
            var (ид, ошибка) = await Ждать(о => отправка.Ответ += о, () => отправка.Отправить(вопрос, false));
            Assert.Equal(("", вопрос.Id), (ошибка, ид));

            var чтение = new Models.СообщенияWEB();
            var список = new TaskCompletionSource<System.Collections.Generic.List<Data.Сообщение>>();
            чтение.ОтветСообщенияСДатой += (с, дата, о) => список.TrySetResult(с);
            чтение.СообщенияОбсуждения(статья, "");
            var прочитано = (await список.Task.WaitAsync(TimeSpan.FromSeconds(10))).Find(с => с.Id == вопрос.Id);
            Assert.Equal("Будет ли освещение в парке?", прочитано.Содержание);
        }

        /// <summary>
        /// A code the server has not registered gives an empty reply without an error, which the
        /// connection page shows as "Код подключения указан неверно!!!".
        /// </summary>
        [Fact]
        public async Task НезарегистрированныйКодДаетПустойОтвет()
        {
            var ws = new WebServiceSOAP(f.Адрес, "office", "globalservice", "office", "office-pass");
            ws.Commanda = "SetAL";
            ws.ДобавитьПараметр("Kod", "0000-0000#Изберательный штаб");
            Assert.Equal(("", ""), await Выполнить(ws));
        }

        [Fact]
        public async Task НеверныйПарольДаетОшибкуИПустыеДанные()
        {
            var ws = new WebServiceSOAP(f.Адрес, "office", "globalservice", "office", "wrong");
            ws.Commanda = "SetAL";
            ws.ДобавитьПараметр("Kod", "1234-5678#Изберательный штаб");
            var (данные, ошибка) = await Выполнить(ws);
            Assert.Equal("", данные);
            Assert.Contains("авторизации", ошибка);
        }

        [Fact]
        public async Task НедоступныйСерверДаетОшибкуСоединения()
        {
            var ws = new WebServiceSOAP("127.0.0.1:1", "office", "globalservice", "office", "office-pass");
            ws.Commanda = "SetAL";
            var (данные, ошибка) = await Выполнить(ws);
            Assert.Equal("", данные);
            Assert.Equal("Невозможно соединиться с удаленным сервером", ошибка);
        }

        [Fact]
        public async Task ЗашифрованныйЗапросСервисРасшифровываетИОтвечаетЗашифрованно()
        {
            var ws = new WebServiceSOAP(f.Адрес, "office", "globalservice", "office", "office-pass");
            ws.Ключ = "k3y-0ffice-A";
            ws.КлючШ = "k3y-0ffice-B";
            ws.Commanda = "GetFiscalPacet";
            ws.ДобавитьПараметр("Parametrs", "ИДБазы#-#" + База + "#$#ТипДокумента#-#ОтчетДолги#$#ВидОтчета#-#Долги#$#Контрагент#-#k1");
            var (данные, ошибка) = await Выполнить(ws);
            Assert.Equal("", ошибка);
            var строки = данные.Split("#$#");
            Assert.Equal(2, строки.Length);
            Assert.Equal(new[] { "Реализация 12 от 01.12.2026", "d12" }, WebServiceSOAP.ПолучитьССылку(строки[1].Split("#-#")[1]));
        }
    }
}

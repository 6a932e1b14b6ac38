extern alias server;
using System;
using System.IO;
using System.Threading.Tasks;
using evdetro.Services;
using Xunit;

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
            var папка = Path.Combine(Path.GetTempPath(), "evdetro-web-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(папка);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", папка);
            Сервер.Запустить();
            Лицензии.Запустить();
            Environment.SetEnvironmentVariable("EVDETRO_LICENCE_SERVER", "127.0.0.1:" + Лицензии.Порт);
        }

        public void Dispose()
        {
            Сервер.Остановить();
            Лицензии.Остановить();
        }
    }

    public class WebTests : IClassFixture<СерверыFixture>
    {
        const string База = "5f0c7d3e-8a41-4c2b-9e15-2d6a7b9c0e11";
        readonly СерверыFixture f;
        public WebTests(СерверыFixture f) { this.f = f; }

        static Task<(string данные, string ошибка)> Выполнить(WebServiceSOAP ws)
        {
            var tcs = new TaskCompletionSource<(string, string)>();
            ws.Ответ += (д, о) => tcs.TrySetResult((д, о));
            ws.ВыполнитьФоново();
            return tcs.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// The licence-server path of ConnectViewModel: its address comes from EVDETRO_LICENCE_SERVER, and
        /// the stand-in refuses, so the reply is empty with the refusal as the error the page shows.
        /// </summary>
        [Fact]
        public async Task СерверЛицензийОтказывает()
        {
            var ws = new WebServiceSOAP(Environment.GetEnvironmentVariable("EVDETRO_LICENCE_SERVER") ?? "203.0.113.10:26081", "sreda", "globalservice", "<SERVICE_USER>", "<SERVICE_PASSWORD>");
            ws.Commanda = "SetAL";
            ws.ДобавитьПараметр("Kod", "1234-5678#Изберательный штаб Активация");
            var (данные, ошибка) = await Выполнить(ws);
            Assert.Equal("", данные);
            Assert.Equal(server::Server.СерверЛицензий.ТекстОтказа, ошибка);
        }

        static Task<(string данные, string ошибка)> Ждать(Action<Шифрование0.Событие> подписать, Action вызвать)
        {
            var tcs = new TaskCompletionSource<(string, string)>();
            подписать((д, о) => tcs.TrySetResult((д, о)));
            вызвать();
            return tcs.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// The manual path as ConnectViewModel runs it: the profile's server, service, user and password go
        /// into the base's constants, SetAL with the code gives the base's id, the base dd&lt;id&gt;.db is
        /// opened, and the main page's ПолучитьОсновныеНастройки brings the office's settings into it.
        /// </summary>
        async Task<string> ПодключитьсяПоКоду()
        {
            KlientDB.API.SQLiteBase.dataBase = null;
            KlientDB.API.SQLiteBase.dataBase0 = null;
            var константы0 = new Models.ConstantSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
            константы0.CreateTable();
            var ws = new WebServiceSOAP(f.Адрес, "office", "globalservice", "office", "office-pass");
            ws.Commanda = "SetAL";
            ws.ДобавитьПараметр("Kod", "1234-5678#Изберательный штаб");
            var (ид, ошибка) = await Выполнить(ws);
            Assert.Equal("", ошибка);
            константы0.SaveItem("ИДТекущейБазы", ид);
            KlientDB.API.SQLiteBase.dataBase = null;
            var константы = new Models.ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            константы.CreateTable();
            константы.SaveItem("IPServer", f.Адрес);
            константы.SaveItem("NameService", "office");
            константы.SaveItem("User", "office");
            константы.SaveItem("Password", "office-pass");
            константы.SaveItem("ИДЛицензии", ид);
            константы.SaveItem("ИДКлиента", "client-" + Guid.NewGuid());
            return ид;
        }

        [Fact]
        public async Task ПодключениеПоКодуДаетБазеИДИНастройкиОфиса()
        {
            var ид = await ПодключитьсяПоКоду();
            var константы = new Models.ConstantSQLite();
            var (_, ошибка) = await Ждать(о => константы.Ответ += о, константы.ПолучитьОсновныеНастройки);

            Assert.Equal("", ошибка);
            Assert.EndsWith("dd" + ид + ".db", KlientDB.API.SQLiteBase.DataBase.database.DatabasePath);
            Assert.Equal("Штаб кандидата Петрова", new Models.ConstantSQLite().Получить("ТорговаяМарка"));
            Assert.True(new Models.ConstantSQLite().ПолучитьБулево("ОпцияОбращения"));
        }

        [Fact]
        public async Task ПрофильВыгруженныйНаСерверВозвращаетсяПриЧтении()
        {
            await ПодключитьсяПоКоду();
            var константы = new Models.ConstantSQLite();
            константы.SaveItem("ФИО", "Иванова Анна");
            константы.SaveItem("Телефон", "+7 900 000-00-01");
            var (_, ошибка) = await Ждать(о => константы.Ответ += о, константы.УстановитьПрофиль);
            Assert.Equal("", ошибка);
            константы.SaveItem("ФИО", "");

            var чтение = new Models.ConstantSQLite();
            (_, ошибка) = await Ждать(о => чтение.Ответ += о, чтение.ПолучитьПрофиль);
            Assert.Equal("", ошибка);
            Assert.Equal("Иванова Анна", чтение.Получить("ФИО"));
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

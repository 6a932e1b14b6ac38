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
        public readonly Server.Сервер Сервер = new Server.Сервер(Path.Combine(AppContext.BaseDirectory, "Данные.txt"));
        public readonly Server.СерверЛицензий Лицензии = new Server.СерверЛицензий();
        public string Адрес => "127.0.0.1:" + Сервер.Порт;

        public СерверыFixture()
        {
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

        [Fact]
        public async Task SetALПоЗарегистрированномуКодуДаетИДБазы()
        {
            var ws = new WebServiceSOAP(f.Адрес, "office", "globalservice", "office", "office-pass");
            ws.Commanda = "SetAL";
            ws.ДобавитьПараметр("Kod", "1234-5678#Изберательный штаб");
            var (данные, ошибка) = await Выполнить(ws);
            Assert.Equal("", ошибка);
            Assert.Equal(База, данные);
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

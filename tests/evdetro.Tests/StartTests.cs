/*
 * Drives the app's first start through StartViewModel. On a blank data folder it goes from the
 * welcome page through entering a code, the connection page and the service list to the
 * confirmation page. With a saved profile it opens the service list directly. Each start points
 * XDG_DATA_HOME at a new temporary folder and clears the static base fields, so the bases open
 * there, and Dispose clears the fields again.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using evdetro.ViewModels;
using evdetro.Views;
using Xamarin.Forms;
using Xunit;
using static evdetro.Tests.Ожидание;

namespace evdetro.Tests
{
    /// <summary>
    /// The start as a new user meets it: the app started as example/ does, in a fresh data folder,
    /// and the office's server stand-in for the connection by code.
    /// </summary>
    public class StartTests : IClassFixture<СерверыFixture>, IDisposable
    {
        readonly СерверыFixture f;
        public StartTests(СерверыFixture f) { this.f = f; }

        /// <summary>The next start opens its own bases, not this test's.</summary>
        public void Dispose()
        {
            KlientDB.API.SQLiteBase.dataBase = null;
            KlientDB.API.SQLiteBase.dataBase0 = null;
        }

        /// <summary>
        /// Each call uses its own folder. Nulling both fields before Пример.Запустить keeps the
        /// start from reusing bases an earlier test left open.
        /// </summary>
        static Page Запустить()
        {
            var папка = Directory.CreateTempSubdirectory("evdetro-start").FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", папка);
            KlientDB.API.SQLiteBase.dataBase = null;
            KlientDB.API.SQLiteBase.dataBase0 = null;
            return Пример.Запустить();
        }

        /// <summary>
        /// Evaluated on each read, so waits on it see pages pushed later.
        /// </summary>
        static Page Верхняя => Shell.Current.Navigation.NavigationStack.Last();

        [Fact]
        public void НовыйПользовательПоКодуПодключаетсяИПопадаетНаСтраницуПодключения()
        {
            var страница = Запустить();
            var старт = (StartViewModel)страница.BindingContext;
            Assert.Equal("Страница1", старт.ТекущаяСтраница);

            старт.OnВводКода.Execute(null);
            Assert.Equal("Страница2", старт.ТекущаяСтраница);
            // Keys 1 and 2 type the code that the connection page then holds as Kod "12".
            старт.OnClick1.Execute(null);
            старт.OnClick2.Execute(null);
            старт.OnClickOK.Execute(null);
            var подключение = (ConnectViewModel)((ConnectPage)Верхняя).BindingContext;
            Assert.Equal("12", подключение.Kod);

            подключение.OnClicTip.Execute(null);
            подключение.IPServer = f.Адрес;
            подключение.NameService = "office";
            подключение.User = "office";
            подключение.Password = "office-pass";
            подключение.Kod = "1234-5678";
            подключение.OnClicConect.Execute(null);
            // The connection finishes in the background, so the test polls until the service list,
            // Страница3, is shown.
            Ждать(() => старт.ТекущаяСтраница == "Страница3");
            var сервис = Assert.Single(старт.Items);
            Assert.Equal("5f0c7d3e-8a41-4c2b-9e15-2d6a7b9c0e11", сервис.IDLicenzia);

            старт.SelectСервис = сервис;
            Ждать(() => Верхняя is ПодтверждениеPage);
            Assert.Same(сервис, ((ПодтверждениеViewModel)Верхняя.BindingContext).Подключение);
            // Choosing the service also switches the current base to the file dd<licence id>.db.
            Assert.EndsWith("dd5f0c7d3e-8a41-4c2b-9e15-2d6a7b9c0e11.db", KlientDB.API.SQLiteBase.DataBase.database.DatabasePath);
        }

        /// <summary>
        /// A user with a saved connection starts on the list of services instead of the welcome page.
        /// </summary>
        [Fact]
        public void СохраненноеПодключениеОткрываетСписокСервисов()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("evdetro-start").FullName);
            // DataBase0 must reopen in the new folder before the profile is saved to it. dataBase
            // is cleared afterwards so the start opens a fresh current base too.
            KlientDB.API.SQLiteBase.dataBase0 = null;
            new Data.ConnectParam { Id = "b1", NameConnect = "Штаб кандидата" }.Save(KlientDB.API.SQLiteBase.DataBase0.database);
            KlientDB.API.SQLiteBase.dataBase = null;

            var страница = Пример.Запустить();

            Assert.Equal("Страница3", ((StartViewModel)страница.BindingContext).ТекущаяСтраница);
            Assert.Contains("Штаб кандидата", Пример.Тексты(страница));
        }
    }
}

using System;
using System.Linq;
using System.Threading;
using evdetro.ViewModels;
using evdetro.Views;
using Xamarin.Forms;
using Xunit;

namespace evdetro.Tests
{
    /// <summary>
    /// The office's administration through its pages' view models: login on ПодтверждениеPage, tasks,
    /// users, licences, licence requests, themes, profile, settings and the log, against the server stand-in.
    /// </summary>
    [Collection("Приложение")]
    public class AdminTests : IClassFixture<СерверыFixture>
    {
        const string База = "5f0c7d3e-8a41-4c2b-9e15-2d6a7b9c0e11";
        const string Админ = "2b3c4d5e-6f70-4182-93a4-b5c6d7e8f901";
        readonly СерверыFixture f;

        public AdminTests(ПриложениеFixture приложение, СерверыFixture f)
        {
            this.f = f;
            // The base as a connection by code leaves it: its file and the server's settings.
            Services.SQLiteBase.ПодключитьБазуПоИД(База);
            var к = new Models.ConstantSQLite();
            к.SaveItem("IPServer", f.Адрес);
            к.SaveItem("NameService", "office");
            к.SaveItem("User", "office");
            к.SaveItem("Password", "office-pass");
            к.SaveItem("ИДЛицензии", База);
            Навигация.PopToRootAsync(false);
        }

        static INavigation Навигация => Application.Current.MainPage.Navigation;

        static Page Верхняя => Навигация.NavigationStack.Last();

        static void Ждать(Func<bool> условие)
        {
            for (int i = 0; i < 200 && !условие(); i++)
                Thread.Sleep(50);
            Assert.True(условие());
        }

        /// <summary>
        /// The login page of the office's service as StartViewModel opens it for a chosen service.
        /// </summary>
        ПодтверждениеViewModel Вход()
        {
            var сервис = new Data.ConnectParam { Id = "adm1", IDLicenzia = База, IPServer = f.Адрес, NameService = "office", User = "office", Password = "office-pass", NameConnect = "Штаб" };
            var страница = new ПодтверждениеPage();
            var vm = (ПодтверждениеViewModel)страница.BindingContext;
            vm.Инициализировать(сервис, null);
            Навигация.PushAsync(страница);
            return vm;
        }

        /// <summary>
        /// «Выбор пользователя» opens the staff list in picker mode; the tapped account becomes the user.
        /// </summary>
        static void ВыбратьПользователя(ПодтверждениеViewModel вход)
        {
            вход.OnМеню.Execute("Выбор пользователя");
            var список = (СписокПользователейViewModel)Верхняя.BindingContext;
            Ждать(() => список.Список?.Count > 0);
            список.SelectedMessage = список.Список.Single(с => с.Id == Админ);
            Ждать(() => вход.Пользователь?.Id == Админ);
        }

        [Fact]
        public void ВходПользователяСПаролемОткрываетГлавноеМеню()
        {
            var вход = Вход();
            ВыбратьПользователя(вход);
            вход.СохранитьПараметрыВхода = true;
            вход.Пароль = "1111";
            вход.OnМеню.Execute("Войти");

            Ждать(() => Верхняя is ShopPage);
            var к = new Models.ConstantSQLite();
            Assert.Equal((Админ, "1111"), (к.Получить("ПользовательИД"), к.Получить("Пароль")));
        }

        [Fact]
        public void НеверныйПарольНеПускаетВМеню()
        {
            var вход = Вход();
            ВыбратьПользователя(вход);
            вход.Пароль = "0000";
            вход.OnМеню.Execute("Войти");

            Ждать(() => вход.ТекстОшибки == "Неверный пароль");
            Assert.IsType<ПодтверждениеPage>(Верхняя);
        }

        /// <summary>
        /// The licence keypad: a code the server knows gives the base's licence to this phone.
        /// </summary>
        [Fact]
        public void КодЛицензииСКлавиатурыПодключаетБазу()
        {
            var вход = Вход();
            var к = new Models.ConstantSQLite();
            к.SaveItem("ИДКлиента", "");
            foreach (var цифра in "987") вход.OnClick.Execute(цифра.ToString());
            вход.OnClick.Execute("С");
            foreach (var цифра in "24681357") вход.OnClick.Execute(цифра.ToString());
            вход.OnАктивация.Execute(null);

            Ждать(() => Верхняя is ShopPage);
            Assert.Equal(База, new Models.ConstantSQLite().Получить("ИДКлиента"));
            Assert.False(вход.ПоказыватьКлавиатуру);
        }

        [Fact]
        public void НеизвестныйКодЛицензииОтклоняется()
        {
            var вход = Вход();
            foreach (var цифра in "11112222") вход.OnClick.Execute(цифра.ToString());
            вход.OnАктивация.Execute(null);

            Ждать(() => вход.ТекстОшибки == "Неверно введен код");
        }

        /// <summary>
        /// «Удалить» asks first; agreed, the service leaves the saved list and the page closes.
        /// </summary>
        [Fact]
        public void УдалениеСервисаУбираетЕгоИзСписка()
        {
            var вход = Вход();
            вход.Подключение.Save(KlientDB.API.SQLiteBase.DataBase0.database);
            var вернулись = false;
            вход.ВозвратНаГлавную += (о, ош) => вернулись = true;
            Отвечать(true);
            вход.OnНажатиеУдалить.Execute(null);

            Ждать(() => вернулись);
            Assert.Null(new KlientDB.API.ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database).GetItem("adm1"));
            Assert.IsNotType<ПодтверждениеPage>(Верхняя);
        }

        /// <summary>
        /// What the platform does with a page's question: shows it and gives the user's answer.
        /// </summary>
        static void Отвечать(bool ответ)
        {
            MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>(typeof(AdminTests), "Xamarin.SendAlert");
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(typeof(AdminTests), "Xamarin.SendAlert", (p, a) => a.SetResult(ответ));
            Application.Current.MainPage.IsPlatformEnabled = true;
        }
    }
}

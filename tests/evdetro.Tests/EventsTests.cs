using System;
using System.Linq;
using System.Threading;
using evdetro.Мероприятия.View;
using evdetro.Мероприятия.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace evdetro.Tests
{
    /// <summary>
    /// The events module (events, places, payment types, tickets, guests) and the partners' goods,
    /// cart and orders, through their pages' view models on the office's server stand-in (its data
    /// file holds a place, payment types, a partner with goods and an event).
    /// </summary>
    [Collection("Приложение")]
    public class EventsTests : IClassFixture<СерверыFixture>
    {
        const string База = "5f0c7d3e-8a41-4c2b-9e15-2d6a7b9c0e11";
        const string Клиент = "8e1f0a2b-3c4d-4e5f-9a0b-1c2d3e4f5a61";
        readonly СерверыFixture f;

        public EventsTests(ПриложениеFixture приложение, СерверыFixture f)
        {
            this.f = f;
            Services.SQLiteBase.ПодключитьБазуПоИД(База);
            var к = new Models.ConstantSQLite();
            к.SaveItem("IPServer", f.Адрес);
            к.SaveItem("NameService", "office");
            к.SaveItem("User", "office");
            к.SaveItem("Password", "office-pass");
            к.SaveItem("ИДЛицензии", База);
            к.SaveItem("ИДКлиента", Клиент);
        }

        static INavigation Навигация => Application.Current.MainPage.Navigation;

        static Page Верхняя => Навигация.ModalStack.LastOrDefault() ?? Навигация.NavigationStack.Last();

        static void Ждать(Func<bool> условие)
        {
            for (int i = 0; i < 200 && !условие(); i++)
                Thread.Sleep(50);
            Assert.True(условие());
        }

        /// <summary>
        /// The main menu's "СписокМероприятий": the page, then ПередОткрытием starts the refresh.
        /// </summary>
        static МероприятияСписокViewModel Мероприятия()
        {
            var p = new СписокМероприятийPage();
            var vm = (МероприятияСписокViewModel)p.BindingContext;
            vm.ПередОткрытием();
            Ждать(() => vm.Список.Count > 0);
            vm.СчетчикСтоп = true;
            return vm;
        }

        [Fact]
        public void СписокМероприятийОткрываетКарточкуСМестомОплатамиИПартнерами()
        {
            var список = Мероприятия();
            var событие = Assert.Single(список.Список);
            Assert.Equal("Встреча с кандидатом", событие.Наименование);

            список.ВыделенныйЭлемент = событие;
            Ждать(() => Верхняя is КарточкаМероприятияИзбирательPage || Верхняя is КарточкаМероприятияPage);
            var карточка = (КарточкаМероприятияViewModel)Верхняя.BindingContext;
            Ждать(() => карточка.Item.СписокПартеров.Count == 1 && карточка.Item.СписокВидовОплат.Count == 1);
            Assert.Equal(1000, карточка.Item.СписокПартеров[0].СуммаМинимальногоЗаказа);
            Assert.Equal("Наличные", карточка.Item.СписокВидовОплат[0].Наименование);
        }
    }
}

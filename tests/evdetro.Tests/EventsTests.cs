using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using evdetro.Мероприятия.View;
using evdetro.Мероприятия.ViewModel;
using Xamarin.Forms;
using Xunit;
using static evdetro.Tests.Общее;
using static evdetro.Tests.Ожидание;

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
        const string Клиент = "8e1f0a2b-3c4d-4e5f-9a0b-1c2d3e4f5a61";
        readonly СерверыFixture f;

        public EventsTests(ПриложениеFixture приложение, СерверыFixture f)
        {
            this.f = f;
            var к = f.ПодключитьБазу();
            к.SaveItem("ИДКлиента", Клиент);
            // The service's style, as the main page sets it once connected (tiles read it).
            Models.Стиль.СтильСервиса ??= new Models.Стиль();
            // Each test starts on the start page, as the back button would leave it.
            while (Навигация.ModalStack.Count > 0) Навигация.PopModalAsync(false).Wait();
            Навигация.PopToRootAsync(false).Wait();
        }

        static Page Верхняя => Навигация.ModalStack.LastOrDefault() ?? Навигация.NavigationStack.Last();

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
            var событие = Assert.Single(список.Список, м => м.Id == "ev1");
            Assert.Equal("Встреча с кандидатом", событие.Наименование);

            var карточка = Мероприятие(список);
            Ждать(() => карточка.Item.СписокПартеров.Count == 1 && карточка.Item.СписокВидовОплат.Count == 1);
            Assert.Equal(1000, карточка.Item.СписокПартеров[0].СуммаМинимальногоЗаказа);
            Assert.Equal("Наличные", карточка.Item.СписокВидовОплат[0].Наименование);
        }

        /// <summary>
        /// An event with payment types and no partners: its card lists the payment types, and a save
        /// keeps them on the server.
        /// </summary>
        [Fact]
        public void МероприятиеБезПартнеровСохраняетВидыОплат()
        {
            f.Сервер.Записать("Мероприятия", new() { ["ИДБазы"] = База, ["Id"] = "ev3", ["IdParent"] = "", ["Наименование"] = "Сбор подписей", ["ВидыОплат"] = "v1", ["Партнеры"] = "", ["УсловияПартнеров"] = "" });
            var список = Мероприятия();
            Выбрать(список, м => м.Id == "ev3");
            Ждать(() => Верхняя.BindingContext is КарточкаМероприятияViewModel);
            var карточка = (КарточкаМероприятияViewModel)Верхняя.BindingContext;
            Ждать(() => карточка.Item.СписокВидовОплат.Count == 1);

            карточка.Item.Наименование = "Сбор подписей у метро";
            карточка.OnМеню.Execute("Сохранить");
            Assert.Equal("v1", НаСервере("Мероприятия", "Сбор подписей у метро")["ВидыОплат"]);
        }

        /// <summary>
        /// A photo put in the event card's description («Редактировать», «Картинка») is uploaded with the event.
        /// </summary>
        [Fact]
        public void ФотоОписанияМероприятияВыгружаетсяСМероприятием()
        {
            f.Сервер.Записать("Мероприятия", new() { ["ИДБазы"] = База, ["Id"] = "ev5", ["IdParent"] = "", ["Наименование"] = "Выставка рисунков", ["ВидыОплат"] = "v1", ["Партнеры"] = "", ["УсловияПартнеров"] = "" });
            Выбрать(Мероприятия(), м => м.Id == "ev5");
            Ждать(() => Верхняя.BindingContext is КарточкаМероприятияViewModel);
            var карточка = (КарточкаМероприятияViewModel)Верхняя.BindingContext;
            Ждать(() => карточка.Item.СписокВидовОплат.Count == 1);
            карточка.OnМеню.Execute("Редактировать");
            Ждать(() => Верхняя is Views.РедакторPage);
            var редактор = (ViewModels.РедакторViewModel)Верхняя.BindingContext;
            var фото = Сфотографировать(редактор.OnМеню, "Картинка");
            Ждать(() => редактор.ТекущаяСтрока.КартинкиИД == фото.ID);
            редактор.OnМеню.Execute("Скрыть");
            редактор.OnВыход.Execute(null);
            карточка.OnМеню.Execute("Сохранить");

            Ждать(() => f.Сервер.Найти("Картинки", База).Any(з => з.GetValueOrDefault("Id") == фото.ID));
        }

        /// <summary>
        /// The tap on a row of a list page as its ListView gives it (the selected item).
        /// </summary>
        static void Выбрать<T>(ViewModels.BaseViewModelСписокСправочник<T> список, Func<T, bool> какой) where T : KlientDB.Справочник, new()
        {
            Ждать(() => список.Список.Any(какой));
            список.ВыделенныйЭлемент = список.Список.First(какой);
        }

        /// <summary>
        /// The admin's "+" on the events list: the popup asks group or element, the admin card opens
        /// for the new event; its place, payment type and partner are picked from the lists it opens,
        /// and "Сохранить" uploads the event with them.
        /// </summary>
        [Fact]
        public void НовоеМероприятиеСМестомОплатойИПартнеромСохраняетсяНаСервере()
        {
            var список = Мероприятия();
            Создать(список);
            Ждать(() => Верхняя is КарточкаМероприятияPage);
            var карточка = (КарточкаМероприятияViewModel)Верхняя.BindingContext;
            карточка.Item.Наименование = "Концерт во дворе";

            карточка.OnМеню.Execute("ВыборМеста");
            Ждать(() => Верхняя is Views.СписокМестаPage);
            Выбрать((МестаСписокViewModel)Верхняя.BindingContext, м => м.Id == "m1");
            Ждать(() => карточка.Item.Место != null);
            Assert.Equal(300, карточка.Item.КоличествоМест);

            карточка.OnМеню.Execute("ДобавитьВидОплвты");
            Ждать(() => Верхняя is Views.ВидыОплатPage);
            Выбрать((ViewModels.ВидыОплатViewModel)Верхняя.BindingContext, в => в.Id == "v2");
            карточка.OnМеню.Execute("ДобавитьПартнера");
            Ждать(() => Верхняя is SaleModul.View.ПартинерыСписокPage);
            Выбрать((SaleModul.ViewModel.ПартнерыСписокViewModel)Верхняя.BindingContext, п => п.Id == "pt1");
            Ждать(() => карточка.Item.СписокПартеров.Count == 1);
            карточка.Item.СписокПартеров[0].СуммаМинимальногоЗаказа = 700;
            карточка.OnМеню.Execute("Закрыть виды оплат");
            карточка.OnМеню.Execute("Сохранить");

            Ждать(() => f.Сервер.Найти("Мероприятия", База).Any(з => з["Наименование"] == "Концерт во дворе"));
            var наСервере = f.Сервер.Найти("Мероприятия", База).Single(з => з["Наименование"] == "Концерт во дворе");
            Assert.Equal(("m1", "300", "v2", "pt1", "pt1#700"), (наСервере["МестоИД"], наСервере["КоличествоМест"], наСервере["ВидыОплат"], наСервере["Партнеры"], наСервере["УсловияПартнеров"]));
        }

        /// <summary>
        /// The "+" of a list page: the popup asks group or element, the element is taken.
        /// </summary>
        static void Создать<T>(ViewModels.BaseViewModelСписокСправочник<T> список) where T : KlientDB.Справочник, new()
        {
            список.OnМеню.Execute("Создать");
            Ждать(() => Xamarin.CommunityToolkit.UI.Views.BasePopup.Current != null);
            ((CaldeLin.МодальноеОкноPop.МодальноеОкноViewModel)Xamarin.CommunityToolkit.UI.Views.BasePopup.Current.BindingContext).OnМеню.Execute("Элемент");
        }

        /// <summary>
        /// The record the server keeps under this name, once it is there.
        /// </summary>
        System.Collections.Generic.Dictionary<string, string> НаСервере(string таблица, string наименование)
        {
            Ждать(() => f.Сервер.Найти(таблица, База).Any(з => з["Наименование"] == наименование));
            return f.Сервер.Найти(таблица, База).Single(з => з["Наименование"] == наименование);
        }

        /// <summary>
        /// The main menu's "Места": the places list loads at once; "+" opens the admin card of a new
        /// place, which "Сохранить" uploads with its seats.
        /// </summary>
        [Fact]
        public void НовоеМестоСохраняетсяИзСпискаМест()
        {
            var список = (МестаСписокViewModel)new Views.СписокМестаPage().BindingContext;
            Ждать(() => список.Список.Any(м => м.Id == "m1"));
            Создать(список);
            Ждать(() => Верхняя is Views.КарточкаМестаPage);
            var карточка = (КарточкаМестаViewModel)Верхняя.BindingContext;
            карточка.Item.Наименование = "Школа 5";
            карточка.Item.КоличествоМест = 120;
            карточка.OnМеню.Execute("Сохранить");

            Assert.Equal("120", НаСервере("Места", "Школа 5")["КоличествоМест"]);
        }

        /// <summary>
        /// A place the list's refresh brings in after its first answer is listed once.
        /// </summary>
        [Fact]
        public void НовоеМестоВСпискеОдинРаз()
        {
            var список = (МестаСписокViewModel)new Views.СписокМестаPage().BindingContext;
            try
            {
                Ждать(() => список.Список.Any(м => м.Id == "m1"));
                f.Сервер.Записать("Места", new Dictionary<string, string> { ["ИДБазы"] = База, ["Id"] = "m-new", ["IdParent"] = "", ["ЭтоГруппа"] = "0", ["Наименование"] = "Библиотека" });
                список.OnМеню.Execute("Обновить");
                // The collection the page's list shows (reading Список would rebuild it).
                Ждать(() => список.cписок.Any(м => м.Id == "m-new"));
                Assert.Single(список.cписок, м => м.Id == "m-new");
            }
            finally
            {
                список.СчетчикСтоп = true;
            }
        }

        /// <summary>
        /// The main menu's "Виды оплат": "+" opens the card of a new payment type, saved with its kind
        /// of settlement and the field the payer fills in.
        /// </summary>
        [Fact]
        public void НовыйВидОплатыСохраняетсяИзСпискаВидов()
        {
            var p = new Views.ВидыОплатPage();
            var список = (ViewModels.ВидыОплатViewModel)p.BindingContext;
            список.ВидыОплат = "";
            Ждать(() => список.Список.Count >= 2);
            список.OnМеню.Execute("Создать");
            Ждать(() => Верхняя is Views.КарточкаВидОплатыPage);
            var карточка = (ViewModels.КарточкаВидаОплатыViewModel)Верхняя.BindingContext;
            карточка.Item.Наименование = "QR-код";
            карточка.Item.ВидВзаиморасчетов = карточка.CписокВР[0];
            карточка.Item.ПолеПодтверждения = "Номер операции";
            карточка.OnМеню.Execute("Сохранить");

            var наСервере = НаСервере("ВидыОплат", "QR-код");
            Assert.Equal(("1", "Номер операции"), (наСервере["ВидВзаиморасчетов"], наСервере["ПолеПодтверждения"]));
        }

        /// <summary>
        /// The payment type card takes the id the server gave: saved again, the type stays one.
        /// </summary>
        [Fact]
        public void ВидОплатыСохраненныйДваждыОстаетсяОдним()
        {
            var список = (ViewModels.ВидыОплатViewModel)new Views.ВидыОплатPage().BindingContext;
            список.OnМеню.Execute("Создать");
            Ждать(() => Верхняя is Views.КарточкаВидОплатыPage);
            var карточка = (ViewModels.КарточкаВидаОплатыViewModel)Верхняя.BindingContext;
            карточка.Item.Наименование = "Сертификат";
            карточка.OnМеню.Execute("Сохранить");
            var ид = НаСервере("ВидыОплат", "Сертификат")["Id"];
            Ждать(() => карточка.Item.Id == ид);
            карточка.Item.ПолеПодтверждения = "Номер сертификата";
            карточка.OnМеню.Execute("Сохранить");

            Ждать(() => f.Сервер.Найти("ВидыОплат", База).Any(з => з.GetValueOrDefault("ПолеПодтверждения") == "Номер сертификата"));
            Assert.Single(f.Сервер.Найти("ВидыОплат", База), з => з["Наименование"] == "Сертификат");
        }

        /// <summary>
        /// «Обновить» on the payment types brings at once a type another phone added.
        /// </summary>
        [Fact]
        public void ОбновлениеВидовОплатПриноситНовыйВид()
        {
            var список = (ViewModels.ВидыОплатViewModel)new Views.ВидыОплатPage().BindingContext;
            список.ВидыОплат = "";
            try
            {
                Ждать(() => список.Список.Count >= 2);
                f.Сервер.Записать("ВидыОплат", new Dictionary<string, string> { ["ИДБазы"] = База, ["Id"] = "v-new", ["IdParent"] = "", ["ЭтоГруппа"] = "0", ["Наименование"] = "Перевод по СБП" });
                список.OnМеню.Execute("Обновить");
                Ждать(() => список.Список.Any(в => в.Id == "v-new"));
            }
            finally
            {
                список.СчетчикСтоп = true;
            }
        }

        static BasePopupT Всплывающее<BasePopupT>() where BasePopupT : class
        {
            Ждать(() => Xamarin.CommunityToolkit.UI.Views.BasePopup.Current is BasePopupT);
            return Xamarin.CommunityToolkit.UI.Views.BasePopup.Current as BasePopupT;
        }

        /// <summary>
        /// The main menu's "СписокБилетов": "+" asks the event in a popup and opens the new ticket's
        /// card for ev1.
        /// </summary>
        static БилетКарточкаViewModel НовыйБилет()
        {
            var p = new БилетыСписокОбщийPage();
            var список = (БилетыСписокViewModel)p.BindingContext;
            список.ОбновитьДанныеСтарт();
            список.OnМеню.Execute("Создать");
            var выбор = Всплывающее<CaldeLin.СписокВыбора.СписокВыбораМероприятия>();
            Выбрать((МероприятияСписокViewModel)выбор.BindingContext, м => м.Id == "ev1");
            Ждать(() => Верхняя is БилетыКарточкаPage);
            список.СчетчикСтоп = true;
            return (БилетКарточкаViewModel)Верхняя.BindingContext;
        }

        /// <summary>
        /// The new ticket's card is at the event's price; two guests, a group of one's own, the
        /// payment type and its confirmation, and "ПодтвердитьОплату" saves the ticket with them.
        /// </summary>
        [Fact]
        public void НовыйБилетСГостямиОплачиваетсяИСохраняется()
        {
            var билет = НовыйБилет();
            Ждать(() => билет.СписокВидовОплат.Count == 1);
            Assert.Equal(500, билет.Item.Цена);

            foreach (var (фамилия, имя) in new[] { ("Иванов", "Иван"), ("Иванова", "Мария") })
            {
                билет.OnМеню.Execute("Создать");
                (билет.ВыбранныйГость.Фамилия, билет.ВыбранныйГость.Имя, билет.ВыбранныйГость.Отчество) = (фамилия, имя, "П.");
                билет.OnМеню.Execute("ДобавитьГостя");
            }
            Assert.Equal(1000, билет.Item.Сумма);
            билет.OnМеню.Execute("Оплатить");
            Assert.Equal("ГруппаРазмещения", билет.РежимОплатить);
            билет.OnМеню.Execute("ГруппаРазмещенияСобственная");
            билет.НаименованиеГруппы = "Семья Ивановых";
            билет.OnМеню.Execute("ПодтвердитьНаименование");
            билет.ВыделенныйВидОплаты = билет.СписокВидовОплат[0];
            Assert.Equal("ОформлениеОплаты", билет.РежимОплатить);
            (билет.Item.ТекстПодтверждения, билет.Item.НомерТелефона) = ("Оплачу на входе", "+7 900 000-00-03");
            билет.OnМеню.Execute("ПодтвердитьОплату");

            Ждать(() => f.Сервер.Найти("Билеты", База).Any(з => з.GetValueOrDefault("ТекстПодтверждения") == "Оплачу на входе"));
            var наСервере = f.Сервер.Найти("Билеты", База).Single(з => з.GetValueOrDefault("ТекстПодтверждения") == "Оплачу на входе");
            Assert.Equal(("ev1", "2", "1000", "v1", Клиент), (наСервере["МероприятиеИД"], наСервере["Количество"], наСервере["Сумма"], наСервере["ВидОплатыИД"], наСервере["ПлатильщикИД"]));
            Assert.Equal(билет.Item.Группа.Id, наСервере["ГруппаИД"]);
            Assert.Contains("Иванова", наСервере["СписокГостейИД"]);
        }

        /// <summary>
        /// A ticket the payer has paid for ("ПодтвердитьОплату" saves it with the payment notice):
        /// «Оплата подтверждена» saves the same ticket, by the id the first save answered, marked
        /// paid.
        /// </summary>
        [Fact]
        public void ОплатаПодтвержденаОтмечаетТотЖеБилетОплаченным()
        {
            var билет = НовыйБилет();
            Ждать(() => билет.СписокВидовОплат.Count == 1);
            билет.OnМеню.Execute("Создать");
            (билет.ВыбранныйГость.Фамилия, билет.ВыбранныйГость.Имя, билет.ВыбранныйГость.Отчество) = ("Орлов", "Олег", "О.");
            билет.OnМеню.Execute("ДобавитьГостя");
            билет.OnМеню.Execute("Оплатить");
            билет.OnМеню.Execute("ГруппаРазмещенияСобственная");
            билет.НаименованиеГруппы = "Орловы";
            билет.OnМеню.Execute("ПодтвердитьНаименование");
            билет.ВыделенныйВидОплаты = билет.СписокВидовОплат[0];
            (билет.Item.ТекстПодтверждения, билет.Item.НомерТелефона) = ("Отдам кассиру", "+7 900 000-00-15");
            билет.OnМеню.Execute("ПодтвердитьОплату");
            // The save's answer (the ticket's id) is in before the next tap.
            Ждать(() => билет.Item.Id != "");
            билет.OnМеню.Execute("ОплатаПодтверждена");

            bool Наш(Dictionary<string, string> з) => з.GetValueOrDefault("ТекстПодтверждения") == "Отдам кассиру";
            Ждать(() => f.Сервер.Найти("Билеты", База).Any(з => Наш(з) && з["БилетОплачен"] == "1"));
            var наСервере = Assert.Single(f.Сервер.Найти("Билеты", База), Наш);
            Assert.Equal((билет.Item.Id, "1"), (наСервере["Id"], наСервере["УведомлениеОбОплате"]));
        }

        /// <summary>
        /// The main menu's "Партнеры": the list loads at once; a tap opens the partner's card.
        /// </summary>
        static SaleModul.ViewModel.ПартнерыКарточкаViewModel Партнер()
        {
            var список = (SaleModul.ViewModel.ПартнерыСписокViewModel)new SaleModul.View.ПартинерыСписокPage().BindingContext;
            Выбрать(список, п => п.Id == "pt1");
            список.СчетчикСтоп = true;
            Ждать(() => Верхняя is SaleModul.View.ПартнерыКарточкаИзбирательPage);
            return (SaleModul.ViewModel.ПартнерыКарточкаViewModel)Верхняя.BindingContext;
        }

        /// <summary>
        /// The partner card's "Номенклатура": the partner's goods (modal).
        /// </summary>
        static SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel Товары()
        {
            Партнер().OnМеню.Execute("Номенклатура");
            Ждать(() => Верхняя is SaleModul.View.НоменклатураПартнеровСписокPage);
            return (SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel)Верхняя.BindingContext;
        }

        /// <summary>
        /// A tap on a good opens its card at one piece (its cart line is set up once the server
        /// answers).
        /// </summary>
        static SaleModul.ViewModel.НоменклатураПартнеровКарточкаViewModel Карточка(SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel товары, string ид)
        {
            Выбрать(товары, т => т.Id == ид);
            Ждать(() => Верхняя is SaleModul.View.НоменклатураПартнерКарточкаИзбирательPage);
            var карточка = (SaleModul.ViewModel.НоменклатураПартнеровКарточкаViewModel)Верхняя.BindingContext;
            Ждать(() => карточка.СтрокаДокумента.Номенклатура == ид);
            return карточка;
        }

        /// <summary>
        /// The good's card, "+" up to the quantity, then "В корзину".
        /// </summary>
        static void ВКорзину(SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel товары, string ид, int количество)
        {
            var карточка = Карточка(товары, ид);
            for (int i = 1; i < количество; i++) карточка.OnМеню.Execute("ДобавитьКоличество");
            карточка.OnМеню.Execute("В корзину");
            Ждать(() => !(Верхняя is SaleModul.View.НоменклатураПартнерКарточкаИзбирательPage));
        }

        /// <summary>
        /// The partner card's "Виды оплат" shows the payment types the partner takes.
        /// </summary>
        [Fact]
        public void КарточкаПартнераПоказываетЕгоВидыОплат()
        {
            var партнер = Партнер();
            партнер.OnМеню.Execute("Виды оплат");
            Ждать(() => партнер.Item.СписокВидовОплат.Count == 2);
            Assert.Equal(new[] { "Наличные", "Перевод на карту" }, партнер.Item.СписокВидовОплат.Select(в => в.Наименование).OrderBy(н => н));
        }

        /// <summary>
        /// Goods put into the cart from their cards are in the cart at their prices; the cart line's
        /// popup takes one off; «Оформить заказ» opens the order at the cart's sum.
        /// </summary>
        [Fact]
        public void ТоварыВКорзинеИзменяютсяИОформляютсяВЗаказ()
        {
            var товары = Товары();
            var было = товары.СуммаЗаказа;
            ВКорзину(товары, "np1", 2);
            ВКорзину(товары, "np2", 1);
            Assert.Equal(было + 820, товары.СуммаЗаказа);

            var корзина = Корзина(товары);
            корзина.ВыделенныйЭлемент = корзина.СписокБазовый.First(с => с.Номенклатура == "np1");
            var строка = Всплывающее<CaldeLin.КарточкаПозицииКорзины.КарточкаПозицииКорзиныPOP>();
            ((CaldeLin.КарточкаПозицииКорзины.КарточкаПозицииКорзиныViewModel)строка.BindingContext).OnМеню.Execute("УбратьКоличество");
            строка.Dismiss(null);
            Ждать(() => корзина.CуммаЗаказа == было + 470);

            var заказ = Оформить(корзина);
            Assert.Equal((было + 470, "ВыборМетода"), (заказ.Item.СуммаДокумента, заказ.РежимОплатить));
        }

        /// <summary>
        /// The goods list's cart (a buyer's cart, or the event's when the list has one), once its
        /// lines are read.
        /// </summary>
        static SaleModul.ViewModel.КорзинаПокупокViewModel Корзина(SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel товары) => Корзина(товары.OnМеню, "ОткрытьКорзину");

        /// <summary>
        /// The cart's lines page a menu command opens (the good card's «Расшифровка подобранного» is
        /// "Корзина"), once its lines are read.
        /// </summary>
        static SaleModul.ViewModel.КорзинаПокупокViewModel Корзина(System.Windows.Input.ICommand меню, string команда)
        {
            меню.Execute(команда);
            Ждать(() => Верхняя.BindingContext is SaleModul.ViewModel.КорзинаПокупокViewModel);
            var корзина = (SaleModul.ViewModel.КорзинаПокупокViewModel)Верхняя.BindingContext;
            // Its first pass is over too (the counter starts again): a read of Список rebuilds it, so a
            // read here while that pass announces Список would show its lines twice.
            Ждать(() => корзина.СписокБазовый.Count > 0 && корзина.СчетчикОбновления < 200);
            return корзина;
        }

        static ОформлениеЗаявкиViewModel Оформить(SaleModul.ViewModel.КорзинаПокупокViewModel корзина)
        {
            корзина.OnМеню.Execute("Оформить заказ");
            Ждать(() => Верхняя is Мероприятия.View.ОформлениеЗаявкиPage);
            return (ОформлениеЗаявкиViewModel)Верхняя.BindingContext;
        }

        /// <summary>
        /// The order from the cart: the payment type, the payer's confirmation and phone, and
        /// «Уведомить об оплате» sends the order with its lines; the cart is then empty.
        /// </summary>
        [Fact]
        public void ЗаказОплачиваетсяИУведомлениеОбОплатеУходитНаСервер()
        {
            var товары = Товары();
            ВКорзину(товары, "np2", 3);
            var заказ = Оформить(Корзина(товары));
            var сумма = заказ.Item.СуммаДокумента;
            Оплатить(заказ, "Перевод 4417");
            Assert.Equal("ОформлениеОплаты", заказ.РежимОплатить);
            заказ.OnМеню.Execute("УведомитьОбОплате");

            var наСервере = f.Сервер.Найти("Заявки", База);
            Ждать(() => (наСервере = f.Сервер.Найти("Заявки", База)).Any(з => з["УведомлениеОбОплатеТекст"] == "Перевод 4417"));
            var з = наСервере.Single(з => з["УведомлениеОбОплатеТекст"] == "Перевод 4417");
            Assert.Equal(("pt1", "v2", сумма.ToString(System.Globalization.CultureInfo.InvariantCulture)), (з["ПартнерИД"], з["ВидОплатыИД"], з["СуммаДокумента"]));
            Ждать(() => f.Сервер.Найти("ЗаявкиТовары", База).Any(с => с["IdДокумента"] == з["Id"] && с["Номенклатура"] == "np2"));
            Ждать(() => товары.СуммаЗаказа == 0);
        }

        /// <summary>
        /// The order's payment type «Перевод на карту», its confirmation and the payer's phone.
        /// </summary>
        static void Оплатить(ОформлениеЗаявкиViewModel заказ, string подтверждение)
        {
            Ждать(() => заказ.СписокВидовОплат.Any(в => в.Id == "v2"));
            заказ.ВыделенныйВидОплаты = заказ.СписокВидовОплат.Single(в => в.Id == "v2");
            (заказ.Item.УведомлениеОбОплатеТекст, заказ.Item.НомерТелефона) = (подтверждение, "+7 900 000-00-04");
        }

        /// <summary>
        /// The partner card's "Заказы": the user's orders with this partner; a tap opens the order,
        /// whose «Оплата подтверждена» marks it paid on the server.
        /// </summary>
        [Fact]
        public void ЗаказИзСпискаЗаказовПартнераПодтверждаетсяОплаченным()
        {
            var заказ = Заказ(Партнер().OnМеню, "z1");
            // The card reads the order afresh; its groups of lines are formed once it is read.
            Ждать(() => заказ.Группы != null);
            Assert.Equal("Оплачу наличными", заказ.Item.УведомлениеОбОплатеТекст);
            заказ.OnМеню.Execute("ОплатаПодтверждена");

            Ждать(() => f.Сервер.Найти("Заявки", База).Single(з => з["Id"] == "z1")["Оплачен"] == "1");
        }

        /// <summary>
        /// A card's "Заказы" (the partner's or the event's menu), then a tap on the order: its card.
        /// </summary>
        static ОформлениеЗаявкиViewModel Заказ(System.Windows.Input.ICommand меню, string ид)
        {
            меню.Execute("Заказы");
            Ждать(() => Верхняя is SaleModul.View.ЗаявкиСписокPage);
            var заказы = (SaleModul.ViewModel.ЗаявкиСписокViewModel)Верхняя.BindingContext;
            Выбрать(заказы, з => з.Id == ид);
            заказы.СчетчикСтоп = true;
            Ждать(() => Верхняя is Мероприятия.View.ОформлениеЗаявкиPage);
            return (ОформлениеЗаявкиViewModel)Верхняя.BindingContext;
        }

        /// <summary>
        /// An order of the user's in the partner's "Заказы", not yet paid: it opens as the partner's,
        /// with its lines as the server keeps them, and «Оплатить» offers the partner's payment types.
        /// </summary>
        [Fact]
        public void ЗаказИзСпискаЗаказовПартнераОткрываетсяСПартнеромИСтрокамиИОплачивается()
        {
            f.Сервер.Записать("Заявки", new() { ["ИДБазы"] = База, ["Id"] = "z-unpaid", ["IdParent"] = "", ["Наименование"] = "Заказ 2", ["ПартнерИД"] = "pt1", ["СуммаДокумента"] = "240", ["Автор"] = Клиент });
            f.Сервер.Записать("ЗаявкиТовары", new() { ["ИДБазы"] = База, ["Id"] = "zt-unpaid", ["IdДокумента"] = "z-unpaid", ["Номенклатура"] = "np2", ["НоменклатураНаименование"] = "Кофе", ["Количество"] = "2", ["Цена"] = "120", ["Сумма"] = "240" });
            var заказ = Заказ(Партнер().OnМеню, "z-unpaid");
            Assert.Equal("pt1", заказ.Item.Партнер?.Id);
            Ждать(() => заказ.Группы?.Count > 0);
            var строка = Assert.Single(Assert.Single(заказ.Группы));
            Assert.Equal(("np2", 2m, 240m), (строка.Номенклатура, строка.Количество, строка.Сумма));

            заказ.OnМеню.Execute("Оплатить");
            Assert.Equal("ВыборМетода", заказ.РежимОплатить);
            Ждать(() => заказ.СписокВидовОплат.Count == 2);
        }

        /// <summary>
        /// The event card's «Заказы» with no partner tapped: an unpaid order of the event opens.
        /// </summary>
        [Fact]
        public void ЗаказМероприятияБезВыбранногоПартнераОткрывается()
        {
            f.Сервер.Записать("Заявки", new() { ["ИДБазы"] = База, ["Id"] = "z-event", ["IdParent"] = "", ["Наименование"] = "Заказ 3", ["ПартнерИД"] = "pt1", ["МероприятиеИД"] = "ev1", ["СуммаДокумента"] = "240", ["Автор"] = Клиент });
            var заказ = Заказ(Мероприятие(Мероприятия()).OnМеню, "z-event");
            Assert.Equal("ВыборМетода", заказ.РежимОплатить);
        }

        /// <summary>
        /// A tap on the event (ev1 unless named) of the events list opens its card.
        /// </summary>
        static КарточкаМероприятияViewModel Мероприятие(МероприятияСписокViewModel список, string ид = "ev1")
        {
            список.ВыделенныйЭлемент = список.Список.Single(м => м.Id == ид);
            Ждать(() => Верхняя is КарточкаМероприятияИзбирательPage);
            return (КарточкаМероприятияViewModel)Верхняя.BindingContext;
        }

        /// <summary>
        /// The event card's "Гости": the user's guests of the event, without their groups; a guest's
        /// card shows the guest's partners, and a partner opens its goods for this guest, whose cart
        /// line is the guest's.
        /// </summary>
        [Fact]
        public void ГостьМероприятияПодбираетТоварыПартнера()
        {
            Мероприятие(Мероприятия()).OnМеню.Execute("Гости");
            Ждать(() => Верхняя is ГостиСписокPage);
            var гости = (ГостиСписокViewModel)Верхняя.BindingContext;
            Ждать(() => гости.Список.Count > 0);
            Assert.Equal("Петров Пётр Ильич", Assert.Single(гости.Список).Наименование);
            гости.ВыделенныйЭлемент = гости.Список[0];
            гости.СчетчикСтоп = true;
            Ждать(() => Верхняя is ГостиКарточкаPage);
            // ГостиКарточкаViewModel is internal: its members as the page's bindings reach them.
            var гость = Верхняя.BindingContext;
            System.Collections.Generic.IEnumerable<Data.Партнеры> Партнеры() => (System.Collections.Generic.IEnumerable<Data.Партнеры>)гость.GetType().GetProperty("СписокПартеров").GetValue(гость);
            Ждать(() => Партнеры().Any());
            гость.GetType().GetProperty("ВыделенныйПартнер").SetValue(гость, Партнеры().Single());
            Ждать(() => Верхняя is SaleModul.View.НоменклатураПартнеровСписокPage);
            var товары = (SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel)Верхняя.BindingContext;
            ВКорзину(товары, "np2", 2);

            var строка = Assert.Single(new SaleDB.API.ЗаявкиТоварыSQLLite<SaleModul.Data.ЗаявкиТовары> { идДокумента = "pt1ev1" }.GetItems("np2", "gs2"));
            Assert.Equal(240, строка.Сумма);
        }

        /// <summary>
        /// The event card's partner menu (its partner tile), then "ЗаказыПоГруппам": the lines
        /// ordered for the event with this partner, grouped by guest, and their total.
        /// </summary>
        [Fact]
        public void ЗаказыПоГруппамГруппируютСтрокиПоГостям()
        {
            var карточка = Мероприятие(Мероприятия());
            Ждать(() => карточка.Item.СписокПартеров.Count == 1 && карточка.Item.СписокГостей.Count == 2);
            карточка.OnПредложениеПартнера.Execute(карточка.Item.СписокПартеров[0]);
            карточка.OnМеню.Execute("ЗаказыПоГруппам");
            Ждать(() => Верхняя is ЗаказыПоГруппамPage);
            var заказы = (ЗаказыПоГруппамViewModel)Верхняя.BindingContext;
            Ждать(() => заказы.Группы?.Count > 0);

            var группа = Assert.Single(заказы.Группы);
            Assert.Equal("gs2", группа.Группа.Id);
            Assert.Equal(new[] { "Кофе", "Обед" }, группа.Select(с => с.НоменклатураНаименование));
            Assert.Equal(590, заказы.CуммаЗаказа);
        }

        /// <summary>
        /// An order sent from an event's cart is in the event's "ЗаказыПоГруппам" with its partner
        /// (an event of its own, so ev1's orders stay as seeded).
        /// </summary>
        [Fact]
        public void ЗаказыПоГруппамВключаютЗаказИзКорзиныМероприятия()
        {
            f.Сервер.Записать("Мероприятия", new() { ["ИДБазы"] = База, ["Id"] = "ev4", ["IdParent"] = "", ["Наименование"] = "Ярмарка", ["Партнеры"] = "pt1", ["УсловияПартнеров"] = "" });
            f.Сервер.Записать("Гости", new() { ["ИДБазы"] = База, ["Id"] = "gs4", ["IdParent"] = "", ["Наименование"] = "Иванов Иван", ["МероприятиеИД"] = "ev4", ["Автор"] = Клиент });
            var карточка = Мероприятие(Мероприятия(), "ev4");
            Ждать(() => карточка.Item.СписокПартеров.Count == 1 && карточка.Item.СписокГостей.Count == 1);
            карточка.OnПредложениеПартнера.Execute(карточка.Item.СписокПартеров[0]);
            карточка.OnМеню.Execute("ОткрытьПредложенияПартнера");
            Ждать(() => Верхняя is SaleModul.View.НоменклатураПартнеровСписокPage);
            var товары = (SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel)Верхняя.BindingContext;
            ВКорзину(товары, "np2", 3);
            var заказ = Оформить(Корзина(товары));
            Оплатить(заказ, "Перевод 4418");
            заказ.OnМеню.Execute("УведомитьОбОплате");
            Ждать(() => товары.СуммаЗаказа == 0);

            карточка.OnМеню.Execute("ЗаказыПоГруппам");
            Ждать(() => Верхняя is ЗаказыПоГруппамPage);
            var заказы = (ЗаказыПоГруппамViewModel)Верхняя.BindingContext;
            Ждать(() => заказы.Группы?.Count > 0);
            Assert.Equal(("gs4", 360m), (Assert.Single(заказы.Группы).Группа.Id, заказы.CуммаЗаказа));
        }

        /// <summary>
        /// The event card's partner menu, "ОткрытьПредложенияПартнера": with several guests and no
        /// named tickets the user picks a group of guests, whose partner goods then open for it.
        /// </summary>
        [Fact]
        public void ПредложенияПартнераОткрываютсяДляВыбраннойГруппыГостей()
        {
            var карточка = Мероприятие(Мероприятия());
            Ждать(() => карточка.Item.СписокПартеров.Count == 1 && карточка.Item.СписокГостей.Count == 2);
            карточка.OnПредложениеПартнера.Execute(карточка.Item.СписокПартеров[0]);
            карточка.OnМеню.Execute("ОткрытьПредложенияПартнера");
            Ждать(() => Верхняя is ГостиСписокPage);
            var группы = (ГостиСписокViewModel)Верхняя.BindingContext;
            Выбрать(группы, г => г.Id == "gs1");
            группы.СчетчикСтоп = true;

            Ждать(() => Верхняя is SaleModul.View.НоменклатураПартнеровСписокPage);
            var товары = (SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel)Верхняя.BindingContext;
            Assert.Equal(("gs1", "pt1", "ev1"), (товары.ГостьИД, товары.Партнер.Id, товары.Мероприятие.Id));
            Ждать(() => товары.Список.Any(т => т.Id == "np1"));
        }

        /// <summary>
        /// The event card's "Билеты": the user's tickets of the event; in a ticket's card a guest is
        /// deleted from its menu and the quantity typed on the keypad, which reprices the ticket, and
        /// "Сохранить" keeps both.
        /// </summary>
        [Fact]
        public void БилетМероприятияТеряетГостяИМеняетКоличество()
        {
            Мероприятие(Мероприятия()).OnМеню.Execute("Билеты");
            Ждать(() => Верхняя is БилетыСписокPage);
            var билеты = (БилетыСписокViewModel)Верхняя.BindingContext;
            Ждать(() => билеты.Список.Any(б => б.Id == "b1"));
            // The card shows the list's ticket and reads it afresh; its guests are unpacked then.
            var прочитан = false;
            билеты.Список.Single(б => б.Id == "b1").PropertyChanged += (о, е) => прочитан |= е.PropertyName == "СписокГостей";
            Выбрать(билеты, б => б.Id == "b1");
            билеты.СчетчикСтоп = true;
            Ждать(() => Верхняя is БилетыКарточкаPage && прочитан);
            var билет = (БилетКарточкаViewModel)Верхняя.BindingContext;
            Assert.Equal(2, билет.Item.СписокГостей.Count);

            билет.OnУдалитьМеню.Execute(билет.Item.СписокГостей.Single(г => г.Id == "gg2"));
            билет.OnМеню.Execute("ВвестиКоличество");
            var клавиатура = Всплывающее<CaldeLin.Клавиатура.Клавиатура>();
            var цифры = (CaldeLin.Клавиатура.КлавиатураViewModel)клавиатура.BindingContext;
            цифры.OnМеню.Execute("C");
            цифры.OnМеню.Execute("3");
            // "Ввод": its command, then its Clicked closes the popup.
            цифры.OnМеню.Execute("ОК");
            клавиатура.Dismiss("Close button tapped");
            Ждать(() => билет.Item.Количество == 3);
            Assert.Equal(1500, билет.Item.Сумма);
            билет.OnМеню.Execute("Сохранить");

            Ждать(() => f.Сервер.Найти("Билеты", База).Single(з => з["Id"] == "b1")["Количество"] == "3");
            Assert.Equal("1500", f.Сервер.Найти("Билеты", База).Single(з => з["Id"] == "b1")["Сумма"]);
            Assert.Equal("gg1#-#Сидоров Сидор", f.Сервер.Найти("Билеты", База).Single(з => з["Id"] == "b1")["СписокГостейИД"]);
        }

        /// <summary>
        /// The cart lists each of its lines (the page's list), at the sum of them; the line popup's
        /// «−» stops at zero, and the line taken to zero leaves the cart.
        /// </summary>
        [Fact]
        public void КорзинаПоказываетСтрокиАМинусОстанавливаетсяНаНуле()
        {
            var товары = Товары();
            ВКорзину(товары, "np1", 1);
            ВКорзину(товары, "np2", 1);
            var корзина = Корзина(товары);
            Assert.Equal(new[] { "np1", "np2" }, корзина.Список.Select(с => с.Номенклатура).OrderBy(н => н));
            Assert.Equal(корзина.Список.Sum(с => с.Сумма), корзина.CуммаЗаказа);

            var строка = корзина.Список.Single(с => с.Номенклатура == "np2");
            var (было, количество) = (корзина.CуммаЗаказа, строка.Количество);
            корзина.ВыделенныйЭлемент = строка;
            var окно = Всплывающее<CaldeLin.КарточкаПозицииКорзины.КарточкаПозицииКорзиныPOP>();
            for (var i = 0; i <= количество; i++)
                ((CaldeLin.КарточкаПозицииКорзины.КарточкаПозицииКорзиныViewModel)окно.BindingContext).OnМеню.Execute("УбратьКоличество");
            Assert.Equal(0m, строка.Количество);
            окно.Dismiss(null);

            Ждать(() => корзина.CуммаЗаказа == было - количество * 120);
            Assert.DoesNotContain((IEnumerable<SaleModul.Data.ЗаявкиТовары>)((ListView)Верхняя.FindByName("customListView")).ItemsSource, с => с.Номенклатура == "np2");
        }

        /// <summary>
        /// «Убрать из корзины» in a cart line's popup deletes the line from the cart's base, and the
        /// order then made from the cart goes without it.
        /// </summary>
        [Fact]
        public void УбранаяИзКорзиныСтрокаУдаляется()
        {
            var товары = Товары();
            ВКорзину(товары, "np1", 1);
            var корзина = Корзина(товары);
            var убрать = корзина.СписокБазовый.First(с => с.Номенклатура == "np1");
            var (было, сумма) = (корзина.CуммаЗаказа, убрать.Сумма);
            корзина.ВыделенныйЭлемент = убрать;
            var строка = Всплывающее<CaldeLin.КарточкаПозицииКорзины.КарточкаПозицииКорзиныPOP>();
            ((CaldeLin.КарточкаПозицииКорзины.КарточкаПозицииКорзиныViewModel)строка.BindingContext).OnМеню.Execute("УбратьИзКорзины");
            строка.Dismiss(null);

            Ждать(() => корзина.CуммаЗаказа == было - сумма);
            Assert.Empty(new SaleDB.API.ЗаявкиТоварыSQLLite<SaleModul.Data.ЗаявкиТовары> { идДокумента = "pt1" }.GetItems("np1", ""));
            Assert.DoesNotContain(Оформить(корзина).Item.Состав, с => с.Номенклатура == "np1");
        }

        /// <summary>
        /// A photo added to the pictures of a good on its designer's card («Изменить») goes to the
        /// server with the good's «Сохранить».
        /// </summary>
        [Fact]
        public void КартинкаТовараВыгружаетсяСТоваром()
        {
            f.Сервер.Записать("НоменклатураПартнеров", new() { ["ИДБазы"] = База, ["Id"] = "np5", ["IdParent"] = "", ["Наименование"] = "Пирог", ["ПартнерыИД"] = "pt1", ["Цена"] = "90" });
            Карточка(Товары(), "np5").OnМеню.Execute("РедактироватьКарточку");
            Ждать(() => Верхняя is SaleModul.View.НоменклатураПартнерКарточкаPage);
            var карточка = (SaleModul.ViewModel.НоменклатураПартнеровКарточкаViewModel)Верхняя.BindingContext;
            Ждать(() => карточка.Title == "Карточка номенклатуры партнера");
            var фото = Сфотографировать(карточка.OnМеню, "СоздатьКартинку");
            Ждать(() => карточка.Item.СписокКартинок.Count == 1);
            карточка.OnМеню.Execute("Сохранить");
            Ждать(() => f.Сервер.Найти("Картинки", База).Any(з => з.GetValueOrDefault("Id") == фото.ID));
        }

        /// <summary>
        /// The good's card «Убрать из корзины» («Да») takes the good out of the cart and its «Сумма:»
        /// to nothing; «В корзину» then puts in only the piece added after.
        /// </summary>
        [Fact]
        public void УбранныйКарточкойТоварВозвращаетсяТолькоДобавленным()
        {
            var товары = Товары();
            ВКорзину(товары, "np2", 3);
            var карточка = Карточка(товары, "np2");
            Ждать(() => карточка.CуммаЗаказа >= 360);
            Диалоги.Отвечать(true);
            try { карточка.OnМеню.Execute("УбратьИзКорзины"); }
            finally { Диалоги.Перестать(); }
            Ждать(() => карточка.CуммаЗаказа == 0);
            карточка.OnМеню.Execute("В корзину");
            Ждать(() => !(Верхняя is SaleModul.View.НоменклатураПартнерКарточкаИзбирательPage));

            Assert.Equal(1, Assert.Single(Корзина(товары).СписокБазовый, с => с.Номенклатура == "np2").Количество);
        }

        /// <summary>
        /// The good's card «Расшифровка подобранного»: its line's popup «+», back by the arrow, then
        /// «В корзину» adds to what the cart holds, not to what the card read when it opened.
        /// </summary>
        [Fact]
        public void ВКорзинуПослеРасшифровкиДобавляетКТомуЧтоВКорзине()
        {
            var товары = Товары();
            ВКорзину(товары, "np1", 1);
            var карточка = Карточка(товары, "np1");
            var было = карточка.СтрокаДокумента.Количество;
            var строки = Корзина(карточка.OnМеню, "Корзина");
            строки.ВыделенныйЭлемент = строки.СписокБазовый[0];
            var окно = Всплывающее<CaldeLin.КарточкаПозицииКорзины.КарточкаПозицииКорзиныPOP>();
            ((CaldeLin.КарточкаПозицииКорзины.КарточкаПозицииКорзиныViewModel)окно.BindingContext).OnМеню.Execute("ДобавитьКоличество");
            окно.Dismiss(null);
            Ждать(() => new SaleDB.API.ЗаявкиТоварыSQLLite<SaleModul.Data.ЗаявкиТовары> { идДокумента = "pt1" }.GetItems("np1", "").Single().Количество == было + 1);
            строки.OnВыход.Execute(null);
            Ждать(() => Верхняя.BindingContext == карточка);
            карточка.OnМеню.Execute("В корзину");
            Ждать(() => !(Верхняя is SaleModul.View.НоменклатураПартнерКарточкаИзбирательPage));

            Assert.Equal(было + 2, Assert.Single(Корзина(товары).СписокБазовый, с => с.Номенклатура == "np1").Количество);
        }

        /// <summary>
        /// A guest without a name part is not added to the ticket, whether nothing was typed or a
        /// part was cleared; the card names what is missing.
        /// </summary>
        [Fact]
        public void ГостьБезИмениИФамилииНеДобавляетсяВБилет()
        {
            var билет = (БилетКарточкаViewModel)new БилетыКарточкаPage().BindingContext;
            билет.Item = new Мероприятия.Data.Билеты { ЭтоНовый = true, Мероприятие = new Мероприятия.Data.Мероприятия { Id = "ev1", Цена = 500 } };
            билет.OnМеню.Execute("Создать");
            билет.OnМеню.Execute("ДобавитьГостя");
            Assert.Equal("Укажите: Имя ,Отчество ,Фамилия", билет.ТекстОшибки);
            Assert.Empty(билет.Item.СписокГостей);

            (билет.ВыбранныйГость.Фамилия, билет.ВыбранныйГость.Имя, билет.ВыбранныйГость.Отчество) = ("", "", "Петрович");
            билет.OnМеню.Execute("ДобавитьГостя");

            Assert.Equal("Укажите: Имя ,Фамилия", билет.ТекстОшибки);
            Assert.True(билет.ПоказатьОшибку);
            Assert.Empty(билет.Item.СписокГостей);
            Assert.True(билет.РежимДобавленияГость);
        }

        /// <summary>
        /// The main menu's "Требуемые предзаказы": the events list without groups, of the user's own
        /// events only.
        /// </summary>
        [Fact]
        public void ТребуемыеПредзаказыПоказываютТолькоСвоиМероприятия()
        {
            var список = (МероприятияСписокViewModel)new СписокМероприятийPage().BindingContext;
            список.БезГруппировок = true;
            список.ПараметрыЗапроса = "ТолькоЛичные=Да";
            список.ПередОткрытием();
            Ждать(() => список.Список.Count > 0);
            список.СчетчикСтоп = true;

            Assert.Contains(список.Список, м => м.Id == "ev2");
            Assert.DoesNotContain(список.Список, м => м.Id == "ev1");
        }
    }
}

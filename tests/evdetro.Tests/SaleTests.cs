using System;
using System.Linq;
using System.Threading.Tasks;
using evdetro.SaleModul.View;
using evdetro.SaleModul.ViewModel;
using SaleDB.API;
using Xamarin.Forms;
using Xunit;
using static evdetro.Tests.Общее;

namespace evdetro.Tests
{
    /// <summary>
    /// The sales module through its view models and pages, on the base of the office's server stand-in
    /// (its data file holds the customers, goods, prices and the debts report).
    /// </summary>
    [Collection("Приложение")]
    public class SaleTests : IClassFixture<СерверыFixture>
    {
        static Task<string> обмен;
        readonly СерверыFixture f;

        public SaleTests(ПриложениеFixture приложение, СерверыFixture f)
        {
            this.f = f;
            f.ПодключитьБазу();
        }

        /// <summary>
        /// The full exchange, run once for the tests that need the goods and customers in the base.
        /// </summary>
        static Task<string> Обмен() => обмен ??= Обменяться(new ОбменViewModel());

        static T Верхняя<T>() => (T)(Навигация.ModalStack.LastOrDefault() ?? Навигация.NavigationStack.Last()).BindingContext;

        /// <summary>
        /// The exchange page's "full exchange" command; the reply of the step that ends the chain.
        /// </summary>
        static Task<string> Обменяться(ОбменViewModel vm)
        {
            var конец = new TaskCompletionSource<string>();
            vm.Ответ += (данные, ошибка) =>
            {
                if (ошибка != "" || vm.CтатусОбновления == "Загрузка завершена!!!") конец.TrySetResult(ошибка);
            };
            vm.UpData.Execute(null);
            return конец.Task.WaitAsync(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// The journal page as the main menu and the customer card open it (0 orders, 1 returns).
        /// </summary>
        static ЖурналЗаявокViewModel Журнал(int тип, SaleDB.Контрагенты контрагент = null) =>
            (ЖурналЗаявокViewModel)new ЖурналЗаявокPage(тип, контрагент).BindingContext;

        /// <summary>
        /// A new document from the journal for customer k1 and goods picked in the catalogue with their
        /// quantities (each quantity saves the document); the editor as the journal opens it.
        /// </summary>
        static ЗаявкаViewModel Заполнить(int тип, params (string товар, decimal количество)[] строки)
        {
            var (заявка, подбор) = Подбор(тип);
            foreach (var (товар, количество) in строки)
            {
                подбор.SelectItem = подбор.Items.Single(i => i.Id == товар);
                var ввод = Верхняя<ВводКоличестваViewModel>();
                ввод.Количество = количество;
                ввод.OnClickOK.Execute(null);
            }
            подбор.OnВыход.Execute(null);
            return заявка;
        }

        /// <summary>
        /// A new document from the journal for customer k1 and its catalogue, open at the goods' group.
        /// </summary>
        static (ЗаявкаViewModel, ПодборНоменклатурыViewModel) Подбор(int тип)
        {
            Журнал(тип, new КонтрагентыSQLLite().GetItem("k1")).OnClicZayvka.Execute(null);
            var заявка = Верхняя<ЗаявкаViewModel>();
            заявка.ОnПодборНоменклатуры.Execute(null);
            var подбор = Верхняя<ПодборНоменклатурыViewModel>();
            подбор.SelectItem = подбор.Items.Single(i => i.ЭтоГруппа);
            return (заявка, подбор);
        }

        [Fact]
        public async Task ОбменЗагружаетКонтрагентовИТоварыВЛокальнуюБазу()
        {
            Assert.Equal("", await Обмен());

            var контрагенты = new КонтрагентыViewModel();
            контрагенты.ТекущаяГруппа = null;
            var группа = Assert.Single(контрагенты.Items);
            Assert.Equal("Магазины", группа.Наименование);
            var товар = new Models.НоменклатураSQLLite().GetItem("p1");
            Assert.Equal("Блокнот А5", товар.Наименование);
            Assert.Equal(120, товар.Остаток);
            Assert.Equal(new[] { "упак", "шт" }, товар.Единицы.Select(е => е.Наименование).OrderBy(н => н));
            Assert.Equal(1500, new ДолгиSQLLite().GetItem("k1").Сумма);
        }

        /// <summary>
        /// k1 buys at price type t1 (80 and 20) less 5 %: 3 × 76 + 10 × 19 = 418.
        /// </summary>
        [Fact]
        public async Task ЗаявкаСоСтрокамиСохраняетсяИЧитаетсяИзЖурналаСИтогом()
        {
            Assert.Equal("", await Обмен());
            var заявка = Заполнить(0, ("p1", 3), ("p2", 10));
            Assert.Equal(418, заявка.Сумма);

            var прочитан = Журнал(0);
            var документ = Assert.Single(прочитан.Items, д => д.Id == заявка.Item.Id);
            Assert.Equal("ООО Ромашка", документ.КонтрагентНаименование);
            Assert.Equal(418, документ.СуммаДокумента);
            Assert.Equal(прочитан.Items.Sum(д => д.СуммаДокумента), прочитан.СуммаДокументов);
        }

        /// <summary>
        /// In the quantity entry «−» on half a package stops at zero.
        /// </summary>
        [Fact]
        public async Task МинусНаДробномКоличествеОстанавливаетсяНаНуле()
        {
            Assert.Equal("", await Обмен());
            var (заявка, подбор) = Подбор(0);
            подбор.SelectItem = подбор.Items.Single(i => i.Id == "p1");
            var ввод = Верхняя<ВводКоличестваViewModel>();
            ввод.Количество = 0.5m;
            ввод.OnClickMinus.Execute(null);
            Assert.Equal(0, ввод.Количество);
            ввод.OnClickClose.Execute(null);
            подбор.OnВыход.Execute(null);
            Диалоги.Отвечать(false);
            заявка.OnClicClose.Execute(null);
        }

        /// <summary>
        /// A return is kept in the returns journal only; sent, the server keeps it with its lines and
        /// its reply becomes the document's number.
        /// </summary>
        [Fact]
        public async Task ВозвратОтправляетсяНаСерверИПолучаетНомер()
        {
            Assert.Equal("", await Обмен());
            var возврат = Заполнить(1, ("p1", 2));

            var отправлен = new TaskCompletionSource<bool>();
            возврат.PropertyChanged += (s, e) => { if (e.PropertyName == "Номер" && !string.IsNullOrEmpty(возврат.Номер)) отправлен.TrySetResult(true); };
            возврат.OnClicMessage.Execute(null);
            await отправлен.Task.WaitAsync(TimeSpan.FromSeconds(10));

            var наСервере = Assert.Single(f.Сервер.Найти("ВозвратОтПокупателя", База), з => з["Id"] == возврат.Item.Id);
            Assert.Equal("k1", наСервере["Контрагент"]);
            Assert.Contains("p1", наСервере["Состав"]);
            var возвраты = Журнал(1);
            var документ = Assert.Single(возвраты.Items, д => д.Id == возврат.Item.Id);
            Assert.True(документ.Oтправлен);
            Assert.Equal(возврат.Номер, документ.Номер);
            var заявки = Журнал(0);
            Assert.DoesNotContain(заявки.Items, д => д.Id == возврат.Item.Id);
        }

        /// <summary>
        /// A refused request stops the exchange at its first step with the server's error.
        /// </summary>
        [Fact]
        public async Task ОбменОстанавливаетсяНаОшибкеСервера()
        {
            var к = new Models.ConstantSQLite();
            к.SaveItem("Password", "wrong");
            try
            {
                var vm = new ОбменViewModel();
                Assert.Contains("авторизации", await Обменяться(vm));
                Assert.Equal("Идет загрузка справочника Контрагентов", vm.CтатусОбновления);
            }
            finally
            {
                к.SaveItem("Password", "office-pass");
            }
        }

        /// <summary>
        /// Another customer reprices the draft's lines at his price type and discount: p1 × 3 at t2
        /// (100, no discount) instead of t1 less 5 % (76).
        /// </summary>
        [Fact]
        public async Task ДругойПокупательПереоцениваетСтрокиЗаявки()
        {
            Assert.Equal("", await Обмен());
            var заявка = Заполнить(0, ("p1", 3));
            Assert.Equal(228, заявка.Сумма);

            заявка.OnВыборКонтрагента.Execute(null);
            var выбор = Верхняя<КонтрагентыViewModel>();
            выбор.ТекущаяГруппа = new КонтрагентыSQLLite().GetItem("g1");
            выбор.SelectItem = выбор.Items.Single(к => к.Id == "k2");

            Assert.Equal("ИП Сидоров", заявка.КонтрагентНаименование);
            Assert.Equal("Розничная", заявка.ТипЦеныНаименование);
            Assert.Equal(300, заявка.Сумма);
            Assert.Equal(300, Журнал(0).Items.Single(д => д.Id == заявка.Item.Id).СуммаДокумента);
        }

        static System.Collections.Generic.IEnumerable<Element> Элементы(Element элемент) =>
            new[] { элемент }.Concat(((IElementController)элемент).LogicalChildren.SelectMany(Элементы));

        /// <summary>
        /// The debts report of k1 as the customer card opens it (asked at once): document sum,
        /// remaining debt, overdue remainder from the server; the row opens its own document.
        /// </summary>
        [Fact]
        public async Task ОтчетПоДолгамЗаполняетсяССервера()
        {
            Assert.Equal("", await Обмен());
            var страница = new OtchetPage(new КонтрагентыSQLLite().GetItem("k1"), "Долги");
            var отчет = (OtchetViewModel)страница.BindingContext;
            for (int i = 0; i < 500 && отчет.ИдетФормированиеОтчета; i++) await Task.Delay(20);

            var строка = Assert.Single(отчет.Items);
            Assert.Equal("Реализация 12 от 01.12.2026", строка.Наименование);
            Assert.Equal(new[] { 4000m, 1500m, 500m }, new[] { строка.Показатель1, строка.Показатель2, строка.Показатель3 });

            Элементы(страница).OfType<ListView>().Single().SelectedItem = строка;
            var документ = (ДокументViewModel)Навигация.NavigationStack.Last().BindingContext;
            await Навигация.PopAsync(false);
            Assert.Equal("d12", документ.Item.ИДДокумента);
            await ОжиданиеАсинхронное.Ждать(() => документ.Item.Контрагент == "ООО Ромашка");
        }

        /// <summary>
        /// The counterparty card opened from a document is the stored k1: an order from its «Заявки»
        /// takes k1's price type and discount.
        /// </summary>
        [Fact]
        public async Task ЗаявкаОтКонтрагентаДокументаБеретЕгоТипЦеныИСкидку()
        {
            Assert.Equal("", await Обмен());
            var документ = (ДокументViewModel)new ДокументPage("ДокументРеализация", "d12").BindingContext;
            await ОжиданиеАсинхронное.Ждать(() => документ.Item.ИДКонтрагента == "k1");
            документ.OnОткрытьКонтрагента.Execute(null);
            ((КонтрагентViewModel)Навигация.NavigationStack.Last().BindingContext).OnClicZayvka.Execute(null);
            ((ЖурналЗаявокViewModel)Навигация.NavigationStack.Last().BindingContext).OnClicZayvka.Execute(null);
            var заявка = Верхняя<ЗаявкаViewModel>();
            for (int i = 0; i < 3; i++) await Навигация.PopAsync(false);
            Assert.Equal("Оптовая", заявка.ТипЦеныНаименование);
            Assert.Equal(5, заявка.Скидка);
        }

        /// <summary>
        /// An order copied from a document (no journal behind it) is deleted and its page closes.
        /// </summary>
        [Fact]
        public async Task КопияДокументаУдаляетсяИЗакрывается()
        {
            Assert.Equal("", await Обмен());
            var документ = (ДокументViewModel)new ДокументPage("ДокументРеализация", "d12").BindingContext;
            await ОжиданиеАсинхронное.Ждать(() => документ.Item.ИДКонтрагента == "k1");
            документ.OnКопировать.Execute(null);
            var страница = Навигация.ModalStack.Last();
            Диалоги.Отвечать(true);
            ((ЗаявкаViewModel)страница.BindingContext).OnClicDelete.Execute(null);
            await ОжиданиеАсинхронное.Ждать(() => !Навигация.ModalStack.Contains(страница));
        }

        /// <summary>
        /// A document's counterparty that the phone doesn't hold (no exchange brings k9) opens its card
        /// with the document's Id and name.
        /// </summary>
        [Fact]
        public async Task КонтрагентДокументаБезОбменаОткрываетКарточку()
        {
            f.Сервер.Записать("ДокументРеализация", new() { ["ИДБазы"] = База, ["Id"] = "d13", ["Номер"] = "13", ["ИДКонтрагента"] = "k9", ["Контрагент"] = "ООО Лютик" });
            var документ = (ДокументViewModel)new ДокументPage("ДокументРеализация", "d13").BindingContext;
            await ОжиданиеАсинхронное.Ждать(() => документ.Item.ИДКонтрагента == "k9");
            документ.OnОткрытьКонтрагента.Execute(null);
            var карточка = Верхняя<КонтрагентViewModel>();
            await Навигация.PopAsync(false);
            Assert.Equal(("k9", "ООО Лютик"), (карточка.SelectItem.Id, карточка.Наименование));
        }

        /// <summary>
        /// The good's card «Сумма:» is the sum of its lines in the partner's cart: «Обед» (350) put in
        /// twice more reads 700 more when its card opens again.
        /// </summary>
        [Fact]
        public async Task КарточкаТовараСуммируетЕгоСтрокиВКорзине()
        {
            var партнеры = (ПартнерыСписокViewModel)new ПартинерыСписокPage().BindingContext;
            await ОжиданиеАсинхронное.Ждать(() => партнеры.Список.Any(п => п.Id == "pt1"));
            партнеры.ВыделенныйЭлемент = партнеры.Список.First(п => п.Id == "pt1");
            партнеры.СчетчикСтоп = true;
            Верхняя<ПартнерыКарточкаViewModel>().OnМеню.Execute("Номенклатура");
            var товары = Верхняя<НоменклатураПартнеровСписокViewModel>();
            await ОжиданиеАсинхронное.Ждать(() => товары.Список.Any(т => т.Id == "np1"));
            var было = new ЗаявкиТоварыSQLLite<SaleModul.Data.ЗаявкиТовары> { идДокумента = "pt1" }.СуммаДокумента("np1", "");
            товары.ВыделенныйЭлемент = товары.Список.First(т => т.Id == "np1");
            var карточка = Верхняя<НоменклатураПартнеровКарточкаViewModel>();
            await ОжиданиеАсинхронное.Ждать(() => карточка.СтрокаДокумента.Номенклатура == "np1");
            карточка.OnМеню.Execute("ДобавитьКоличество");
            карточка.OnМеню.Execute("В корзину");
            товары.ВыделенныйЭлемент = товары.Список.First(т => т.Id == "np1");
            карточка = Верхняя<НоменклатураПартнеровКарточкаViewModel>();
            for (int i = 0; i < 3; i++) await Навигация.PopAsync(false);
            await ОжиданиеАсинхронное.Ждать(() => карточка.CуммаЗаказа == было + 700);
        }

        /// <summary>
        /// The order page closed without sending («Нет»): the order its picked lines saved is in the
        /// journal it came from, and so is a sent order's copy once the back key closes its page.
        /// </summary>
        [Fact]
        public async Task ЗаявкаИЕеКопияВЖурналеКогдаСтраницаЗакрыта()
        {
            Assert.Equal("", await Обмен());
            var заявка = Заполнить(0, ("p1", 1));
            var журнал = заявка.Журнал;
            try
            {
                Диалоги.Отвечать(false);
                заявка.OnClicClose.Execute(null);
                Assert.Contains(журнал.Items, д => д.Id == заявка.Item.Id);

                журнал.SelectItem = журнал.Items.Single(д => д.Id == заявка.Item.Id);
                var открыта = Верхняя<ЗаявкаViewModel>();
                открыта.OnClicMessage.Execute(null);
                Ожидание.Ждать(() => !string.IsNullOrEmpty(открыта.Номер));
                Диалоги.Отвечать(true);
                открыта.OnClicCopy.Execute(null);
                Ожидание.Ждать(() => открыта.Item.Id != заявка.Item.Id);
                Диалоги.Отвечать(false);
                Навигация.ModalStack.Last().SendBackButtonPressed();
                Assert.Contains(журнал.Items, д => д.Id == открыта.Item.Id);
                Assert.False(журнал.ИдетРедактированиеДокумента);
            }
            finally
            {
                Диалоги.Перестать();
            }
        }
    }
}

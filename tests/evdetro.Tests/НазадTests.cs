using System.Linq;
using evdetro.ViewModels;
using evdetro.Views;
using Xamarin.Forms;
using Xunit;
using static evdetro.Tests.Диалоги;
using static evdetro.Tests.Общее;
using static evdetro.Tests.Ожидание;

namespace evdetro.Tests
{
    /// <summary>
    /// The back arrow and the phone's back key run the page's own view model's exit, from the main
    /// menu the login opens.
    /// </summary>
    [Collection("Приложение")]
    public class НазадTests : IClassFixture<СерверыFixture>, System.IDisposable
    {
        readonly СерверыFixture f;

        public НазадTests(ПриложениеFixture приложение, СерверыFixture f)
        {
            this.f = f;
            f.ПодключитьБазу();
            Models.Стиль.СтильСервиса ??= new Models.Стиль();
            Навигация.PopToRootAsync(false);
        }

        public void Dispose() => Перестать();

        static Page Верхняя => Навигация.NavigationStack.Last();

        /// <summary>A tap on the page's back arrow: the first visible image button without a parameter.</summary>
        static void Стрелка(Page страница) =>
            Элементы(страница).OfType<ImageButton>().First(к => к.IsVisible && к.CommandParameter == null).Command.Execute(null);

        static System.Collections.Generic.IEnumerable<Element> Элементы(Element элемент) =>
            new[] { элемент }.Concat(((IElementController)элемент).LogicalChildren.SelectMany(Элементы));

        /// <summary>The main menu after «Войти» on the office's login page.</summary>
        ShopPage Главная()
        {
            var вход = (ПодтверждениеViewModel)new ПодтверждениеPage().BindingContext;
            вход.Инициализировать(new Data.ConnectParam { Id = "back1", IDLicenzia = База, IPServer = f.Адрес, NameService = "office", User = "office", Password = "office-pass", NameConnect = "Штаб" }, null);
            вход.OnМеню.Execute("Выбор пользователя");
            Ждать(() => Верхняя.BindingContext is СписокПользователейViewModel с && с.Список?.Count > 0);
            var сотрудники = (СписокПользователейViewModel)Верхняя.BindingContext;
            сотрудники.SelectedMessage = сотрудники.Список.First(с => с.Id == "2b3c4d5e-6f70-4182-93a4-b5c6d7e8f901");
            вход.Пароль = "1111";
            вход.OnМеню.Execute("Войти");
            Ждать(() => Верхняя is ShopPage);
            return (ShopPage)Верхняя;
        }

        [Fact]
        public void СтрелкаГлавногоМенюСпрашиваетОВыходеАКлавишаНазадСпискаЗадачОсвобождаетМеню()
        {
            var главная = Главная();
            var меню = (ShopViewModul)главная.BindingContext;
            Ждать(() => !меню.IsBusy);
            меню.OnМеню.Execute("Задачи");
            Ждать(() => Верхняя.BindingContext is СписокЗадачViewModel { IsBusy: false });
            Верхняя.SendBackButtonPressed();
            Ждать(() => Верхняя == главная && !меню.IsBusy);
            меню.OnМеню.Execute("Задачи");
            Ждать(() => Верхняя.BindingContext is СписокЗадачViewModel { IsBusy: false });
            Верхняя.SendBackButtonPressed();
            Ждать(() => Верхняя == главная);

            Отвечать(false);
            Стрелка(главная);
            Ждать(() => Сообщения.Contains("Выйти из сервиса?"));
            Assert.Same(главная, Верхняя);
        }

        /// <summary>
        /// Cards close their open panel first: the poll card's answer and question, then it warns of
        /// unsaved changes; the licence request; the theme editor asks about unsaved changes and leaves
        /// one page.
        /// </summary>
        [Fact]
        public void СтрелкаИКлавишаНазадЗакрываютОткрытуюПанель()
        {
            var опрос = new КарточкаОпросаPage();
            Навигация.PushAsync(опрос);
            var карточка = (КарточкаОпросаViewModul)опрос.BindingContext;
            карточка.OnМеню.Execute("Добавить Вопрос");
            карточка.ТекущийЭлемент.Наименование = "Где поставить урны?";
            карточка.OnМеню.Execute("Добавить ответ");
            карточка.ТекущийОтвет.Ответ = "Да";
            Стрелка(опрос);
            Assert.False(карточка.ПоказатьОтвет);
            опрос.SendBackButtonPressed();
            Assert.False(карточка.ПоказатьВопрос);
            Стрелка(опрос);
            Assert.True(карточка.ПоказатьЕстьИзменения);
            Assert.Same(опрос, Верхняя);

            var страница = new ЗвпросыЛицензийPage();
            var запросы = (ЗапросыЛицензийViewModul)страница.BindingContext;
            Навигация.PushAsync(страница);
            Ждать(() => !запросы.IsBusy && запросы.Список.Any(з => з.Id == "q1"));
            запросы.SelectedMessage = запросы.Список.Single(з => з.Id == "q1");
            Assert.True(запросы.ПоказыватьЛицензию);
            страница.SendBackButtonPressed();
            Assert.False(запросы.ПоказыватьЛицензию);
            Assert.Same(страница, Верхняя);

            var тема = new НастройкиВнешнегоВидаPage();
            var редактор = (НастройкиВнешнегоВидаViewModel)тема.BindingContext;
            редактор.СтильНастройки = new Models.Стиль();
            Навигация.PushAsync(тема);
            редактор.OnРедактироватьТему.Execute(null);
            редактор.СтильНастройки.Тема.Данные = "";
            Отвечать(false);
            Стрелка(тема);
            Ждать(() => Сообщения.Contains("Имеются Изменения. Сохранить?"));
            Ждать(() => Верхняя == страница);
        }

        /// <summary>
        /// The back key in a discussion frees the discussions' list, so the next discussion opens.
        /// </summary>
        [Fact]
        public void КлавишаНазадВОбсужденииОсвобождаетСписок()
        {
            var список = (СписокОбсужденийViewModel)new СписокОбсужденийPage().BindingContext;
            Ждать(() => список.СписокСообщений.Any());
            список.SelectedMessage = список.СписокСообщений.First();
            Ждать(() => Верхняя is ОбсуждениеPage);
            var обсуждение = Верхняя;
            Ждать(() => !((ОбсужденияViewModel)обсуждение.BindingContext).IsBusy);
            обсуждение.SendBackButtonPressed();
            Ждать(() => Верхняя != обсуждение && !список.IsBusy);
        }
    }
}

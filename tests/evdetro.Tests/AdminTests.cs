using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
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
    /// The office's administration through its pages' view models: login on ПодтверждениеPage, tasks,
    /// users, licences, licence requests, themes, profile, settings and the log, against the server stand-in.
    /// </summary>
    [Collection("Приложение")]
    public class AdminTests : IClassFixture<СерверыFixture>, IDisposable
    {
        const string Админ = "2b3c4d5e-6f70-4182-93a4-b5c6d7e8f901";
        readonly СерверыFixture f;

        public AdminTests(ПриложениеFixture приложение, СерверыFixture f)
        {
            this.f = f;
            f.ПодключитьБазу();
            Навигация.PopToRootAsync(false);
            // The office's active poll counts as shown: a menu opened by a code asks for it at once, and with no main
            // thread here to queue its opening after the menu's push, it could open first and the menu land over it, modal.
            ОпросViewModel.ИДПоследнегоОпроса = "7d8e9f00-1a2b-4c3d-8e4f-5a6b7c8d9e02";
        }

        /// <summary>
        /// Questions after this test wait for their answer again, as before it.
        /// </summary>
        public void Dispose()
        {
            Перестать();
        }

        static Page Верхняя => Навигация.NavigationStack.Last();

        /// <summary>
        /// The view model of the page on top once the push has landed.
        /// </summary>
        static T Наверху<T>()
        {
            Ждать(() => Верхняя.BindingContext is T);
            return (T)Верхняя.BindingContext;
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
            var список = Наверху<СписокПользователейViewModel>();
            Ждать(() => список.Список?.Count > 0);
            список.SelectedMessage = список.Список.Single(с => с.Id == Админ);
            Ждать(() => вход.Пользователь?.Id == Админ);
        }

        /// <summary>
        /// The administrator logs in with his password: the main menu once it shows.
        /// </summary>
        ShopViewModul Войти()
        {
            var вход = Вход();
            ВыбратьПользователя(вход);
            вход.Пароль = "1111";
            вход.OnМеню.Execute("Войти");
            Ждать(() => Верхняя is ShopPage);
            return (ShopViewModul)Верхняя.BindingContext;
        }

        /// <summary>
        /// Waits, asking the main menu's loop for its next fetch of messages meanwhile, as a screen's 1000 does.
        /// </summary>
        static void ЖдатьВыборки(Func<bool> условие) => Ждать(() =>
        {
            if (KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений < 58) KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений = 1000;
            return условие();
        });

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
            Assert.Equal((Админ, "1111"), (к.Получить("ПользовательИД"), Xamarin.Essentials.SecureStorage.GetAsync("Пароль").Result));
        }

        [Fact]
        public void НеверныйПарольНеПускаетВМеню()
        {
            var вход = Вход();
            ВыбратьПользователя(вход);
            вход.Пароль = "0000";
            вход.OnМеню.Execute("Войти");

            Ждать(() => вход.ТекстОшибки == "Неверный пароль" && вход.ПоказыватьВопрос);
            Assert.IsType<ПодтверждениеPage>(Верхняя);
        }

        /// <summary>
        /// «Внешний Вид» on a phone that remembers no user asks for the login first; logged in, the
        /// theme list opens at once.
        /// </summary>
        [Fact]
        public void ВнешнийВидПослеВходаОткрываетСписокТем()
        {
            var к = new Models.ConstantSQLite();
            к.SaveItemBool("СохранитьПараметрыВхода", false);
            к.SaveItem("ИДКлиента", к.Получить("ИДКлиента") ?? База);
            Models.Стиль.РежимДизайна = true;
            try
            {
                var вход = Вход();
                вход.OnConnectНастройка.Execute(null);
                Assert.True(вход.Авторизация);
                ВыбратьПользователя(вход);
                вход.Пароль = "1111";
                вход.OnМеню.Execute("Войти");

                Наверху<ВыборВнешнегоВидViewModel>();
                Assert.False(вход.Авторизация);
            }
            finally
            {
                Models.Стиль.РежимДизайна = false;
            }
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

        [Fact]
        public void ОтказОтУдаленияОставляетСервис()
        {
            var вход = Вход();
            вход.Подключение.Save(KlientDB.API.SQLiteBase.DataBase0.database);
            Отвечать(false);
            вход.OnНажатиеУдалить.Execute(null);

            Ждать(() => Сообщения.Contains("Удалить данный сервис?"));
            Assert.NotNull(new KlientDB.API.ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database).GetItem("adm1"));
            Assert.IsType<ПодтверждениеPage>(Верхняя);
        }

        /// <summary>
        /// The user picked on the login page, and the tasks list as the
        /// main menu's "Задачи" opens it, with its first reply in.
        /// </summary>
        СписокЗадачViewModel Задачи()
        {
            ВыбратьПользователя(Вход());
            var страница = new СписокЗадачPage();
            var vm = (СписокЗадачViewModel)страница.BindingContext;
            vm.ТолькоИстория = false;
            Навигация.PushAsync(страница);
            Ждать(() => !vm.IsBusy);
            return vm;
        }

        /// <summary>
        /// A task's card as a tap on its row opens it.
        /// </summary>
        КарточкаЗадачиViewModel Карточка(string ид)
        {
            var задачи = Задачи();
            задачи.ВыбранныйСотрудник = задачи.Список.Single(з => з.Id == ид);
            return Наверху<КарточкаЗадачиViewModel>();
        }

        Dictionary<string, string> НаСервере(string ид) =>
            f.Сервер.Найти("Сообщения", База, з => з["Id"] == ид).Single();

        [Fact]
        public void НоваяЗадачаСИсполнителемПоявляетсяВСписке()
        {
            var задачи = Задачи();
            задачи.OnМеню.Execute("Создать");
            var карточка = Наверху<КарточкаЗадачиViewModel>();
            карточка.Содержание = "Расклеить листовки на ул. Садовой";
            карточка.OnМеню.Execute("Выбор сотрудника");
            var сотрудники = Наверху<СписокПользователейViewModel>();
            Ждать(() => сотрудники.Список?.Count > 0);
            сотрудники.SelectedMessage = сотрудники.Список.Single(с => с.Id == Админ);
            Assert.Equal("Администратор штаба", карточка.Исполнитель);
            карточка.OnОтправить.Execute(null);

            Ждать(() => !карточка.ЭтоНовый);
            Ждать(() => карточка.СписокСтраниц != null);
            задачи.OnМеню.Execute("Обновить");
            Ждать(() => задачи.Список.Any(з => з.Id == карточка.ОснованиеСообщения.Id));
            var задача = задачи.Список.Single(з => з.Id == карточка.ОснованиеСообщения.Id);
            Assert.Equal(("Расклеить листовки на ул. Садовой", Админ), (задача.Содержание, задача.ИДИсполнитель));

            // «Ваши задачи»: the task the user has just set is his; z1, set by no one here, is not.
            задачи.OnМеню.Execute("Ваши задачи");
            Assert.Equal((true, false), (задача.ПоказыватьВСпискеЗадачи, задачи.Список.Single(з => з.Id == "z1").ПоказыватьВСпискеЗадачи));
        }

        /// <summary>
        /// Status and owner filters: new tasks given to you; "Все" drops the owner filter.
        /// </summary>
        [Fact]
        public void ФильтрыСтатусаИИсполнителяОтбираютЗадачи()
        {
            var задачи = Задачи();
            bool Видна(string ид) => задачи.Список.Single(з => з.Id == ид).ПоказыватьВСпискеЗадачи;
            задачи.OnМеню.Execute("ФлагНовые");
            задачи.OnМеню.Execute("Задачи Вам");
            Assert.Equal((true, false, false), (Видна("z1"), Видна("z2"), Видна("z6")));

            задачи.OnМеню.Execute("Все");
            Assert.Equal((true, false, true), (Видна("z1"), Видна("z2"), Видна("z6")));
        }

        /// <summary>
        /// Every filter flag is shared by all lists; a newly opened list starts with none set.
        /// </summary>
        [Fact]
        public void НовыйСписокЗадачБезФильтров()
        {
            var задачи = Задачи();
            foreach (var флаг in new[] { "ФлагНовые", "ФлагРабочие", "ФлагУточнить", "ФлагВыполненые", "ФлагНаДоработку", "ФлагЗакрытые", "Задачи Вам", "Ваши задачи" })
                задачи.OnМеню.Execute(флаг);

            var новый = Задачи();
            Assert.False(новый.ФлагНовые || новый.ФлагРабочие || новый.ФлагУточнить || новый.ФлагВыполненые
                || новый.ФлагНаДоработку || новый.ФлагЗакрытые || новый.ФлагЗадачиВам || новый.ФлагЗадачиОтВас);
        }

        /// <summary>
        /// «Уточнить задание» with a message: the message joins the task's thread and the task waits for
        /// the clarification (state 2).
        /// </summary>
        [Fact]
        public void УточнениеЗадачиДобавляетСообщениеВПереписку()
        {
            var карточка = Карточка("z3");
            карточка.OnДействие.Execute("Уточнить задание");
            карточка.Содержание = "Какие адреса нужны: все районы или только центр?";
            карточка.OnОтправить.Execute(null);

            Ждать(() => НаСервере("z3")["Адекватность"] == "2");
            Ждать(() => карточка.СписокСообщенийПереписка.Any(с => с.Содержание == "Какие адреса нужны: все районы или только центр?"));
            Assert.Equal(2, карточка.Адекватность);
        }

        /// <summary>
        /// A picture attached on a task's card and left unsent is that task's draft: another task's card
        /// doesn't hold it, and its own task's card holds it again.
        /// </summary>
        [Fact]
        public void ЧерновикКартинкиОстаетсяУСвоейЗадачи()
        {
            var z1 = Карточка("z1");
            var фото = Сфотографировать(z1.OnНажатиеВыборКартинки, null);
            Ждать(() => z1.СписокКартинок?.Count == 1);

            Assert.Empty(Карточка("z2").СписокКартинок);
            Assert.Equal(фото.ID, Assert.Single(Карточка("z1").СписокКартинок).ID);
        }

        [Fact]
        public void ОтозваннаяЗадачаПолучаетСостояниеОтозвана()
        {
            var карточка = Карточка("z4");
            карточка.OnМеню.Execute("Отозвать задачу");

            Ждать(() => НаСервере("z4")["Адекватность"] == "4");
            Ждать(() => карточка.Адекватность == 4);
        }

        /// <summary>
        /// Sent to the archive, the task leaves the active list.
        /// </summary>
        [Fact]
        public void ЗадачаВАрхивеУходитИзАктивных()
        {
            var карточка = Карточка("z5");
            карточка.OnМеню.Execute("ОтправитАрхив");

            Ждать(() => НаСервере("z5").GetValueOrDefault("Архив") == "1");
            Assert.True(карточка.Основание.Архив);
            Assert.DoesNotContain(Задачи().Список, з => з.Id == "z5");
        }

        /// <summary>
        /// The staff list as the main menu's "СписокПользователей" opens it, with its accounts in.
        /// </summary>
        static (СписокПользователейPage, СписокПользователейViewModel) Пользователи()
        {
            var страница = new СписокПользователейPage(false);
            var vm = (СписокПользователейViewModel)страница.BindingContext;
            Навигация.PushAsync(страница);
            Ждать(() => !vm.IsBusy);
            return (страница, vm);
        }

        static СписокПользователейViewModel Карточка(СписокПользователейViewModel список, string ид)
        {
            список.SelectedMessage = список.Список.Single(с => с.Id == ид);
            Ждать(() => !список.IsBusy);
            Assert.True(список.ПросмотрКарточки);
            return список;
        }

        [Fact]
        public void НовыйПользовательСПаролемСохраняетсяНаСервере()
        {
            var (_, список) = Пользователи();
            список.OnМеню.Execute("Добавить");
            список.ВыбранноеСообщение.Наименование = "Волонтёр Петров";
            список.OnМеню.Execute("ИзменитьПароль");
            список.Пароль = "2222";
            список.ПовторПароля = "2222";
            список.OnМеню.Execute("ИзменитьПарольОК");
            список.OnМеню.Execute("Сохранить");

            Ждать(() => список.Список.Any(с => с.Наименование == "Волонтёр Петров"));
            var ид = список.Список.Single(с => с.Наименование == "Волонтёр Петров").Id;
            Assert.Equal("2222", f.Сервер.Найти("Сотрудники", База, з => з["Id"] == ид).Single()["Пароль"]);
        }

        /// <summary>
        /// Passwords that differ, or none typed, keep the dialog open; the account saved then keeps its
        /// old password.
        /// </summary>
        [Fact]
        public void НесовпадающиеПаролиНеМеняютПароль()
        {
            var (_, список) = Пользователи();
            Карточка(список, "s2");
            список.OnМеню.Execute("ИзменитьПароль");
            список.OnМеню.Execute("ИзменитьПарольОК");
            Assert.True(список.ИзменитьПароль);
            список.Пароль = "5555";
            список.ПовторПароля = "5556";
            список.OnМеню.Execute("ИзменитьПарольОК");
            Assert.True(список.ИзменитьПароль);
            список.OnМеню.Execute("ИзменитьПарольОтмена");
            список.ВыбранноеСообщение.Наименование = "Иванова Анна Сергеевна";
            список.OnМеню.Execute("Сохранить");

            Ждать(() => список.Список.Any(с => с.Наименование == "Иванова Анна Сергеевна"));
            Assert.Equal("3333", f.Сервер.Найти("Сотрудники", База, з => з["Id"] == "s2").Single()["Пароль"]);
        }

        [Fact]
        public void УдаленныйПользовательУходитИзСписка()
        {
            var (_, список) = Пользователи();
            Карточка(список, "s3").OnМеню.Execute("Удалить");

            Ждать(() => !список.ПросмотрКарточки);
            Ждать(() => список.Список.Count > 0 && список.Список.All(с => с.Id != "s3"));
            Assert.Empty(f.Сервер.Найти("Сотрудники", База, з => з["Id"] == "s3"));
        }

        /// <summary>
        /// A new user saved, renamed in the same card and saved again stays one user; «Удалить» then removes him.
        /// </summary>
        [Fact]
        public void НовыйПользовательСохраненныйДваждыОстаетсяОдним()
        {
            var (_, список) = Пользователи();
            список.OnМеню.Execute("Добавить");
            foreach (var имя in new[] { "Водитель Громов", "Водитель Громов Иван" })
            {
                список.ВыбранноеСообщение.Наименование = имя;
                список.OnМеню.Execute("Сохранить");
                Ждать(() => список.Список.Any(с => с.Наименование == имя));
            }
            Assert.Single(f.Сервер.Найти("Сотрудники", База, з => з["Наименование"].StartsWith("Водитель Громов")));

            список.OnМеню.Execute("Удалить");
            Ждать(() => !список.ПросмотрКарточки);
            Assert.Empty(f.Сервер.Найти("Сотрудники", База, з => з["Наименование"].StartsWith("Водитель Громов")));
        }

        /// <summary>
        /// A user saved and «Добавить» tapped before the reply: the new card saved next is a second user.
        /// </summary>
        [Fact]
        public void ДобавитьДоОтветаНаСохранениеДаетВторогоПользователя()
        {
            var (_, список) = Пользователи();
            список.OnМеню.Execute("Добавить");
            список.ВыбранноеСообщение.Наименование = "Почтальон Орехов";
            список.OnМеню.Execute("Сохранить");
            список.OnМеню.Execute("Добавить");
            Ждать(() => список.Список.Any(с => с.Наименование == "Почтальон Орехов"));
            список.ВыбранноеСообщение.Наименование = "Дворник Савельев";
            список.OnМеню.Execute("Сохранить");
            Ждать(() => список.Список.Any(с => с.Наименование == "Дворник Савельев"));
            Assert.Single(f.Сервер.Найти("Сотрудники", База, з => з["Наименование"] == "Почтальон Орехов"));
        }

        /// <summary>
        /// Access roles: a role's page inside the roles panel inside the card; the back button closes
        /// them one at a time, then the card, then the page.
        /// </summary>
        [Fact]
        public void РолиДоступаЗакрываютсяНазадПоОдной()
        {
            var (страница, список) = Пользователи();
            Карточка(список, Админ);
            список.OnМеню.Execute("РолиДоступа");
            список.OnМеню.Execute("РольЛицензии");
            Assert.Equal((true, "РольЛицензии"), (список.РолиДоступа, список.РолиДоступаСтраница));

            страница.SendBackButtonPressed();
            Assert.Equal((true, ""), (список.РолиДоступа, список.РолиДоступаСтраница));
            страница.SendBackButtonPressed();
            Assert.Equal((false, true), (список.РолиДоступа, список.ПросмотрКарточки));
            страница.SendBackButtonPressed();
            Assert.False(список.ПросмотрКарточки);
            страница.SendBackButtonPressed();
            Ждать(() => Верхняя != страница);
        }

        /// <summary>
        /// A page as the main menu opens it, with its first reply in.
        /// </summary>
        static T Открыть<T>(Page страница) where T : BaseViewModel
        {
            var vm = (T)страница.BindingContext;
            Навигация.PushAsync(страница);
            Ждать(() => !vm.IsBusy);
            return vm;
        }

        /// <summary>
        /// A licence opened from the list and deleted leaves the list and the server; the count
        /// follows.
        /// </summary>
        [Fact]
        public void УдаленнаяЛицензияУходитИзСписка()
        {
            var лицензии = Открыть<ЛицензииViewModel>(new ЛицензииPage());
            Ждать(() => лицензии.Список.Any(л => л.Id == "l2"));
            int было = лицензии.Список.Count;
            лицензии.SelectedMessage = лицензии.Список.Single(л => л.Id == "l2");
            Assert.True(лицензии.ПоказыватьЛицензию);
            лицензии.OnМеню.Execute("УдалитьЛицензию");

            Ждать(() => !лицензии.IsBusy);
            Assert.DoesNotContain(лицензии.Список, л => л.Id == "l2");
            Assert.StartsWith("Количество лицензий: " + (было - 1) + " из", лицензии.КоличествоЛицензий);
            Assert.False(лицензии.ПоказыватьЛицензию);
            Assert.Empty(f.Сервер.Найти("Лицензии", База, з => з["Id"] == "l2"));
        }

        [Fact]
        public void ЗакрытаяЛицензияОстаетсяВСписке()
        {
            var лицензии = Открыть<ЛицензииViewModel>(new ЛицензииPage());
            Ждать(() => лицензии.Список.Any());
            лицензии.SelectedMessage = лицензии.Список.First();
            лицензии.OnМеню.Execute("ЗакрытьЛицензию");

            Assert.False(лицензии.ПоказыватьЛицензию);
            Assert.Contains(лицензии.ВыбранноеСообщение, лицензии.Список);
        }

        /// <summary>
        /// A new licence request goes to the server, shows with the id it gave and joins the list;
        /// revoked, it leaves both.
        /// </summary>
        [Fact]
        public void ЗапросЛицензииОтправляетсяИОтзывается()
        {
            var запросы = Открыть<ЗапросыЛицензийViewModul>(new ЗвпросыЛицензийPage());
            запросы.OnМеню.Execute("ДобавитьЗапросЛицензии");
            Assert.True(запросы.НоваяЛицензия);
            запросы.ВыбранноеСообщение.Наименование = "Планшет агитатора";
            запросы.OnМеню.Execute("ЗапроситьЛицензию");

            Ждать(() => запросы.ПоказыватьЛицензию);
            var ид = запросы.ВыбранноеСообщение.Id;
            Assert.False(запросы.НоваяЛицензия);
            Ждать(() => запросы.Список.Any(з => з.Id == ид));
            Assert.Equal("Планшет агитатора", f.Сервер.Найти("ЗапросыЛицензий", База, з => з["Id"] == ид).Single()["Наименование"]);

            запросы.OnМеню.Execute("УдалитьЛицензию");
            Ждать(() => !запросы.IsBusy);
            Assert.Empty(f.Сервер.Найти("ЗапросыЛицензий", База, з => з["Id"] == ид));
            Assert.DoesNotContain(запросы.Список, з => з.Id == ид);
        }

        [Fact]
        public void ОтменаНовогоЗапросаНичегоНеОтправляет()
        {
            var запросы = Открыть<ЗапросыЛицензийViewModul>(new ЗвпросыЛицензийPage());
            int было = f.Сервер.Найти("ЗапросыЛицензий", База).Count;
            запросы.OnМеню.Execute("ДобавитьЗапросЛицензии");
            запросы.OnМеню.Execute("ОтменитьЗапросЛицензию");

            Assert.False(запросы.НоваяЛицензия);
            Assert.Equal(было, f.Сервер.Найти("ЗапросыЛицензий", База).Count);
        }

        [Fact]
        public void УдаленныйЗапросЛицензииУходитИзСписка()
        {
            var запросы = Открыть<ЗапросыЛицензийViewModul>(new ЗвпросыЛицензийPage());
            Ждать(() => запросы.Список.Any(з => з.Id == "q1"));
            запросы.SelectedMessage = запросы.Список.Single(з => з.Id == "q1");
            запросы.OnМеню.Execute("УдалитьЛицензию");

            Ждать(() => !запросы.IsBusy);
            Assert.DoesNotContain(запросы.Список, з => з.Id == "q1");
            Assert.Empty(f.Сервер.Найти("ЗапросыЛицензий", База, з => з["Id"] == "q1"));
        }

        /// <summary>
        /// «Внешний Вид»: a new theme named and saved joins the theme list; opened from the list, its
        /// editor holds it; deleted, it leaves the base.
        /// </summary>
        [Fact]
        public void НоваяТемаСохраняетсяОткрываетсяИУдаляется()
        {
            var выбор = new ВыборВнешнегоВидPage();
            var темы = Открыть<ВыборВнешнегоВидViewModel>(выбор);
            темы.OnСоздать.Execute(null);
            var редактор = Наверху<НастройкиВнешнегоВидаViewModel>();
            редактор.СтильНастройки.Тема.Наименование = "Синяя тема штаба";
            Отвечать(true);
            редактор.OnСохранить.Execute(null);

            Ждать(() => темы.СписокТем.Any(т => т.Наименование == "Синяя тема штаба"));
            var тема = темы.СписокТем.Single(т => т.Наименование == "Синяя тема штаба");
            Ждать(() => f.Сервер.Найти("Темы", База, з => з.GetValueOrDefault("Id") == тема.Id).Count == 1);
            Навигация.PopAsync(false);
            темы.ТекущаяТема = тема;
            var открыта = Наверху<НастройкиВнешнегоВидаViewModel>();
            Assert.NotSame(редактор, открыта);
            Assert.Equal(тема.Id, открыта.СтильНастройки.Тема.Id);

            открыта.OnУдалить.Execute(null);
            Ждать(() => Верхняя == выбор);
            Assert.Null(new Models.ТемыSQLite().GetItem(тема.Id));
        }

        /// <summary>
        /// A theme is saved with its login-screen part, which the theme list shows; a second theme
        /// saved after it joins the list too.
        /// </summary>
        [Fact]
        public void ТемаСохраняетсяСЗаставкойИСписокОбновляется()
        {
            var темы = Открыть<ВыборВнешнегоВидViewModel>(new ВыборВнешнегоВидPage());
            var ид = new List<string>();
            try
            {
                foreach (var имя in new[] { "Тема агитатора", "Тема штаба" })
                {
                    темы.OnСоздать.Execute(null);
                    var редактор = Наверху<НастройкиВнешнегоВидаViewModel>();
                    редактор.СтильНастройки.Тема.Наименование = имя;
                    Отвечать(true);
                    редактор.OnСохранить.Execute(null);
                    ид.Add(редактор.СтильНастройки.Тема.Id);

                    Ждать(() => темы.СписокТем.Any(т => т.Наименование == имя));
                    Навигация.PopAsync(false);
                }
                var тема = темы.СписокТем.Single(т => т.Id == ид[0]);
                Assert.NotNull(тема.ФормаВхода);
                Assert.StartsWith("ФормаВхода#-#", new Models.ТемыSQLite().GetItem(ид[0]).ДанныеЗаставка);
                Ждать(() => f.Сервер.Найти("Темы", База, з => з.GetValueOrDefault("Id") == ид[1]).Count == 1);
                Assert.StartsWith("ФормаВхода#-#", f.Сервер.Найти("Темы", База, з => з["Id"] == ид[1]).Single().GetValueOrDefault("ДанныеЗаставка"));
            }
            finally
            {
                foreach (var и in ид) new Models.ТемыSQLite().DeleteItem(и);
            }
        }

        [Fact]
        public void ТемаБезНаименованияНеСохраняется()
        {
            var темы = Открыть<ВыборВнешнегоВидViewModel>(new ВыборВнешнегоВидPage());
            int было = new Models.ТемыSQLite().GetItems().Count();
            темы.OnСоздать.Execute(null);
            Отвечать(true);
            Наверху<НастройкиВнешнегоВидаViewModel>().OnСохранить.Execute(null);

            Ждать(() => Сообщения.Contains("Не указано наименование!!!"));
            Assert.Equal(было, new Models.ТемыSQLite().GetItems().Count());
        }

        /// <summary>
        /// The profile saved goes to the server under this phone's client id; «Обновить» brings back
        /// what the server holds.
        /// </summary>
        [Fact]
        public void ПрофильСохраняетсяИОбновляетсяССервера()
        {
            new Models.ConstantSQLite().SaveItem("ИДКлиента", "c-profile");
            var профиль = (ПрофильViewModel)new ПрофильPage().BindingContext;
            профиль.ФИО = "Орлова Мария";
            профиль.Телефон = "+7 900 111-22-33";
            профиль.OnСохранить.Execute(null);
            Ждать(() => f.Сервер.Найти("Профили", База, з => з["Id"] == "c-profile").Count == 1);
            Assert.Equal("Орлова Мария", f.Сервер.Найти("Профили", База, з => з["Id"] == "c-profile").Single()["ФИО"]);

            f.Сервер.Записать("Профили", new Dictionary<string, string> { ["ИДБазы"] = База, ["Id"] = "c-profile", ["ФИО"] = "Орлова Мария Ивановна" });
            профиль.OnОбновить.Execute(null);
            Ждать(() => профиль.ФИО == "Орлова Мария Ивановна");
            Assert.Equal("+7 900 111-22-33", профиль.Телефон);
        }

        /// <summary>
        /// Basic settings from the login page (the server gives the right to them, ПанельВхода): the
        /// brand saved names the service in the start list too.
        /// </summary>
        [Fact]
        public void ОсновныеНастройкиСохраняютсяИМеняютИмяСервиса()
        {
            var вход = Вход();
            new Models.ConstantSQLite(KlientDB.API.SQLiteBase.DataBase0.database).SaveItem("ИДТекущегоПодключения", "adm1");
            вход.OnБазовыеНастройки.Execute(null);
            var настройки = Наверху<ОсновныеНастройкиViewModel>();
            Assert.Same(вход.Подключение, настройки.Подключение);
            настройки.ТорговаяМарка = "Штаб Петрова: выборы 2027";
            Отвечать(true);
            настройки.OnCохранить.Execute(null);

            Ждать(() => Сообщения.Contains("Информация сохранена!!!"));
            Assert.Equal("Штаб Петрова: выборы 2027", new Models.ConstantSQLite().Получить("ТорговаяМарка"));
            Assert.Equal("Штаб Петрова: выборы 2027", new KlientDB.API.ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database).GetItem("adm1").NameConnect);
        }

        /// <summary>
        /// «Общие настройки» saved unchanged on a new phone (connected by its code) leave the office's
        /// slogan on the server, though the login page's style was built before the office's settings were read.
        /// </summary>
        [Fact]
        public void ОбщиеНастройкиОставляютСлоганШтаба()
        {
            new Models.ConstantSQLite().SaveItem("ПодключениеОписаниеНадпись", ""); // not read from the office yet
            Dictionary<string, string> Слоган() => f.Сервер.Найти("Константы", База, з => з["Имя"] == "ПодключениеОписаниеНадпись").Single();
            var был = Слоган();
            var вход = Вход();
            foreach (var цифра in "24681357") вход.OnClick.Execute(цифра.ToString());
            вход.OnАктивация.Execute(null);
            Ждать(() => Верхняя is ShopPage);
            ((ShopViewModul)Верхняя.BindingContext).OnМеню.Execute("РежимОбщиеНастройки");
            var окно = Xamarin.CommunityToolkit.UI.Views.BasePopup.Current;
            ((CaldeLin.НастройкиГлавнойСтраницы.НастройкиГлавнойСтраницыViewModel)окно.BindingContext).OnМеню.Execute("СохранитьОбщиеНастройки");
            окно.Dismiss(null);
            Ждать(() => Слоган()["ВерсияДанных"] != был["ВерсияДанных"]);
            Assert.Equal(был["Значение"], Слоган()["Значение"]);
        }

        /// <summary>
        /// The log behind the start page's logo: an entry added shows; «Очистить» empties it.
        /// </summary>
        [Fact]
        public void ЖурналПоказываетЗаписиИОчищается()
        {
            Ждать(() => Навигация.NavigationStack.Count == 1);
            Data.Логи.Добавить("AdminTests", "Журнал", "1", "Проверка журнала");
            ((StartViewModel)Shell.Current.CurrentPage.BindingContext).OnМеню.Execute("Логи");
            var журнал = Наверху<СписокЛоговViewModel>();
            Ждать(() => !журнал.IsBusy);
            Assert.Equal("Проверка журнала", журнал.Список.First().Сообщение);

            Data.Логи.Добавить("AdminTests", "Журнал", "2", "Вторая запись");
            журнал.OnМеню.Execute("Обновить");
            Assert.Equal("Вторая запись", журнал.Список.First().Сообщение);
            журнал.OnМеню.Execute("Очистить");
            Assert.Empty(журнал.Список);
            Assert.Empty(new Models.ЛогиSQLite().GetItems());
        }

        /// <summary>
        /// A logo picked on the basic settings (as the file picker packs it) is what the server's login
        /// settings get, for every phone of the base.
        /// </summary>
        [Fact]
        public void ЛоготипОсновныхНастроекУходитНаСервер()
        {
            var вход = Вход();
            вход.OnБазовыеНастройки.Execute(null);
            var настройки = Наверху<ОсновныеНастройкиViewModel>();
            var логотип = new ВыборВнешнегоВидViewModel().ДобавитьЦвет.КартинкаТХТ;
            настройки.Логотип.КартинкаТХТ = логотип;
            Отвечать(true);
            настройки.OnCохранить.Execute(null);

            Ждать(() => Сообщения.Contains("Информация сохранена!!!"));
            Assert.Equal(логотип, f.Сервер.Найти("Константы", База, з => з["Имя"] == "Логотип").Single()["Значение"]);
        }

        /// <summary>
        /// Without the server's ПанельВхода right the basic settings stay closed.
        /// </summary>
        [Fact]
        public void БезПраваОсновныеНастройкиНеОткрываются()
        {
            f.Сервер.Записать("Константы", new Dictionary<string, string> { ["ИДБазы"] = База, ["Имя"] = "ПанельВхода", ["Значение"] = "Нет" });
            try
            {
                var вход = Вход();
                Отвечать(true);
                вход.OnБазовыеНастройки.Execute(null);

                Ждать(() => Сообщения.Contains("Доступ к изменению основных настроек отсутствует!!!"));
                Assert.IsType<ПодтверждениеPage>(Верхняя);
            }
            finally
            {
                f.Сервер.Записать("Константы", new Dictionary<string, string> { ["ИДБазы"] = База, ["Имя"] = "ПанельВхода", ["Значение"] = "Да" });
            }
        }

        /// <summary>
        /// «Запомнить»: the next login page comes with the user and password, which the local
        /// database doesn't hold; switched off, they are forgotten.
        /// </summary>
        [Fact]
        public void ЗапомненныйВходВосстанавливаетсяИЗабывается()
        {
            var вход = Вход();
            ВыбратьПользователя(вход);
            вход.СохранитьПараметрыВхода = true;
            вход.Пароль = "1111";
            Assert.NotEqual("1111", new Models.ConstantSQLite().Получить("Пароль"));

            var снова = Вход();
            Assert.True(снова.СохранитьПараметрыВхода);
            Assert.Equal((Админ, "1111"), (снова.Пользователь?.Id, снова.Пароль));

            снова.СохранитьПараметрыВхода = false;
            var третий = Вход();
            Assert.False(третий.СохранитьПараметрыВхода);
            Assert.Null(третий.Пользователь);
            Assert.Equal("", Xamarin.Essentials.SecureStorage.GetAsync("Пароль").Result);
        }

        /// <summary>
        /// A request the server refuses shows its error and keeps the new request open.
        /// </summary>
        [Fact]
        public void ОтказСервераНаЗапросЛицензииПоказываетОшибку()
        {
            var запросы = Открыть<ЗапросыЛицензийViewModul>(new ЗвпросыЛицензийPage());
            var к = new Models.ConstantSQLite();
            к.SaveItem("Password", "wrong");
            try
            {
                запросы.OnМеню.Execute("ДобавитьЗапросЛицензии");
                запросы.ВыбранноеСообщение.Наименование = "Ноутбук";
                запросы.OnМеню.Execute("ЗапроситьЛицензию");

                Ждать(() => запросы.ПоказатьОшибку);
                Assert.Contains("авторизации", запросы.ТекстОшибки);
                Assert.True(запросы.НоваяЛицензия);
            }
            finally
            {
                к.SaveItem("Password", "office-pass");
            }
        }

        // The back arrow and the phone's back key run the page's own view model's exit.

        /// <summary>A tap on the page's back arrow: the first visible image button without a parameter.</summary>
        static void Стрелка(Page страница) =>
            Элементы(страница).OfType<ImageButton>().First(к => к.IsVisible && к.CommandParameter == null).Command.Execute(null);

        static IEnumerable<Element> Элементы(Element элемент) =>
            new[] { элемент }.Concat(((IElementController)элемент).LogicalChildren.SelectMany(Элементы));

        [Fact]
        public void СтрелкаГлавногоМенюСпрашиваетОВыходеАКлавишаНазадСпискаЗадачОсвобождаетМеню()
        {
            var вход = Вход();
            ВыбратьПользователя(вход);
            вход.Пароль = "1111";
            вход.OnМеню.Execute("Войти");
            Ждать(() => Верхняя is ShopPage);
            var главная = Верхняя;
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
        /// Replies to the client reach the open app: a main menu opened after «Выйти из сервиса» and
        /// «Войти» fetches them, again when a screen asks (its 1000) and once its interval has passed.
        /// The counter is held here 58 s past that fetch, as time would have moved it (the 1000 that
        /// pages earlier tests left open put in meanwhile is taken back to the seconds it had reached);
        /// the app's own last seconds bring the fetch.
        /// </summary>
        [Fact]
        public void ОтветыПриходятВОткрытоеПриложениеИПослеВыходаИзСервиса()
        {
            var клиент = new Models.ConstantSQLite().Получить("ИДКлиента", "");
            string Ответ() => f.Сервер.Записать("Сообщения", new Dictionary<string, string> { ["ИДБазы"] = База, ["Id"] = "", ["ИДКонтрагента"] = клиент, ["Содержание"] = "Ответ штаба", ["ТипСообщения"] = "Исходящие" });
            bool Пришел(string ид) => new Models.СообщенияWEB().GetItem(ид) != null;
            var вход = Вход();
            ВыбратьПользователя(вход);
            вход.Пароль = "1111";
            вход.OnМеню.Execute("Войти");
            Ждать(() => Верхняя is ShopPage);
            var страницаВхода = Навигация.NavigationStack[^2];
            Ждать(() => !((ShopViewModul)Верхняя.BindingContext).IsBusy);
            Отвечать(true);
            Стрелка(Верхняя);
            Ждать(() => Верхняя == страницаВхода);
            Thread.Sleep(1500); // the loops of the main menus opened so far see the stop and end

            var первый = Ответ();
            вход.OnМеню.Execute("Войти");
            Ждать(() => Пришел(первый));
            var второй = Ответ();
            KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений = 1000; // a screen asks for a fetch
            Ждать(() => Пришел(второй));
            var третий = Ответ();
            var было = 58;
            Ждать(() =>
            {
                var счетчик = KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений;
                if (счетчик is < 58 or > 70)
                    KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений = было;
                else
                    было = счетчик;
                return Пришел(третий);
            });
        }

        /// <summary>
        /// The main menu's «Обращения избирателей» counts the replies to this reader not yet read, each
        /// once (not his own question): of 3 replies, the one in the thread he opened is read, so 2, also
        /// after the next fetch of his messages' states.
        /// </summary>
        [Fact]
        public void СчетчикОбращенийСчитаетНепрочитанныеОтветыЧитателю() => НовымЧитателем((клиент, меню) =>
        {
            var чат = (MessageViewModel)new MessagePage().BindingContext;
            чат.OnМеню.Execute("Вопрос");
            чат.Содержание = "Когда уберут снег?";
            чат.OnОтправить.Execute(null);
            ЖдатьВыборки(() => !string.IsNullOrEmpty(чат.ИДОбъекта));
            var вопрос = чат.ИДОбъекта;
            string Ответ(string ветка) => f.Сервер.Записать("Сообщения", new Dictionary<string, string> { ["ИДБазы"] = База, ["Id"] = "", ["ИДКонтрагента"] = клиент, ["ИДОбъекта"] = ветка, ["Содержание"] = "Ответ штаба", ["ТипСообщения"] = "Исходящие", ["Новый"] = "1" });
            var ответы = new[] { Ответ(вопрос), Ответ(""), Ответ("") };
            ЖдатьВыборки(() => ответы.All(о => new Models.СообщенияWEB().GetItem(о) != null));

            ОткрытьСообщение(вопрос);
            ЖдатьВыборки(() => new Models.СообщенияWEB().GetItem(ответы[0]).Прочитан);
            // The office moderates the question: its new state on the phone shows the states were fetched again.
            f.Сервер.Записать("Сообщения", new Dictionary<string, string> { ["ИДБазы"] = База, ["Id"] = вопрос, ["СтатусМодерацииЧисло"] = "4" });
            ЖдатьВыборки(() => new Models.СообщенияWEB().GetItem(вопрос).СтатусМодерацииЧисло == 4);
            меню.ОбновитьКоличествоСообщений();
            Assert.Equal("2", меню.КоличествоСообщений);
        });

        /// <summary>
        /// A message the office starts (no thread) counts in the main menu until the reader opens it;
        /// changed by the office and fetched again, it stays read.
        /// </summary>
        [Fact]
        public void ОткрытоеСообщениеШтабаБольшеНеСчитается() => НовымЧитателем((клиент, меню) =>
        {
            var сообщение = f.Сервер.Записать("Сообщения", new Dictionary<string, string> { ["ИДБазы"] = База, ["Id"] = "", ["ИДКонтрагента"] = клиент, ["ИДОбъекта"] = "", ["Содержание"] = "Приглашаем на встречу", ["ТипСообщения"] = "Исходящие", ["Новый"] = "1" });
            ЖдатьВыборки(() => new Models.СообщенияWEB().GetItem(сообщение) != null);
            ОткрытьСообщение(сообщение);
            f.Сервер.Записать("Сообщения", new Dictionary<string, string> { ["ИДБазы"] = База, ["Id"] = сообщение, ["Содержание"] = "Приглашаем на встречу в субботу" });
            ЖдатьВыборки(() => new Models.СообщенияWEB().GetItem(сообщение).Содержание == "Приглашаем на встречу в субботу");
            ЖдатьВыборки(() => { меню.ОбновитьКоличествоСообщений(); return меню.КоличествоСообщений == ""; }); // none: the menu shows no count
        });

        /// <summary>
        /// The steps as a new reader (no messages yet) logged in to the main menu; the reader before is put back.
        /// </summary>
        void НовымЧитателем(Action<string, ShopViewModul> шаги)
        {
            var к = new Models.ConstantSQLite();
            var был = к.Получить("ИДКлиента", "");
            var клиент = Guid.NewGuid().ToString();
            к.SaveItem("ИДКлиента", клиент);
            try { шаги(клиент, Войти()); }
            finally { к.SaveItem("ИДКлиента", был); }
        }

        /// <summary>
        /// A new messages page opens the message's row once its list's first pass is over (its counter starts again).
        /// </summary>
        static void ОткрытьСообщение(string сообщение)
        {
            var чтение = (MessageViewModel)new MessagePage().BindingContext;
            ЖдатьВыборки(() => чтение.СписокСообщений.Any(с => с.Id == сообщение) && чтение.СчетчикОбновления < 200);
            чтение.SelectedMessage = чтение.СписокСообщений.Single(с => с.Id == сообщение);
        }

        /// <summary>
        /// Cards close their open panel first: the poll card's answer and question, then it warns of
        /// unsaved changes; the licence request; the theme editor, from a section, asks about unsaved
        /// changes and leaves one page.
        /// </summary>
        [Fact]
        public void СтрелкаИКлавишаНазадЗакрываютОткрытуюПанель()
        {
            Models.Стиль.СтильСервиса ??= new Models.Стиль();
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

            f.Сервер.Записать("ЗапросыЛицензий", new Dictionary<string, string> { ["ИДБазы"] = База, ["Id"] = "q-back", ["Наименование"] = "Ноутбук штаба" });
            var страница = new ЗвпросыЛицензийPage();
            var запросы = (ЗапросыЛицензийViewModul)страница.BindingContext;
            Навигация.PushAsync(страница);
            Ждать(() => !запросы.IsBusy && запросы.Список.Any(з => з.Id == "q-back"));
            запросы.SelectedMessage = запросы.Список.Single(з => з.Id == "q-back");
            Assert.True(запросы.ПоказыватьЛицензию);
            страница.SendBackButtonPressed();
            Assert.False(запросы.ПоказыватьЛицензию);
            Assert.Same(страница, Верхняя);

            var тема = new НастройкиВнешнегоВидаPage();
            var редактор = (НастройкиВнешнегоВидаViewModel)тема.BindingContext;
            редактор.СтильНастройки = new Models.Стиль();
            Навигация.PushAsync(тема);
            редактор.OnРедактироватьТему.Execute(null);
            редактор.OnСтраницаРедактирования.Execute("Главная");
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

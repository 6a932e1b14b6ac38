using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using evdetro.ViewModels;
using evdetro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static evdetro.Tests.Диалоги;
using static evdetro.Tests.Общее;
using static evdetro.Tests.ОжиданиеАсинхронное;
using static evdetro.Tests.Члены;

namespace evdetro.Tests
{
    /// <summary>
    /// Voters and discussions through their pages' view models, on the base of the office's server
    /// stand-in (its data file holds the voters Смирнов and Кузнецова with their appeals, an article
    /// with a discussion).
    /// </summary>
    [Collection("Приложение")]
    public class VotersTests : IClassFixture<СерверыFixture>
    {
        /// <summary>
        /// Voter id used in two roles: it is written as the phone's client id, and it is the
        /// expected ИДКонтрагента or Автор on server records. Tests find this voter's row in the
        /// voters list by this Id.
        /// </summary>
        const string Смирнов = "8e1f0a2b-3c4d-4e5f-9a0b-1c2d3e4f5a61";
        const string ОбращениеСмирнова = "3c9d2f10-5b7a-4e8c-9d21-7a6b5c4d3e01";
        /// <summary>
        /// Id of the article whose thread lists the appeal above among its messages. The statistics
        /// tests also pick it as a row of СписокОбсуждения.
        /// </summary>
        const string Статья = "6a7b8c9d-0e1f-4a2b-8c3d-4e5f6a7b8c90";
        readonly СерверыFixture f;

        /// <summary>
        /// xUnit runs this constructor before every test, so the settings below are written again
        /// each time, even if a previous test changed them.
        /// </summary>
        public VotersTests(ПриложениеFixture приложение, СерверыFixture f)
        {
            this.f = f;
            // The base as a connection by code leaves it, and the office's administrator remembered
            // at the login page ("СохранитьПараметрыВхода").
            var к = f.ПодключитьБазу();
            к.SaveItemBool("СохранитьПараметрыВхода", true);
            к.SaveItem("ПользовательИД", "2b3c4d5e-6f70-4182-93a4-b5c6d7e8f901");
            к.SaveItem("ПользовательНаименование", "Администратор штаба");
            // The reader's pages on this phone write as Смирнов, already a voter of the base: a
            // question from any other client id would make that client a voter too.
            к.SaveItem("ИДКлиента", Смирнов);
            // Checks that a fresh ПодтверждениеViewModel reads the saved flag back as true, so the
            // login page is known to see the remembered administrator before any test starts.
            Assert.True(new ПодтверждениеViewModel().СохранитьПараметрыВхода);
        }

        /// <summary>
        /// View model of the page last pushed on NavigationStack. Modal pages are not looked at
        /// here, so read it only right after a command that pushes a normal page. Last() throws if
        /// the stack is empty.
        /// </summary>
        static object Верхняя => Навигация.NavigationStack.Last().BindingContext;

        /// <summary>The office's designer opens the voters as the main menu does.</summary>
        static async Task<СписокОбратившихсяИзбирателейViewModul> Избиратели()
        {
            // Building the page starts its load. Waiting for РежимОжидания to clear means the rows
            // from the server are in Список before a caller looks at them.
            var список = (СписокОбратившихсяИзбирателейViewModul)new СписокОбратившихсяИзибирателейPage().BindingContext;
            await Ждать(() => !список.РежимОжидания);
            return список;
        }

        /// <summary>The voter's conversations, as a tap on his row in the voters list opens them.</summary>
        static async Task<СписокОбращенийИзбирателяViewModel> Обсуждения(string избиратель)
        {
            var список = await Избиратели();
            // The row is waited for separately because it can arrive after the waiting flag
            // clears. Setting SelectedMessage, as a tap does, pushes the conversations page, which
            // Верхняя then reads.
            await Ждать(() => список.Список.Any(л => л.Id == избиратель));
            список.SelectedMessage = список.Список.Single(л => л.Id == избиратель);
            var обсуждения = (СписокОбращенийИзбирателяViewModel)Верхняя;
            // The conversations page loads its messages asynchronously; IsBusy false marks the end
            // of that load.
            await Ждать(() => !обсуждения.IsBusy);
            return обсуждения;
        }

        /// <summary>Смирнов's appeal, as a tap in his conversations opens it.</summary>
        static async Task<ОбращениеИзбирателяViewModel> Обращение()
        {
            var обсуждения = await Обсуждения(Смирнов);
            // Single throws unless the appeal appears exactly once in the loaded conversation
            // list.
            обсуждения.SelectedMessage = обсуждения.СписокСообщений.Single(с => с.Id == ОбращениеСмирнова);
            var обращение = (ОбращениеИзбирателяViewModel)Верхняя;
            await Ждать(() => !обращение.IsBusy);
            return обращение;
        }

        /// <summary>
        /// Fails unless exactly one server message of the base has this Id; returns its fields as a
        /// string dictionary, so numbers and flags are compared as text.
        /// </summary>
        Dictionary<string, string> НаСервере(string сообщение) =>
            Assert.Single(f.Сервер.Найти("Сообщения", База, з => з["Id"] == сообщение));

        /// <summary>The designer opens the political discussions as the main menu does, and the article's thread from it.</summary>
        static async Task<object> ОбсуждениеПолитик()
        {
            var список = new СписокОбсужденийПолитикPage().BindingContext;
            // The discussion page's view model type is not named in this file, so its list and
            // selection are reached by property name through the Свойство and Установить helpers.
            // Selecting the article pushes its thread page.
            await Ждать(() => Свойство<IList<Data.Статьи>>(список, "СписокСообщений").Any(с => с.Id == Статья));
            Установить(список, "SelectedMessage", Свойство<IList<Data.Статьи>>(список, "СписокСообщений").Single(с => с.Id == Статья));
            var обсуждение = Верхняя;
            // The thread page is cast to BaseViewModel only to read IsBusy; callers keep working
            // with it through reflection.
            await Ждать(() => !((BaseViewModel)обсуждение).IsBusy);
            return обсуждение;
        }

        [Fact]
        public async Task ИзбирательЗадаетВопросИОнСтановитсяПерепиской()
        {
            // The reader's chat page. The "Вопрос" menu item switches it into entering a new
            // question, which РежимНовогоВопроса reports as "Ввод".
            var чат = (MessageViewModel)new MessagePage().BindingContext;
            чат.OnМеню.Execute("Вопрос");
            Assert.Equal("Ввод", чат.РежимНовогоВопроса);
            чат.Содержание = "Когда починят фонари во дворе?";
            чат.OnОтправить.Execute(null);
            // ИДОбъекта stays empty until the send completes, so a non-empty value is the signal
            // that the question was sent.
            await Ждать(() => !string.IsNullOrEmpty(чат.ИДОбъекта));

            var наСервере = Assert.Single(f.Сервер.Найти("Сообщения", База, з => з["Id"] == чат.ИДОбъекта));
            Assert.Equal("Когда починят фонари во дворе?", наСервере["Содержание"]);
            // Besides the server copy, the local СообщенияWEB record of the question is flagged
            // Отправлен, and the question is shown in the chat's own list.
            Assert.True(new Models.СообщенияWEB().GetItem(чат.ИДОбъекта).Отправлен);
            Assert.Contains(чат.СписокСообщений, с => с.Id == чат.ИДОбъекта);
        }

        /// <summary>«Отправить» on a page while the office's server can't be reached; done when the page has the refusal.</summary>
        async Task ОтправитьБезСервера(BaseViewModelОбъект страница)
        {
            var к = new Models.ConstantSQLite();
            к.SaveItem("IPServer", "127.0.0.1:1");
            try
            {
                страница.OnОтправить.Execute(null);
                // IsBusy going false marks that the refusal has come back to the page.
                await Ждать(() => !страница.IsBusy);
            }
            finally
            {
                к.SaveItem("IPServer", f.Адрес);
            }
        }

        /// <summary>
        /// A question with a pasted photo, viewed from the form's strip and sent while the server can't be
        /// reached, is sent again later (as the main menu's loop does) with its photo; the reader's next
        /// message, text only, goes out with none.
        /// </summary>
        [Fact]
        public async Task ВопросСФотоОтправленныйПозжеНесетФото()
        {
            var чат = (MessageViewModel)new MessagePage().BindingContext;
            чат.OnМеню.Execute("Вопрос");
            чат.Содержание = "Яма у подъезда, фото приложено";
            // Attaches one picture through the paste path and keeps its ID, which is checked on
            // the server at the end of the test.
            var фото = await Вставить(чат);
            чат.SelectedКартинка = чат.СписокКартинок[0];
            // "Просмотр" opens the selected picture in a modal КартинкаПросмотрPage. The back key
            // closes it, and the wait for an empty modal stack makes sure the next steps act on
            // the chat page again.
            чат.OnМеню.Execute("Просмотр");
            await Ждать(() => Навигация.ModalStack.LastOrDefault() is КартинкаПросмотрPage);
            Навигация.ModalStack.Last().SendBackButtonPressed();
            await Ждать(() => !Навигация.ModalStack.Any());
            await ОтправитьБезСервера(чат);
            // After the refused send, no message with this text exists on the server.
            Assert.Empty(f.Сервер.Найти("Сообщения", База, з => з.GetValueOrDefault("Содержание") == "Яма у подъезда, фото приложено"));
            чат.Содержание = "И ещё: во дворе нет урн";
            чат.OnОтправить.Execute(null);
            await Ждать(() => !string.IsNullOrEmpty(чат.ИДОбъекта));
            // The second, text-only message is stored with an empty Картинки field, so the unsent
            // question's photo was not attached to it.
            Assert.Equal("", НаСервере(чат.ИДОбъекта)["Картинки"]);
            // Called directly to do what the main menu's loop does. After it, the photo ID from
            // Вставить is on the server's Картинки table exactly once.
            new Models.СообщенияWEB().ОтправитьОтложенныеСообщения();
            Assert.Single(f.Сервер.Найти("Картинки", База, з => з.GetValueOrDefault("Id") == фото));
        }

        [Fact]
        public async Task СписокИзбирателейОтбираетсяПоНовымИЗакрытым()
        {
            var список = await Избиратели();
            try
            {
                // Both voters of the data file are listed, sorted by name so the check does not
                // depend on row order; one is counted as new and one as closed.
                Assert.Equal(new[] { "Кузнецова Анна", "Смирнов Олег" }, список.Список.Select(л => л.Наименование).OrderBy(н => н));
                Assert.Equal((1, 1), (список.КоличествоНовые, список.КоличествоЗакрытых));

                // Each filter is a menu item. The new-appeals item is executed a second time to
                // undo the first before the closed filter is tried. "ФильтрВРаботе" then leaves no
                // row.
                список.OnМеню.Execute("ФильтрНовыеОбращения");
                Assert.Equal("Смирнов Олег", Assert.Single(список.Список).Наименование);
                список.OnМеню.Execute("ФильтрНовыеОбращения");
                список.OnМеню.Execute("ФильтрЗакрытые");
                Assert.Equal("Кузнецова Анна", Assert.Single(список.Список).Наименование);
                список.OnМеню.Execute("ФильтрВРаботе");
                Assert.Empty(список.Список);
            }
            finally
            {
                // The filters are static flags on Data.Лицензии and outlive this view model, so
                // they are cleared for the tests that run after this one.
                Data.Лицензии.ФильтрНовые = Data.Лицензии.ФильтрВРаботе = Data.Лицензии.ФильтрАрхив = false;
            }
        }

        [Fact]
        public async Task ОтветНаОбращениеУходитИзбирателю()
        {
            var обращение = await Обращение();
            // The opened appeal's thread holds the appeal itself before any reply is sent.
            Assert.Contains(обращение.СписокСообщенийПереписка, с => с.Id == ОбращениеСмирнова);
            обращение.Содержание = "Ремонт начнётся весной";
            обращение.OnОтправить.Execute(null);
            await Ждать(() => !обращение.IsBusy);

            var ответ = Assert.Single(f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "Ремонт начнётся весной"));
            // The reply is stored as an outgoing message that points at the appeal (ИДОбъекта) and
            // at the voter (ИДКонтрагента).
            Assert.Equal((ОбращениеСмирнова, Смирнов, "Исходящие"), (ответ["ИДОбъекта"], ответ["ИДКонтрагента"], ответ["ТипСообщения"]));
            // The sent reply's server Id is element 0 of the thread, and the form's text is
            // cleared after sending.
            Assert.Equal(ответ["Id"], обращение.СписокСообщенийПереписка[0].Id);
            Assert.Equal("", обращение.Содержание);
        }

        /// <summary>
        /// The office's reply form, opened on an appeal whose photo is in the phone's base, holds none of
        /// its photos; a reply carries only what was attached to it, and the appeal keeps its own.
        /// </summary>
        [Fact]
        public async Task ФормаОтветаНеБеретФотоОбращения()
        {
            var чат = (MessageViewModel)new MessagePage().BindingContext;
            чат.OnМеню.Execute("Вопрос");
            чат.Содержание = "Сломана скамейка, фото приложено";
            // The question is sent with a pasted photo so that the appeal has a picture before the
            // office opens it.
            var фото = await Вставить(чат);
            чат.OnОтправить.Execute(null);
            await Ждать(() => !string.IsNullOrEmpty(чат.ИДОбъекта));

            var обсуждения = await Обсуждения(Смирнов);
            обсуждения.SelectedMessage = обсуждения.СписокСообщений.Single(с => с.Id == чат.ИДОбъекта);
            var обращение = (ОбращениеИзбирателяViewModel)Верхняя;
            await Ждать(() => !обращение.IsBusy);
            // Although the appeal carries a photo, the reply form opens with an empty picture
            // list.
            Assert.Empty(обращение.СписокКартинок);
            обращение.Содержание = "Скамейку заменят";
            var фотоОтвета = await Вставить(обращение);
            обращение.OnОтправить.Execute(null);
            await Ждать(() => !обращение.IsBusy);

            var ответ = Assert.Single(f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "Скамейку заменят"));
            // The reply's Картинки field holds exactly the ID of the photo pasted into the reply.
            Assert.Equal(фотоОтвета, ответ["Картинки"]);
            // The appeal's own photo is still stored once on the server, owned by the question's
            // id.
            Assert.Equal(чат.ИДОбъекта, Assert.Single(f.Сервер.Найти("Картинки", База, з => з["Id"] == фото))["Владелец"]);
        }

        /// <summary>A photo pasted into a page's form, as «Вставить» adds it; its ID.</summary>
        static async Task<string> Вставить(BaseViewModelОбъект страница)
        {
            // Puts a picture with fixed text into the static Буфер, which the paste action reads
            // from.
            Data.Картинка.Буфер = new Data.Картинка { КартинкаТХТ = "ZmFrZQ==" };
            // Выбрать queues the answer that the action sheet opened by OnНажатиеВыборКартинки
            // will get, so it has to be called before the command runs.
            Выбрать("Вставить");
            страница.OnНажатиеВыборКартинки.Execute(null);
            // The paste finishes asynchronously; the helper returns once exactly one picture is on
            // the form.
            await Ждать(() => страница.СписокКартинок.Count == 1);
            return страница.СписокКартинок[0].ID;
        }

        /// <summary>The adequacy and reason picked on «Архив», as its two menus set them on the carrier.</summary>
        static async Task ВыбратьАдекватностьИПричину(ОбращениеИзбирателяViewModel обращение, string адекватность, int число, string причина)
        {
            // Each answer is queued before its menu opens. The waits check the values set on
            // СообщениеПоручение: the number passed by the caller (1 for "Адекватно", -1 for
            // "Неадекватно") and the reason text.
            Выбрать(адекватность);
            обращение.OnМеню.Execute("ВыборАдекватности");
            await Ждать(() => обращение.СообщениеПоручение.Адекватность == число);
            Выбрать(причина);
            обращение.OnМеню.Execute("ВыборПричину");
            await Ждать(() => обращение.СообщениеПоручение.Действие == причина);
        }

        [Fact]
        public async Task ОбращениеСАдекватностьюИПричинойУходитВАрхив()
        {
            var обращение = await Обращение();
            await ВыбратьАдекватностьИПричину(обращение, "Адекватно", 1, "Ответ не требуется");

            try
            {
                // "ОтправитАрхив" works as a toggle: on an appeal in work it archives the appeal,
                // and the same item on an archived appeal returns it to work.
                обращение.OnМеню.Execute("ОтправитАрхив");
                await Ждать(() => обращение.ОснованиеСообщения.Архив);
                Assert.False(обращение.ОснованиеСообщения.ВРаботе);
                var архив = НаСервере(ОбращениеСмирнова);
                // The server stores the three values as text: Архив "1", Адекватность "1", and the
                // picked reason.
                Assert.Equal(("1", "1", "Ответ не требуется"), (архив["Архив"], архив["Адекватность"], архив["Действие"]));
                // A freshly loaded voters list counts this voter's adequate appeal in
                // АдекватностьДа.
                Assert.Equal(1, (await Избиратели()).Список.Single(л => л.Id == Смирнов).АдекватностьДа);

                // The same tap on an archived appeal returns it to work.
                обращение.OnМеню.Execute("ОтправитАрхив");
                await Ждать(() => обращение.ОснованиеСообщения.ВРаботе);
                // After the second tap the server has Архив "0" and ВРаботе "1".
                Assert.Equal(("0", "1"), (НаСервере(ОбращениеСмирнова)["Архив"], НаСервере(ОбращениеСмирнова)["ВРаботе"]));
            }
            finally
            {
                // Resets the appeal to its starting state on the server whether or not the asserts
                // passed.
                f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = ОбращениеСмирнова, ["Архив"] = "0", ["ВРаботе"] = "0", ["Адекватность"] = "0", ["Действие"] = "" });
            }
        }

        /// <summary>
        /// An archived appeal reopened and returned to work keeps the adequacy and reason the server holds.
        /// </summary>
        [Fact]
        public async Task ВозвращенноеВРаботуОбращениеСохраняетАдекватностьИПричину()
        {
            // Preloads the appeal as archived, with an adequacy and a reason, before the page
            // opens, so the view model gets them from the server and not from a pick.
            f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = ОбращениеСмирнова, ["Архив"] = "1", ["Адекватность"] = "1", ["Действие"] = "Дан исчерпывающий ответ" });
            try
            {
                var обращение = await Обращение();
                обращение.OnМеню.Execute("ОтправитАрхив");
                // No page flag is waited on; the server row is polled until ВРаботе becomes "1",
                // and then its adequacy and reason are compared with the preloaded ones.
                await Ждать(() => НаСервере(ОбращениеСмирнова).GetValueOrDefault("ВРаботе") == "1");
                Assert.Equal(("1", "Дан исчерпывающий ответ"), (НаСервере(ОбращениеСмирнова)["Адекватность"], НаСервере(ОбращениеСмирнова)["Действие"]));
            }
            finally
            {
                f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = ОбращениеСмирнова, ["Архив"] = "0", ["ВРаботе"] = "0", ["Адекватность"] = "0", ["Действие"] = "" });
            }
        }

        /// <summary>
        /// The adequacy and reason picked on «Архив» go with the appeal: reopened from the voter's
        /// discussions and returned to work with no pick, it keeps them on the server.
        /// </summary>
        [Fact]
        public async Task ВыбранныеНаАрхивеАдекватностьИПричинаОстаютсяПослеПовторногоОткрытия()
        {
            var обсуждения = await Обсуждения(Смирнов);
            // Selects the appeal again in the same conversations list. Each call pushes a new
            // appeal page and returns that page's view model.
            ОбращениеИзбирателяViewModel Открыть()
            {
                обсуждения.SelectedMessage = обсуждения.СписокСообщений.Single(с => с.Id == ОбращениеСмирнова);
                return (ОбращениеИзбирателяViewModel)Верхняя;
            }
            var обращение = Открыть();
            await Ждать(() => !обращение.IsBusy);
            // Picks "Неадекватно", stored as -1, so the later check can tell this pick from the
            // zero the data file starts with.
            await ВыбратьАдекватностьИПричину(обращение, "Неадекватно", -1, "Ответ не требуется");
            try
            {
                обращение.OnМеню.Execute("ОтправитАрхив");
                await Ждать(() => обращение.ОснованиеСообщения.Архив);
                // Leaves the appeal page; the wait for the conversations list to finish loading
                // comes before the appeal is reopened from it.
                обращение.OnВыход.Execute(null);
                await Ждать(() => !обсуждения.IsBusy);
                // The reopened page is a new view model with nothing picked. Returning it to work
                // must still leave -1 and the reason on the server.
                Открыть().OnМеню.Execute("ОтправитАрхив");
                await Ждать(() => НаСервере(ОбращениеСмирнова).GetValueOrDefault("ВРаботе") == "1");
                Assert.Equal(("-1", "Ответ не требуется"), (НаСервере(ОбращениеСмирнова)["Адекватность"], НаСервере(ОбращениеСмирнова)["Действие"]));
            }
            finally
            {
                f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = ОбращениеСмирнова, ["Архив"] = "0", ["ВРаботе"] = "0", ["Адекватность"] = "0", ["Действие"] = "" });
            }
        }

        [Fact]
        public async Task КарточкаИзбирателяБлокируетсяИСохраняется()
        {
            var обсуждения = await Обсуждения(Смирнов);
            // Opens the voter's card from the conversations menu; the card loads asynchronously,
            // hence the IsBusy wait.
            обсуждения.OnМеню.Execute("ОткрытьИзибирателя");
            var карточка = (КарточкаИзбирателяViewModel)Верхняя;
            await Ждать(() => !карточка.IsBusy);
            Assert.Equal("Смирнов Олег", карточка.Item.Наименование);

            // Makes the dialog helper answer yes to the card's confirmations. Перестать in finally
            // stops that, so later tests get no automatic answers. Сообщения collects the alerts
            // the card shows.
            Отвечать(true);
            try
            {
                карточка.OnМеню.Execute("Блокировать");
                карточка.OnМеню.Execute("Сохранить");
                // Saving reports its result in an alert; the first alert text is the success
                // message.
                await Ждать(() => Сообщения.Count > 0);
                Assert.Equal("Карточка избирателя успешно сохранена!!!", Сообщения[0]);
            }
            finally
            {
                Перестать();
            }
            var наСервере = Assert.Single(f.Сервер.Найти("Лицензии", База, з => з["Id"] == Смирнов));
            Assert.Equal("Смирнов Олег", наСервере["Наименование"]);
            // The server record of the voter is named as before and blocked; the check accepts any
            // of four spellings of a true flag.
            Assert.Contains(наСервере["Блокирован"], new[] { "1", "Да", "True", "true" });
        }

        /// <summary>
        /// The voter's card opened by her id alone, as «Автор» in a discussion opens it, shows the counts of her
        /// messages that her row in the voters' list shows.
        /// </summary>
        [Fact]
        public async Task КарточкаИзбирателяПоИдПоказываетСчетчики()
        {
            var список = await Избиратели();
            await Ждать(() => список.Список.Any(л => л.Id == Смирнов));
            var вСписке = список.Список.Single(л => л.Id == Смирнов);
            // The card is built on its own and given only the id, as «Автор» does. Setting ИДItem
            // starts its load.
            var карточка = (КарточкаИзбирателяViewModel)new КарточкаИзбирателяPage().BindingContext;
            карточка.ИДItem = Смирнов;
            await Ждать(() => !карточка.IsBusy);
            // Both counts are checked as non-zero first, so the equality below cannot pass just
            // because both sides are zero.
            Assert.True(вСписке.КоличествоОбращений > 0 && вСписке.КоличествоОбсуждений > 0);
            Assert.Equal((вСписке.КоличествоОбращений, вСписке.КоличествоОбсуждений, вСписке.Лояльность),
                (карточка.Item.КоличествоОбращений, карточка.Item.КоличествоОбсуждений, карточка.Item.Лояльность));
        }

        [Fact]
        public async Task ВОбсужденииСтатьиОтвечаютНаСообщение()
        {
            var список = (СписокОбсужденийViewModel)new СписокОбсужденийPage().BindingContext;
            await Ждать(() => список.СписокСообщений.Any(с => с.Id == Статья));
            список.SelectedMessage = список.СписокСообщений.Single(с => с.Id == Статья);
            var обсуждение = (ОбсужденияViewModel)Верхняя;
            await Ждать(() => !обсуждение.IsBusy);
            // The article's thread includes the voter's appeal, which is answered below.
            Assert.Contains(обсуждение.СписокСообщенийПереписка, с => с.Id == ОбращениеСмирнова);

            обсуждение.OnМеню.Execute("Вопрос");
            обсуждение.Содержание = "Черновик";
            // "ОчиститьСодержание" empties a draft typed after "Вопрос".
            обсуждение.OnМеню.Execute("ОчиститьСодержание");
            Assert.Equal("", обсуждение.Содержание);
            var вопрос = обсуждение.СписокСообщенийПереписка.Single(с => с.Id == ОбращениеСмирнова);
            // The message's own "Ответ" menu item makes that message the thread's
            // ОснованиеСообщения, which the reply then points at.
            вопрос.OnМеню.Execute("Ответ");
            Assert.Same(вопрос, обсуждение.ОснованиеСообщения);
            обсуждение.Содержание = "А что с парковкой?";
            обсуждение.OnОтправить.Execute(null);
            await Ждать(() => !обсуждение.IsBusy);

            var наСервере = Assert.Single(f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "А что с парковкой?"));
            // The reply is stored against both the article (ИДСтатья) and the answered message
            // (ИДОбъекта).
            Assert.Equal((Статья, ОбращениеСмирнова), (наСервере["ИДСтатья"], наСервере["ИДОбъекта"]));
            // The reply target is cleared after the send, so the next message does not point at
            // the same message again.
            Assert.Null(обсуждение.ОснованиеСообщения);
            // The sent message shows in the thread later than the send finishes, so its server Id
            // is waited for.
            await Ждать(() => обсуждение.СписокСообщенийПереписка.Any(с => с.Id == наСервере["Id"]));
        }

        [Fact]
        public async Task СписокОбсужденийПолитикОтбираетсяПоОткрытымИЗакрытым()
        {
            var список = new СписокОбсужденийПолитикPage().BindingContext;
            // Reads the page's visible thread list by name on each call, so every wait sees the
            // current list.
            IList<Data.Статьи> Видно() => Свойство<IList<Data.Статьи>>(список, "СписокСообщений");
            await Ждать(() => Видно().Any(с => с.Id == Статья));
            try
            {
                // Нажать runs the named command; "ФильтрЗапрещено" hides the article's thread.
                Нажать(список, "ФильтрЗапрещено");
                await Ждать(() => Видно().Count == 0);
                // The next refresh, with nothing changed, keeps the threads that the filter hides.
                Установить(список, "IsBusy", true);
                список.GetType().GetMethod("Обновить").Invoke(список, null);
                await Ждать(() => !Свойство<bool>(список, "IsBusy"));
                // Switching to "ФильтрОткрыто" brings the article back, which shows the refresh
                // kept the hidden threads.
                Нажать(список, "ФильтрОткрыто");
                await Ждать(() => Видно().Any(с => с.Id == Статья));
            }
            finally
            {
                // The filters are static flags on Data.Статьи, so they are cleared for the tests
                // that follow.
                Data.Статьи.ФлагФильтрЗапрещено = Data.Статьи.ФлагФильтрОткрыто = false;
            }
        }

        [Fact]
        public async Task ВОбсужденииПолитикОтвечаютИОтказываютВПубликацииСПричиной()
        {
            var обсуждение = await ОбсуждениеПолитик();
            // Finds the voter's appeal in the thread by reflection; its ObservableCollection type
            // is the one the page exposes.
            var вопрос = Свойство<ObservableCollection<Data.Сообщение>>(обсуждение, "СписокСообщенийПереписка").Single(с => с.Id == ОбращениеСмирнова);
            try
            {
                // SelectedMessage0 marks the message that the next command acts on, so it is set
                // again before each Нажать.
                Установить(обсуждение, "SelectedMessage0", вопрос);
                Нажать(обсуждение, "Ответить");
                var vm = (BaseViewModelОбъект)обсуждение;
                Assert.Same(вопрос, vm.ОснованиеСообщения);
                vm.Содержание = "Дорогу отремонтируют в мае";
                vm.OnОтправить.Execute(null);
                // The page exposes no flag to wait on here, so the server is polled until exactly
                // one reply with this text exists.
                await Ждать(() => f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "Дорогу отремонтируют в мае").Count == 1);
                var ответ = f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "Дорогу отремонтируют в мае")[0];
                Assert.Equal((ОбращениеСмирнова, Статья), (ответ["ИДОбъекта"], ответ["ИДСтатья"]));

                Установить(обсуждение, "SelectedMessage0", вопрос);
                // The refusal reason is queued before "МодерацияОтказ" asks for it.
                Выбрать("Оскорбления");
                Нажать(обсуждение, "МодерацияОтказ");
                await Ждать(() => f.Сервер.Найти("ИсторияМодерации", База, з => з["ИДОбъекта"] == ОбращениеСмирнова).Count == 1);
                // A refusal sets the appeal's СтатусМодерацииЧисло to "1" and adds one
                // ИсторияМодерации record whose Содержание is the reason.
                Assert.Equal("1", НаСервере(ОбращениеСмирнова)["СтатусМодерацииЧисло"]);
                Assert.Equal("Оскорбления", f.Сервер.Найти("ИсторияМодерации", База, з => з["ИДОбъекта"] == ОбращениеСмирнова)[0]["Содержание"]);
            }
            finally
            {
                // Puts the moderation status back to "0"; the history record is left as it is.
                f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = ОбращениеСмирнова, ["СтатусМодерацииЧисло"] = "0" });
            }
        }

        /// <summary>
        /// A private message from the moderated discussion goes to the author of the chosen message, and
        /// «ПросмотретьАвтора» opens his card; a reader's message written from the app names him only as its Автор.
        /// </summary>
        [Fact]
        public async Task ЛичноеСообщениеАвторуИзОбсужденияПолитик()
        {
            // Adds a reader's message written from the app: its Автор is the voter, ИДОбъекта is
            // empty, and Дата is now in sortable "s" format, so it lists among the article's
            // messages.
            f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = "m-app", ["Автор"] = Смирнов, ["ИДСтатья"] = Статья, ["ИДОбъекта"] = "", ["Содержание"] = "А где будет встреча?", ["ТипСообщения"] = "Входящий", ["Дата"] = DateTime.Now.ToString("s") });
            var обсуждение = await ОбсуждениеПолитик();
            var вопрос = Свойство<ObservableCollection<Data.Сообщение>>(обсуждение, "СписокСообщенийПереписка").Single(с => с.Id == "m-app");
            Установить(обсуждение, "SelectedMessage0", вопрос);
            // "ПросмотретьАвтора" pushes the voter card of the selected message's Автор; its
            // Item.Id is compared with the constant Смирнов.
            Нажать(обсуждение, "ПросмотретьАвтора");
            var автор = Верхняя;
            Assert.Equal(Смирнов, ((КарточкаИзбирателяViewModel)автор).Item.Id);
            // The card is popped before the next command, so Верхняя then reads the
            // private-message page that command pushes.
            await Навигация.PopAsync(false);
            Установить(обсуждение, "SelectedMessage0", вопрос);
            Нажать(обсуждение, "ЛичноеСообщение");
            var обращение = (ОбращениеИзбирателяViewModel)Верхняя;
            // The private message page starts with the chosen message as its ОснованиеСообщения.
            Assert.Same(вопрос, обращение.ОснованиеСообщения);
            await Ждать(() => !обращение.IsBusy);
            обращение.Содержание = "Напишите нам адрес, уточним";
            обращение.OnОтправить.Execute(null);
            await Ждать(() => f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "Напишите нам адрес, уточним").Count == 1);

            var ответ = f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "Напишите нам адрес, уточним")[0];
            // The private reply points at the app message and is addressed to its author.
            Assert.Equal(("m-app", Смирнов), (ответ["ИДОбъекта"], ответ["ИДКонтрагента"]));
        }

        [Fact]
        public async Task СтатистикаОбсужденияПоДнямВоВсплывающемОкне()
        {
            var главная = (СтатистикаViewModel)new СтатистикаГлавнаяPage().BindingContext;
            // Обновить is called directly, and the wait on IsBusy marks when its load is done.
            главная.Обновить();
            await Ждать(() => !главная.IsBusy);
            // The "ВСЕГО" row counts every server message of the base, so it is compared with the
            // full Найти result without a filter.
            Assert.Equal(f.Сервер.Найти("Сообщения", База).Count, главная.СписокДанных.Single(с => с.Id == "ВСЕГО").КоличествоВсего);
            // Setting ВыборВсего opens a popup with its own СтатистикаViewModel, which
            // BasePopup.Current exposes.
            главная.ВыборВсего = главная.СписокОбсуждения.Single(с => с.Id == Статья);

            var окно = (СтатистикаViewModel)Xamarin.CommunityToolkit.UI.Views.BasePopup.Current.BindingContext;
            Assert.Equal("Выбор детализации", окно.СтраницаМеню);
            // "День" asks for detail by day; the rows arrive asynchronously, so a non-empty
            // СписокДанных is waited for.
            окно.OnМеню.Execute("День");
            await Ждать(() => окно.СписокДанных.Count > 0);
            var первый = окно.СписокДанных.First();
            Assert.Equal(("01.12.2026", 1), (первый.Наименование, первый.КоличествоВсего));
            Assert.Equal("По дням", окно.Период);
        }

        [Fact]
        public async Task ИзбирателюДобавляетсяНовоеСообщение()
        {
            var обсуждения = await Обсуждения(Смирнов);
            // "ДобавитьСообщение" pushes an empty appeal page for the voter, with no message to
            // answer.
            обсуждения.OnМеню.Execute("ДобавитьСообщение");
            var обращение = (ОбращениеИзбирателяViewModel)Верхняя;
            await Ждать(() => !обращение.IsBusy);
            обращение.Содержание = "Приглашаем вас на встречу в субботу";
            обращение.OnОтправить.Execute(null);
            await Ждать(() => !обращение.IsBusy);

            var наСервере = Assert.Single(f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "Приглашаем вас на встречу в субботу"));
            // The new message is addressed to the voter and has an empty ИДОбъекта, so it is a
            // message of its own and not a reply.
            Assert.Equal((Смирнов, ""), (наСервере["ИДКонтрагента"], наСервере["ИДОбъекта"]));
            // After the send, the page's ОснованиеСообщения is the message just stored, which is
            // what the archive step below acts on.
            Assert.Equal(наСервере["Id"], обращение.ОснованиеСообщения.Id);

            // Archived from its own card, it is the message that goes to the archive.
            try
            {
                обращение.OnМеню.Execute("ОтправитАрхив");
                await Ждать(() => НаСервере(наСервере["Id"]).GetValueOrDefault("Архив") == "1");
            }
            finally
            {
                // Takes the new message back out of the archive on the server; the message itself
                // is left.
                f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = наСервере["Id"], ["Архив"] = "0" });
            }
        }

        /// <summary>
        /// The designer's new message («+») refused while the server can't be reached, then sent again,
        /// starts its own thread.
        /// </summary>
        [Fact]
        public async Task ОтказанноеНовоеСообщениеОтправленноеСноваНачинаетСвоюВетку()
        {
            var обсуждения = await Обсуждения(Смирнов);
            обсуждения.OnМеню.Execute("ДобавитьСообщение");
            var обращение = (ОбращениеИзбирателяViewModel)Верхняя;
            await Ждать(() => !обращение.IsBusy);
            обращение.Содержание = "Ждём вас на встрече во вторник";
            // The first send is refused because the address is unreachable; the text stays in the
            // form for the second send.
            await ОтправитьБезСервера(обращение);
            обращение.OnОтправить.Execute(null);
            await Ждать(() => !обращение.IsBusy);

            var наСервере = Assert.Single(f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "Ждём вас на встрече во вторник"));
            // The retried message has an empty ИДОбъекта, so it is not made a reply to anything.
            Assert.Equal("", наСервере["ИДОбъекта"]);
        }

        /// <summary>
        /// A reader on another phone asks a question: the office's server makes him a voter of the
        /// base. The report's variants narrow the voters list: «АктивныхN» to those who wrote in the
        /// last N days, «Блок» and «Действующие» to blocked and not blocked voters.
        /// </summary>
        [Fact]
        public async Task ВопросЧитателяДелаетЕгоИзбирателемАВариантыОтбираютСписок()
        {
            const string Читатель = "0a1b2c3d-4e5f-4a6b-8c7d-9e0f1a2b3c4d";
            var к = new Models.ConstantSQLite();
            // The client id is switched to the reader before the chat page is built, and set back
            // to the constant Смирнов as soon as the question has its id.
            к.SaveItem("ИДКлиента", Читатель);
            var чат = (MessageViewModel)new MessagePage().BindingContext;
            чат.OnМеню.Execute("Вопрос");
            чат.Содержание = "Где ближайший агитпункт?";
            чат.OnОтправить.Execute(null);
            await Ждать(() => !string.IsNullOrEmpty(чат.ИДОбъекта));
            к.SaveItem("ИДКлиента", Смирнов);
            var вопрос = чат.ИДОбъекта;
            try
            {
                var список = await Избиратели();
                Assert.Contains(список.Список, л => л.Id == Читатель);
                // Runs one report variant, waits for the list to reload, and says whether the
                // reader's row is in it.
                async Task<bool> Виден(string вариант)
                {
                    список.OnМеню.Execute(вариант);
                    await Ждать(() => !список.РежимОжидания);
                    return список.Список.Any(л => л.Id == Читатель);
                }
                // With the question just sent, "Активных0" still shows the reader.
                Assert.True(await Виден("Активных0"));
                // Moves the question back ten days. Worked case: 10 days is more than 7, so
                // "Активных7" hides the reader; it is within 14, so "Активных14" shows him.
                f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = вопрос, ["Дата"] = DateTime.Now.AddDays(-10).ToString("o") });
                Assert.Equal((false, true), (await Виден("Активных7"), await Виден("Активных14")));
                Assert.Equal((true, false), (await Виден("Действующие"), await Виден("Блок")));
                // Blocking the reader on the server moves him from "Действующие" to "Блок".
                f.Сервер.Записать("Лицензии", new() { ["ИДБазы"] = База, ["Id"] = Читатель, ["Блокирован"] = "1" });
                Assert.Equal((false, true), (await Виден("Действующие"), await Виден("Блок")));
            }
            finally
            {
                // Blanks Автор and sets Новый to "0" on the reader's question; the reader's voter
                // record stays on the server.
                f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = вопрос, ["Автор"] = "", ["Новый"] = "0" });
            }
        }

        /// <summary>
        /// A refresh of the voters list merges what the server returns into the rows shown: a voter's
        /// first new appeal counts him among the voters with new appeals, and so does a voter new to the
        /// list.
        /// </summary>
        [Fact]
        public async Task ОбновлениеСпискаИзбирателейСчитаетПервоеНовоеОбращение()
        {
            const string Кузнецова = "4d5e6f70-8192-4a3b-9c4d-5e6f708192a3";
            var список = await Избиратели();
            // Count of voters with new appeals before the server changes, the base for the "+ 2"
            // below.
            var новые = список.КоличествоНовые;
            // Записать with an empty Id stores a new record and returns its id, which finally uses
            // to clean up.
            var id = f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = "", ["Автор"] = Кузнецова, ["Содержание"] = "Когда будет встреча?", ["Новый"] = "Да" });
            // A voter the list has not shown yet; the message below gives him a new appeal.
            var новичок = f.Сервер.Записать("Лицензии", new() { ["ИДБазы"] = База, ["Id"] = "", ["Наименование"] = "Орлова Вера" });
            // Expected after refresh: this voter's Новые is 1, the newcomer is in the list, and
            // КоличествоНовые is 2 more than before, one for each of the two voters.
            var id2 = f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = "", ["Автор"] = новичок, ["Содержание"] = "Где участок?", ["Новый"] = "Да" });
            try
            {
                список.OnМеню.Execute("Обновить");
                // The list's own refresh can bring an older answer in last; the next one mends it.
                await Ждать(() => список.Список.Single(л => л.Id == Кузнецова).Новые == 1 && список.Список.Any(л => л.Id == новичок) && список.КоличествоНовые == новые + 2);
            }
            finally
            {
                // Detaches both added messages from their authors and marks them not new; the
                // newcomer's voter record is left.
                f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = id, ["Автор"] = "", ["Новый"] = "0" });
                f.Сервер.Записать("Сообщения", new() { ["ИДБазы"] = База, ["Id"] = id2, ["Автор"] = "", ["Новый"] = "0" });
            }
        }

        /// <summary>
        /// A reply the server refuses is put back into the form (text), and nothing is added to the thread.
        /// </summary>
        [Fact]
        public async Task ОтказанныйОтветВозвращаетсяВФорму()
        {
            var обращение = await Обращение();
            var было = обращение.СписокСообщенийПереписка.Count;
            var к = new Models.ConstantSQLite();
            // A wrong password makes the server refuse the reply. finally restores the right one,
            // so later tests can authorise.
            к.SaveItem("Password", "wrong");
            try
            {
                обращение.Содержание = "Ответ, который не дойдёт";
                обращение.OnОтправить.Execute(null);
                await Ждать(() => !обращение.IsBusy);
            }
            finally
            {
                к.SaveItem("Password", "office-pass");
            }
            // After the refusal, the typed text is back in the form, the thread has the same count
            // as before, and nothing with this text reached the server.
            Assert.Equal("Ответ, который не дойдёт", обращение.Содержание);
            Assert.Equal(было, обращение.СписокСообщенийПереписка.Count);
            Assert.Empty(f.Сервер.Найти("Сообщения", База, з => з["Содержание"] == "Ответ, который не дойдёт"));
        }

        /// <summary>A message without text or pictures is not sent.</summary>
        [Fact]
        public void ПустойВопросНеОтправляется()
        {
            var чат = (MessageViewModel)new MessagePage().BindingContext;
            чат.Содержание = "";
            чат.OnОтправить.Execute(null);
            // IsBusy is read right after Execute, with no wait: an empty message does not leave
            // the page busy.
            Assert.False(чат.IsBusy);
        }

        /// <summary>Weeks of the statistics begin on Monday: 01.12.2026 (a Tuesday) falls in the week of 30.11.2026.</summary>
        [Fact]
        public async Task СтатистикаПоНеделямСНачаломВПонедельник()
        {
            var главная = (СтатистикаViewModel)new СтатистикаГлавнаяPage().BindingContext;
            главная.Обновить();
            await Ждать(() => !главная.IsBusy);
            главная.ВыборВсего = главная.СписокОбсуждения.Single(с => с.Id == Статья);
            var окно = (СтатистикаViewModel)Xamarin.CommunityToolkit.UI.Views.BasePopup.Current.BindingContext;
            // "Неделя" groups by week; the first row's label is the Monday that starts the week of
            // the earliest message.
            окно.OnМеню.Execute("Неделя");
            await Ждать(() => окно.СписокДанных.Count > 0);
            Assert.Equal("30.11.2026", окно.СписокДанных.First().Наименование);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using evdetro.ViewModels;
using evdetro.Views;
using Xamarin.Forms;
using Xunit;
using static evdetro.Tests.Общее;
using static evdetro.Tests.ОжиданиеАсинхронное;
using static evdetro.Tests.Члены;

namespace evdetro.Tests
{
    /// <summary>
    /// Articles, news, favourites, polls and options through their pages' view models, on the base of
    /// the office's server stand-in (its data file holds an article marked as news and favourite).
    /// </summary>
    [Collection("Приложение")]
    public class ContentTests : IClassFixture<СерверыFixture>
    {
        const string Программа = "6a7b8c9d-0e1f-4a2b-8c3d-4e5f6a7b8c90";
        readonly СерверыFixture f;

        public ContentTests(ПриложениеFixture приложение, СерверыFixture f)
        {
            this.f = f;
            f.ПодключитьБазу();
            // The service's style, which the login leaves for the pages after it.
            Models.Стиль.СтильСервиса ??= new Models.Стиль();
        }

        /// <summary>A page pushed as the menu opens it; its view model.</summary>
        static T Открыть<T>(Page страница)
        {
            Навигация.PushAsync(страница);
            return (T)страница.BindingContext;
        }

        /// <summary>The page on top (pushes land on the modal stack while a modal page is shown).</summary>
        static Page Верх => Навигация.ModalStack.LastOrDefault() ?? Навигация.NavigationStack.LastOrDefault();

        /// <summary>The view model of the page on top, once a page of type P is there.</summary>
        static async Task<T> Верхняя<P, T>() where P : Page
        {
            await Ждать(() => Верх is P);
            return (T)Верх.BindingContext;
        }

        [Fact]
        public async Task НовостиПриходятССервераИОткрываютСтатью()
        {
            var vm = Открыть<НовостиViewModel>(new НовостиPage());
            await Ждать(() => !vm.РежимОжидания);
            var статья = vm.Список.Single(с => с.Id == Программа);
            Assert.Equal("Программа кандидата", статья.Наименование);

            vm.ВыбранныйСотрудник = статья;
            var открыта = await Верхняя<СтатьяPage, СтатьяViewModel>();
            Assert.Equal(Программа, открыта.Item.Id);
            открыта.Выход();
            vm.Выход();
        }

        /// <summary>
        /// «Обновить» on the news page brings in news the server got since the list was read.
        /// </summary>
        [Fact]
        public async Task ОбновлениеНовостейДобавляетНовыеССервера()
        {
            var vm = Открыть<НовостиViewModel>(new НовостиPage());
            await Ждать(() => !vm.РежимОжидания);
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = "a-news", ["IdParent"] = "", ["Наименование"] = "Субботник", ["ЭтоНовость"] = "Да" });

            vm.OnМеню.Execute("Обновить");
            Assert.True(vm.РежимОжидания);
            await Ждать(() => !vm.РежимОжидания);
            Assert.Contains(vm.Список, с => с.Id == "a-news");
            Assert.Contains(vm.Список, с => с.Id == Программа);
            vm.Выход();
        }

        [Fact]
        public async Task ИзбранноеПриходитССервера()
        {
            var vm = Открыть<ИзбранноеViewModel>(new ИзбранноеPage());
            await Ждать(() => !vm.РежимОжидания);
            Assert.Contains(vm.Список, с => с.Id == Программа);
            vm.Выход();
        }

        /// <summary>
        /// A favourite's picture (from «Файл», no thumbnail) is read from the server by the list's row:
        /// the phone's base keeps its text, and the row and the article page opened from it show it,
        /// also after the row has decoded it.
        /// </summary>
        [Fact]
        public async Task КартинкаССервераСохраняетсяИПоказываетсяВИзбранномИСтатье()
        {
            var ид = Guid.NewGuid().ToString();
            var кид = Guid.NewGuid().ToString();
            var текст = Convert.ToBase64String(Снимок());
            f.Сервер.Записать("Картинки", new() { ["ИДБазы"] = База, ["Id"] = кид, ["КартинкаТХТ"] = текст });
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = ид, ["IdParent"] = "", ["Наименование"] = "Встреча во дворе", ["ГлавнаяСтраница"] = "Да", ["КартинкиИД"] = кид, ["ФорматСодержания"] = "ТХТ" });
            var страница = new ИзбранноеPage();
            var vm = Открыть<ИзбранноеViewModel>(страница);
            await Ждать(() => vm.Список.Any(с => с.Id == ид));
            var статья = vm.Список.Single(с => с.Id == ид);
            var строка = (ViewCell)страница.Descendants().OfType<ListView>().Single().ItemTemplate.CreateContent();
            строка.BindingContext = статья;
            var картинкаСтроки = строка.View.Descendants().OfType<Image>().First();

            vm.ВыбранныйСотрудник = статья;
            var открыта = await Верхняя<СтатьяPage, СтатьяViewModel>();
            var картинкаСтатьи = Верх.Descendants().OfType<Image>().Single(к => к.HeightRequest == 200);
            await Ждать(() => картинкаСтроки.Source != null && картинкаСтатьи.Source != null && картинкаСтатьи.IsVisible);
            await Task.Delay(500);
            Assert.NotNull(картинкаСтроки.Source);
            Assert.True(картинкаСтатьи.IsVisible);
            Assert.Equal(текст, KlientDB.API.SQLiteBase.DataBase.database.Find<Data.Картинка>(кид).КартинкаТХТ);
            открыта.Выход();
            vm.Выход();
        }

        /// <summary>
        /// The article list as the main menu opens it, asked at once; done when the server's reply is in
        /// (its version is the reply's last step).
        /// </summary>
        static async Task<СписокСтатейViewModel> СписокСтатей()
        {
            var vm = Открыть<СписокСтатейViewModel>(new СписокСтатейPage());
            vm.Обновить();
            await Ждать(() => !string.IsNullOrEmpty(vm.ВерсияДанных));
            return vm;
        }

        /// <summary>
        /// «Добавить» on the article list: the popup's «Элемент», the header typed in the article page
        /// and «Сохранить Шапку» put a new article on the server, whose id the page then takes.
        /// </summary>
        [Fact]
        public async Task НоваяСтатьяИзСпискаСохраняетсяНаСервере()
        {
            var список = await СписокСтатей();
            список.OnМеню.Execute("ДобавитьСтатью");
            var статья = await ДобавитьИзСписка("Элемент");
            Assert.Equal("РедактированиеСтатьи", статья.ТекущаяСтраница);

            статья.Наименование = "Отчёт о встрече";
            статья.КраткоеСодержание = "Итоги субботней встречи";
            статья.OnМеню.Execute("Сохранить Шапку");
            await Ждать(() => !string.IsNullOrEmpty(статья.Item.Id));

            var наСервере = Assert.Single(f.Сервер.Найти("Статьи", База), з => з["Id"] == статья.Item.Id);
            Assert.Equal("Отчёт о встрече", наСервере["Наименование"]);
            Assert.Equal("Итоги субботней встречи", наСервере["КраткоеСодержание"]);
            // Saved, the article has no unsaved changes: leaving asks nothing.
            var страница = Верх;
            статья.Выход();
            await Ждать(() => Верх != страница);
        }

        /// <summary>
        /// A new article, saved and opened in the news settings, gets today's date and 90 days on as its
        /// publication dates, which the page's date pickers show at once (not 01.01.1900).
        /// </summary>
        [Fact]
        public async Task НоваяСтатьяВНовостяхПолучаетДатыСегодняИНаДевяностоДней()
        {
            var список = await СписокСтатей();
            список.OnМеню.Execute("ДобавитьСтатью");
            var статья = await ДобавитьИзСписка("Элемент");
            статья.Наименование = "Приём граждан";
            статья.OnМеню.Execute("Сохранить Шапку");
            await Ждать(() => !string.IsNullOrEmpty(статья.Item.Id));

            статья.OnМеню.Execute("РежимНовости");
            Assert.Equal(new[] { DateTime.Today, DateTime.Today.AddDays(90) }, Верх.Descendants().OfType<DatePicker>().Select(д => д.Date));
        }

        /// <summary>
        /// «Добавить» in the list: the popup's answer (element or group); the article page it opens.
        /// </summary>
        static async Task<СтатьяViewModel> ДобавитьИзСписка(string ответ)
        {
            await Ждать(() => Xamarin.CommunityToolkit.UI.Views.BasePopup.Current is CaldeLin.МодальноеОкноPop.МодальноеОкно);
            var окно = (CaldeLin.МодальноеОкноPop.МодальноеОкно)Xamarin.CommunityToolkit.UI.Views.BasePopup.Current;
            ((CaldeLin.МодальноеОкноPop.МодальноеОкноViewModel)окно.BindingContext).OnМеню.Execute(ответ);
            return await Верхняя<СтатьяPage, СтатьяViewModel>();
        }

        /// <summary>
        /// An article added while a group of the list is open is saved in that group.
        /// </summary>
        [Fact]
        public async Task СтатьяДобавленнаяВГруппеСохраняетсяВНей()
        {
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = "g-art", ["IdParent"] = "", ["ЭтоГруппа"] = "Да", ["Наименование"] = "Округ 5" });
            var список = await СписокСтатей();
            список.ВыделенныйЭлемент = список.СписокБазовый.Single(с => с.Id == "g-art");
            Assert.Equal("g-art", список.ТекущаяГруппаИД);
            список.OnМеню.Execute("ДобавитьСтатью");
            var статья = await ДобавитьИзСписка("Элемент");
            статья.Наименование = "Встреча в округе";
            статья.OnМеню.Execute("Сохранить Шапку");
            await Ждать(() => !string.IsNullOrEmpty(статья.Item.Id));

            Assert.Equal("g-art", f.Сервер.Найти("Статьи", База).Single(з => з["Id"] == статья.Item.Id)["IdParent"]);
        }

        /// <summary>
        /// The list's flag buttons keep only the articles with the flag; the search text, as the search
        /// field hands it over, narrows the rows the page shows by name, and closing the search restores them.
        /// </summary>
        [Fact]
        public async Task ФлагиИПоискСпискаСтатейОтбирают()
        {
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = "a-flags", ["IdParent"] = "", ["Наименование"] = "Без флагов" });
            var список = await СписокСтатей();
            var строки = (IEnumerable<Data.Статьи>)((ListView)Верх.FindByName("customListView")).ItemsSource;
            Assert.Contains(строки, с => с.Id == "a-flags");

            список.OnМеню.Execute("ЭтоНовость");
            Assert.DoesNotContain(строки, с => с.Id == "a-flags");
            Assert.Contains(строки, с => с.Id == Программа);
            список.OnМеню.Execute("ЭтоНовость");

            список.OnМеню.Execute("Поиск");
            список.ТекстОтбора = "без";
            Assert.Equal("a-flags", Assert.Single(строки).Id);
            список.OnМеню.Execute("Поиск");
            Assert.Contains(строки, с => с.Id == Программа);
        }

        /// <summary>
        /// An article opened from the list reads its text from the server; a rating goes to the server
        /// and is kept as the article's rating.
        /// </summary>
        [Fact]
        public async Task СтатьяОткрываетсяИОцениваетсяНаСервере()
        {
            var статья = await ОткрытьСтатью(Программа);
            Assert.Equal("Программа кандидата", статья.Наименование);

            статья.OnМеню.Execute("Оценить");
            Assert.Equal("Оценка", статья.ТекущаяСтраница);
            статья.OnМеню.Execute("ОценкаХорошо");
            await Ждать(() => статья.Оценка == "Хорошо");
            var оценка = Assert.Single(f.Сервер.Найти("Оценки", База), з => з["ИДСтатьи"] == Программа);
            Assert.Equal("Хорошо", оценка["Оценка"]);
            статья.Выход();
        }

        /// <summary>
        /// On the article page the favourite star and the news settings go to the server; the article
        /// then stands in the favourites and in the news.
        /// </summary>
        [Fact]
        public async Task ИзбранностьИНовостьСтатьиПопадаютВСпискиИзбранногоИНовостей()
        {
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = "a-flag2", ["IdParent"] = "", ["Наименование"] = "Лето в парке" });
            var статья = await ОткрытьСтатью("a-flag2");
            статья.OnМеню.Execute("ИзменитьИзбранность");
            статья.OnМеню.Execute("РежимНовости");
            Assert.True(статья.РежимНовости);
            статья.ЭтоНовость = true;
            статья.OnМеню.Execute("Сохранить Новость");
            await Ждать(() => f.Сервер.Найти("Статьи", База).Single(з => з["Id"] == "a-flag2").GetValueOrDefault("ЭтоНовость") == "1");
            await Ждать(() => f.Сервер.Найти("Статьи", База).Single(з => з["Id"] == "a-flag2").GetValueOrDefault("ГлавнаяСтраница") == "1");

            var избранное = Открыть<ИзбранноеViewModel>(new ИзбранноеPage());
            await Ждать(() => !избранное.РежимОжидания);
            Assert.Contains(избранное.Список, с => с.Id == "a-flag2");
            var новости = Открыть<НовостиViewModel>(new НовостиPage());
            await Ждать(() => !новости.РежимОжидания);
            Assert.Contains(новости.Список, с => с.Id == "a-flag2");
        }

        /// <summary>
        /// The article's discussion settings: hidden, the article loses its discussion on the server, the
        /// rating mode chosen in the panel is kept there, and the settings panel closes on the server's answer.
        /// </summary>
        [Fact]
        public async Task СкрытоеОбсуждениеИРежимОценкиСтатьиСохраняютсяНаСервере()
        {
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = "a-disc", ["IdParent"] = "", ["Наименование"] = "Вопросы о школе", ["ЕстьОбсуждение"] = "Да" });
            var статья = await ОткрытьСтатью("a-disc");
            статья.OnМеню.Execute("Обсуждение");
            Assert.Equal(("Обсуждение", true), (статья.ТекущаяСтраница, статья.ЕстьОбсуждение));
            статья.OnМеню.Execute("ИзменитьОтображение");
            Диалоги.Выбрать("Только Оценка");
            статья.OnМеню.Execute("ИзменитьРежимОценки");
            await Ждать(() => статья.РежимОценки == "Только Оценка");
            статья.OnМеню.Execute("ПрименитьНастройки");
            await Ждать(() => статья.ТекущаяСтраница == "");

            var наСервере = f.Сервер.Найти("Статьи", База).Single(з => з["Id"] == "a-disc");
            Assert.Equal(("0", "1", "Только Оценка"), (наСервере["ЕстьОбсуждение"], наСервере["Скрыть"], наСервере.GetValueOrDefault("РежимОценки")));
        }

        /// <summary>
        /// The article's content in the document editor: a bold, centred text block made there comes
        /// back to the article on leaving the editor, is saved with the article to the server and reads
        /// back as the same block when the article is opened again.
        /// </summary>
        [Fact]
        public async Task ТекстовыйБлокРедактораСохраняетсяВСтатье()
        {
            var ид = "a-doc";
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = ид, ["IdParent"] = "", ["Наименование"] = "Наш район", ["ФорматСодержания"] = "ТХТ" });
            var (статья, редактор) = await ОткрытьРедактор(ид);
            редактор.OnМеню.Execute("Текст");
            Assert.Equal("Текст", редактор.Режим);
            редактор.ТекущаяСтрока.Текст = "Двор на Садовой благоустроен";
            редактор.OnМеню.Execute("Жирный");
            редактор.OnМеню.Execute("ВыравниваниеЦентр");
            редактор.OnМеню.Execute("Скрыть");
            редактор.OnВыход.Execute(null);
            Assert.Contains("Двор на Садовой благоустроен", статья.Item.Содержание);

            статья.OnМеню.Execute("Сохранить Шапку");
            await Ждать(() => f.Сервер.Найти("Статьи", База).Single(з => з["Id"] == ид).GetValueOrDefault("Содержание", "").Contains("Садовой"));
            var снова = await ОткрытьСтатью(ид);
            await Ждать(() => снова.Документ is Data.ДокументПросмотр д && д.Строки.Count == 1);
            var блок = ((Data.ДокументПросмотр)снова.Документ).Строки[0];
            Assert.Equal(("Двор на Садовой благоустроен", "Жирный", "Центр"), (блок.Текст, блок.НаписаниеTXT, блок.ГоризонтальTXT));
        }

        /// <summary>
        /// «Картинка» in the editor: cancelled, it leaves no block; a photo taken for a block is uploaded
        /// with the article, so the server holds it for a fresh app that opens the article.
        /// </summary>
        [Fact]
        public async Task КартинкаБлокаРедактораОтменяетсяИВыгружаетсяСоСтатьей()
        {
            var ид = "a-photo";
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = ид, ["IdParent"] = "", ["Наименование"] = "Двор после ремонта", ["ФорматСодержания"] = "ТХТ" });
            var (статья, редактор) = await ОткрытьРедактор(ид);
            Диалоги.Выбрать("Отмена");
            редактор.OnМеню.Execute("Картинка");
            await Ждать(() => редактор.Режим == "");
            Assert.Empty(редактор.Документ.Строки);

            var фото = Сфотографировать(редактор.OnМеню, "Картинка");
            await Ждать(() => редактор.ТекущаяСтрока.КартинкиИД == фото.ID);
            редактор.OnМеню.Execute("Скрыть");
            редактор.OnВыход.Execute(null);
            статья.OnМеню.Execute("Сохранить Шапку");

            await Ждать(() => f.Сервер.Найти("Картинки", База).Any(з => з.GetValueOrDefault("Id") == фото.ID));
            var наСервере = f.Сервер.Найти("Картинки", База).Single(з => з.GetValueOrDefault("Id") == фото.ID);
            Assert.Equal(фото.КартинкаТХТ, наСервере["КартинкаТХТ"]);
        }

        /// <summary>
        /// The article's picture picked from «Файл» is uploaded with the article.
        /// </summary>
        [Fact]
        public async Task КартинкаСтатьиИзФайлаВыгружаетсяСоСтатьей()
        {
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = "a-file", ["IdParent"] = "", ["Наименование"] = "Афиша встречи", ["ФорматСодержания"] = "ТХТ" });
            var статья = await ОткрытьСтатью("a-file");
            var прежняя = статья.Картинка;
            var файл = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            System.IO.File.WriteAllBytes(файл, Снимок());
            Xamarin.Essentials.FilePicker.Picked.Add(файл);
            Models.Стиль.РежимДизайна = true;
            Диалоги.Выбрать("Файл");
            try
            {
                статья.OnМеню.Execute("ВыборКартинки");
                await Ждать(() => статья.Картинка != прежняя);
            }
            finally
            {
                Xamarin.Essentials.FilePicker.Picked.Clear();
                Models.Стиль.РежимДизайна = false;
            }
            статья.OnМеню.Execute("Сохранить Шапку");

            await Ждать(() => f.Сервер.Найти("Картинки", База).Any(з => з.GetValueOrDefault("Id") == статья.Картинка.ID));
        }

        /// <summary>
        /// A clip recorded on «Фото, Видео» (its file where the camera leaves a video's clip) makes a video
        /// block; saving the article puts the clip on the server too.
        /// </summary>
        [Fact]
        public async Task КлипВидеоБлокаВыгружаетсяСоСтатьей()
        {
            var ид = "a-clip";
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = ид, ["IdParent"] = "", ["Наименование"] = "Субботник на видео", ["ФорматСодержания"] = "ТХТ" });
            var (статья, редактор) = await ОткрытьРедактор(ид);
            Диалоги.Выбрать("Фото, Видео");
            редактор.OnМеню.Execute("Картинка");
            var камера = await Верхняя<MediaPage, MediaViewModel>();
            камера.ТекущаяКартинка = Data.Картинка.ПолучитьКартинку(Снимок(), 80);
            var видео = камера.ТекущаяКартинка;
            видео.ТипМедиа = "1";
            var клип = new byte[] { 0, 0, 0, 24, 102, 116, 121, 112 };
            System.IO.File.WriteAllBytes(видео.ПолучитьПутьКФайлуПоИД(), клип);
            камера.OnМеню.Execute("ОК");
            await Ждать(() => редактор.ТекущаяСтрока.КартинкиИД == видео.ID);
            редактор.OnМеню.Execute("Скрыть");
            редактор.OnВыход.Execute(null);
            статья.OnМеню.Execute("Сохранить Шапку");

            await Ждать(() => f.Сервер.Найти("Видео", База).Any(з => з.GetValueOrDefault("Id") == видео.ID));
            Assert.Equal(Convert.ToBase64String(клип), f.Сервер.Найти("Видео", База).Single(з => з["Id"] == видео.ID)["Данные"]);
        }

        /// <summary>
        /// A video block's picture read from the server, as another phone uploaded it (with its own
        /// flags), is not this phone's own: the article page downloads its clip.
        /// </summary>
        [Fact]
        public async Task КартинкаССервераНеСвояИЗагружаетКлип()
        {
            var ид = Guid.NewGuid().ToString();
            var клип = new byte[] { 0, 0, 0, 24, 102, 116, 121, 112 };
            f.Сервер.Записать("Картинки", new() { ["ИДБазы"] = База, ["Id"] = ид, ["КартинкаТХТ"] = Convert.ToBase64String(Снимок()), ["ТипМедиа"] = "1", ["ЭтоСоздатель"] = "1", ["ВложениеВыгружено"] = "0" });
            f.Сервер.Записать("Видео", new() { ["ИДБазы"] = База, ["Id"] = ид, ["Данные"] = Convert.ToBase64String(клип) });
            var документ = new Data.ДокументПросмотр { Строки = { new Data.ДокументСтрока { Тип = "1", КартинкиИД = ид } } };
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = "a-other", ["IdParent"] = "", ["Наименование"] = "Видео с митинга", ["ФорматСодержания"] = "ТХТ", ["Содержание"] = документ.ПолучитьТХТ() });

            var статья = await ОткрытьСтатью("a-other");
            await Ждать(() => статья.Документ is Data.ДокументПросмотр д && д.Строки.Count == 1);
            var картинка = ((Data.ДокументПросмотр)статья.Документ).Строки[0].Картинка;
            await Ждать(() => картинка.ВложениеЗагружено);
            Assert.False(картинка.ЭтоСоздатель);
            Assert.Equal(клип, System.IO.File.ReadAllBytes(картинка.ПолучитьПутьКФайлуПоИД()));
        }

        /// <summary>
        /// «Вставить» in the editor pastes a copy of the picture copied in the picture viewer (as the
        /// logo's, not made here): the copy is made here, with its own id, so it is uploaded with the article.
        /// </summary>
        [Fact]
        public async Task ВставленнаяКартинкаВыгружаетсяСоСтатьей()
        {
            var ид = "a-paste";
            f.Сервер.Записать("Статьи", new() { ["ИДБазы"] = База, ["Id"] = ид, ["IdParent"] = "", ["Наименование"] = "Наш логотип", ["ФорматСодержания"] = "ТХТ" });
            await КартинкаViewModel.ПоказатьКартинку(new Data.Картинка { ID = Guid.NewGuid().ToString(), КартинкаТХТ = Convert.ToBase64String(Снимок()) }, true);
            var просмотр = await Верхняя<КартинкаПросмотрPage, КартинкаViewModel>();
            просмотр.OnМеню.Execute("Копировать");
            Верх.SendBackButtonPressed();
            await Ждать(() => !(Верх is КартинкаПросмотрPage));
            var (статья, редактор) = await ОткрытьРедактор(ид);
            Диалоги.Выбрать("Вставить");
            редактор.OnМеню.Execute("Картинка");
            await Ждать(() => !string.IsNullOrEmpty(редактор.ТекущаяСтрока.КартинкиИД));
            var вставлена = редактор.ТекущаяСтрока.Картинка;
            редактор.OnМеню.Execute("Скрыть");
            редактор.OnВыход.Execute(null);
            статья.OnМеню.Execute("Сохранить Шапку");

            await Ждать(() => f.Сервер.Найти("Картинки", База).Any(з => з.GetValueOrDefault("Id") == вставлена.ID));
            Assert.NotEqual(Data.Картинка.Буфер.ID, вставлена.ID);
        }

        /// <summary>
        /// The phone's back button in the editor first closes the open block's panel, then leaves,
        /// handing the document back to the article.
        /// </summary>
        [Fact]
        public async Task КнопкаНазадРедактораЗакрываетПанельИОтдаетДокумент()
        {
            var (статья, редактор) = await ОткрытьРедактор(Программа);
            var страница = Верх;
            редактор.OnМеню.Execute("Текст");
            редактор.ТекущаяСтрока.Текст = "Новый абзац";

            страница.SendBackButtonPressed();
            Assert.Equal("", редактор.Режим);
            Assert.Same(страница, Верх);
            страница.SendBackButtonPressed();
            await Ждать(() => Верх != страница);
            Assert.Contains("Новый абзац", статья.Item.Содержание);
        }

        /// <summary>
        /// An article tapped in the article list; done when its page has read it from the server.
        /// </summary>
        async Task<СтатьяViewModel> ОткрытьСтатью(string ид)
        {
            var список = await СписокСтатей();
            список.ВыделенныйЭлемент = список.Список.Single(с => с.Id == ид);
            var статья = await Верхняя<СтатьяPage, СтатьяViewModel>();
            await Ждать(() => !статья.IsBusy && статья.Наименование != null);
            return статья;
        }

        /// <summary>
        /// The article opened as above, and its content editor opened from it.
        /// </summary>
        async Task<(СтатьяViewModel, РедакторViewModel)> ОткрытьРедактор(string ид)
        {
            var статья = await ОткрытьСтатью(ид);
            статья.OnМеню.Execute("РедактироватьСодержимое");
            return (статья, await Верхняя<РедакторPage, РедакторViewModel>());
        }

        /// <summary>
        /// «ВыборСтатьи1» on the main page opens the article list for a choice; the tapped article
        /// becomes the main page's first article.
        /// </summary>
        [Fact]
        public async Task ВыборСтатьиГлавнойСтраницы()
        {
            var главная = new ShopViewModul();
            await Ждать(() => !главная.IsBusy);
            главная.OnМеню.Execute("ВыборСтатьи1");
            var список = await Верхняя<СписокСтатейPage, СписокСтатейViewModel>();
            await Ждать(() => !string.IsNullOrEmpty(список.ВерсияДанных));

            список.ВыделенныйЭлемент = список.Список.Single(с => с.Id == Программа);
            Assert.Equal(Программа, главная.ИДСтатьяГлавная1);
            Assert.Equal("Программа кандидата", главная.НаименованиеСтатьяГлавная1);
        }

        // The poll cards' view models are internal: their members are reached by name, as bindings do (Члены).

        /// <summary>
        /// A question typed into a poll card with its answers, as the card's panels take them.
        /// </summary>
        static void ДобавитьВопрос(object карточка, string вопрос, params string[] ответы)
        {
            Нажать(карточка, "Добавить Вопрос");
            Свойство<Data.Вопрос>(карточка, "ТекущийЭлемент").Наименование = вопрос;
            foreach (var ответ in ответы)
            {
                Нажать(карточка, "Добавить ответ");
                Свойство<Data.ОтветНаВопрос>(карточка, "ТекущийОтвет").Ответ = ответ;
                Нажать(карточка, "ЗакрытьОтвет");
            }
            Нажать(карточка, "ЗакрытьВопрос");
        }

        /// <summary>«Сохранить» on a poll type card: the error of the save's reply ("" when saved).</summary>
        static Task<string> СохранитьВидОпроса(object карточка)
        {
            var сохранено = new TaskCompletionSource<string>();
            карточка.GetType().GetEvent("СобытиеОтвет").AddEventHandler(карточка, new Шифрование0.Событие((д, о) => сохранено.TrySetResult(о)));
            Нажать(карточка, "Сохранить");
            return сохранено.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// A new poll type made in its card (two questions, each with its own answers) is saved to the
        /// server; leaving the card reloads the list of poll types with it.
        /// </summary>
        [Fact]
        public async Task НовыйВидОпросаСВопросамиСохраняется()
        {
            var список = Открыть<СписокВидовОпросов>(new СписокВидовОпросовPage());
            await Ждать(() => !список.РежимОжидания);
            список.OnМеню.Execute("Создать");
            var карточка = await Верхняя<КарточкаВидаОпросаPage, object>();
            Установить(карточка, "Наименование", "Оценка работы штаба");
            ДобавитьВопрос(карточка, "Довольны ли вы работой штаба?", "Да", "Нет");
            ДобавитьВопрос(карточка, "Что улучшить?", "Дворы");
            Assert.Equal("", await СохранитьВидОпроса(карточка));

            Свойство<System.Windows.Input.ICommand>(карточка, "OnВыход").Execute(null);
            await Ждать(() => список.Список.Any(о => о.Наименование == "Оценка работы штаба"));
            var вид = список.Список.Single(о => о.Наименование == "Оценка работы штаба");
            Assert.Equal(new[] { "Довольны ли вы работой штаба?", "Что улучшить?" }, вид.СписокВопросов.Select(в => в.Наименование));
            Assert.Equal(new[] { "Да", "Нет" }, вид.СписокВопросов[0].СписокОтветов.Select(о => о.Ответ));
            Assert.Equal(new[] { "Дворы" }, вид.СписокВопросов[1].СписокОтветов.Select(о => о.Ответ));
        }

        /// <summary>
        /// «Обновить» on the poll types' list brings in the types the server got since it was read.
        /// </summary>
        [Fact]
        public async Task ОбновлениеВидовОпросовДобавляетНовыеССервера()
        {
            var список = Открыть<СписокВидовОпросов>(new СписокВидовОпросовPage());
            await Ждать(() => !список.РежимОжидания);
            var вид = new Data.Опрос { ИД = "v-new", Наименование = "Анкета волонтёра" };
            f.Сервер.Записать("Опросы", new() { ["ИДБазы"] = База, ["ИД"] = вид.ИД, ["Вид"] = "ВидОпроса", ["Данные"] = вид.ПолучитьОпросТХТ() });

            список.OnМеню.Execute("Обновить");
            await Ждать(() => список.Список.Any(о => о.ИД == "v-new"));
        }

        /// <summary>
        /// Leaving a poll type card with unsaved changes asks first, also after a save the server
        /// refused; «Продолжить» leaves without saving.
        /// </summary>
        [Fact]
        public async Task ВыходИзКарточкиВидаОпросаСИзменениямиСпрашиваетИПродолжает()
        {
            var список = Открыть<СписокВидовОпросов>(new СписокВидовОпросовPage());
            список.OnМеню.Execute("Создать");
            var карточка = await Верхняя<КарточкаВидаОпросаPage, object>();
            var страница = Верх;
            Установить(карточка, "Наименование", "Черновик");
            var выход = Свойство<System.Windows.Input.ICommand>(карточка, "OnВыход");
            var к = new Models.ConstantSQLite();
            к.SaveItem("Password", "wrong");
            try
            {
                Assert.NotEqual("", await СохранитьВидОпроса(карточка));
            }
            finally
            {
                к.SaveItem("Password", "office-pass");
            }

            выход.Execute(null);
            Assert.True(Свойство<bool>(карточка, "ПоказатьЕстьИзменения"));
            Assert.Same(страница, Верх);
            Нажать(карточка, "ПродолжитьВыход");
            await Ждать(() => Верх != страница);
            Assert.DoesNotContain(f.Сервер.Найти("Опросы", База), з => з.GetValueOrDefault("Данные", "").Contains("Черновик"));
        }

        /// <summary>
        /// A poll type's question closed with «Назад» keeps its answers, which reach the server with the
        /// type; the saved type opened again from the list and left unchanged leaves without a question.
        /// </summary>
        [Fact]
        public async Task ОтветыВопросаВидаОпросаСохраняютсяАНеизмененныйВидЗакрываетсяБезВопроса()
        {
            var список = Открыть<СписокВидовОпросов>(new СписокВидовОпросовPage());
            await Ждать(() => !список.РежимОжидания);
            список.OnМеню.Execute("Создать");
            var карточка = await Верхняя<КарточкаВидаОпросаPage, object>();
            Установить(карточка, "Наименование", "Анкета жильца");
            Нажать(карточка, "Добавить Вопрос");
            Свойство<Data.Вопрос>(карточка, "ТекущийЭлемент").Наименование = "Есть ли парковка?";
            foreach (var ответ in new[] { "Да", "Нет" })
            {
                Нажать(карточка, "Добавить ответ");
                Свойство<Data.ОтветНаВопрос>(карточка, "ТекущийОтвет").Ответ = ответ;
                Нажать(карточка, "ЗакрытьОтвет");
            }
            Нажать(карточка, "НазадВопрос");
            Assert.Equal("", await СохранитьВидОпроса(карточка));
            var ид = Свойство<Data.Опрос>(карточка, "Item").ИД;
            var наСервере = new Data.Опрос(f.Сервер.Найти("Опросы", База).Single(з => з["ИД"] == ид)["Данные"]);
            Assert.Equal(new[] { "Да", "Нет" }, наСервере.СписокВопросов.Single().СписокОтветов.Select(о => о.Ответ));

            Свойство<System.Windows.Input.ICommand>(карточка, "OnВыход").Execute(null);
            await Ждать(() => список.Список.Any(о => о.ИД == ид));
            список.ВыбранныйСотрудник = список.Список.Single(о => о.ИД == ид);
            var снова = await Верхняя<КарточкаВидаОпросаPage, object>();
            var страница = Верх;
            Свойство<System.Windows.Input.ICommand>(снова, "OnВыход").Execute(null);
            Assert.False(Свойство<bool>(снова, "ПоказатьЕстьИзменения"));
            await Ждать(() => Верх != страница);
        }

        /// <summary>
        /// A new poll made in its card on a poll type picked from the types' list, with a question and
        /// its answers, is saved to the server and comes back in the list of polls.
        /// </summary>
        [Fact]
        public async Task НовыйОпросПоВидуСохраняетсяИВозвращаетсяВСписке()
        {
            var вид = new Data.Опрос { ИД = "v-poll", Наименование = "Анкета двора" };
            f.Сервер.Записать("Опросы", new() { ["ИДБазы"] = База, ["ИД"] = вид.ИД, ["Вид"] = "ВидОпроса", ["Данные"] = вид.ПолучитьОпросТХТ() });
            var список = Открыть<object>(new СписокОпросовPage());
            await Ждать(() => !Свойство<bool>(список, "РежимОжидания"));
            Нажать(список, "Создать");
            var карточка = await Верхняя<КарточкаОпросаPage, КарточкаОпросаViewModul>();

            карточка.OnМеню.Execute("ВыборВидаОпроса");
            var виды = await Верхняя<СписокВидовОпросовPage, СписокВидовОпросов>();
            await Ждать(() => !виды.РежимОжидания);
            виды.ВыбранныйСотрудник = виды.Список.Single(о => о.ИД == "v-poll");
            Assert.Equal(("v-poll", "Анкета двора"), (карточка.Item.ИДАнкеты, карточка.Наименование));
            ДобавитьВопрос(карточка, "Где поставить лавочки?", "У подъезда", "У площадки");
            карточка.OnМеню.Execute("Сохранить");
            await Ждать(() => f.Сервер.Найти("Опросы", База).Any(з => з["ИД"] == карточка.Item.ИД));
            Assert.Equal("Опрос", f.Сервер.Найти("Опросы", База).Single(з => з["ИД"] == карточка.Item.ИД)["Вид"]);

            // Until the save's reply is in, leaving asks about unsaved changes; the user closes the
            // question and goes back again.
            await Ждать(() => { карточка.OnМеню.Execute("ЗакрытьИзменения"); карточка.Выход(); return !карточка.ПоказатьЕстьИзменения; });
            await Ждать(() => Свойство<System.Collections.Generic.IEnumerable<Data.Опрос>>(список, "Список").Any(о => о.ИД == карточка.Item.ИД));
            var опрос = Свойство<System.Collections.Generic.IEnumerable<Data.Опрос>>(список, "Список").Single(о => о.ИД == карточка.Item.ИД);
            Assert.Equal("v-poll", опрос.ИДАнкеты);
            Assert.Equal(new[] { "У подъезда", "У площадки" }, опрос.СписокВопросов.Single().СписокОтветов.Select(о => о.Ответ));
        }

        /// <summary>
        /// A poll opened from the list reads its questions from the server; a question deleted in the
        /// card and saved is gone from the poll on the server.
        /// </summary>
        [Fact]
        public async Task УдаленныйВопросОпросаУходитССервера()
        {
            var опрос = new Data.Опрос { ИД = "p-del", Наименование = "Транспорт", МестоПубликации = 100 };
            foreach (var в in new[] { "Автобусы?", "Трамваи?" })
                опрос.СписокВопросов.Add(new Data.Вопрос { Наименование = в, СписокОтветов = { new Data.ОтветНаВопрос { Ответ = "Да" } } });
            f.Сервер.Записать("Опросы", new() { ["ИДБазы"] = База, ["ИД"] = опрос.ИД, ["Вид"] = "Опрос", ["МестоПубликации"] = "100", ["Данные"] = опрос.ПолучитьОпросТХТ() });
            var список = Открыть<object>(new СписокОпросовPage());
            System.Collections.Generic.IEnumerable<Data.Опрос> Опросы() => Свойство<System.Collections.Generic.IEnumerable<Data.Опрос>>(список, "Список");
            await Ждать(() => Опросы().Any(о => о.ИД == "p-del"));
            var изСписка = Опросы().Single(о => о.ИД == "p-del");
            var прежние = изСписка.СписокВопросов;
            Установить(список, "ВыбранныйСотрудник", изСписка);
            var карточка = await Верхняя<КарточкаОпросаPage, КарточкаОпросаViewModul>();
            // The card reads the poll again from the server into the same object.
            await Ждать(() => карточка.СписокВопросов.Count == 2 && карточка.Item.СписокВопросов != прежние && карточка.Item.СписокВопросов.Contains(карточка.СписокВопросов[0]));

            карточка.ВыбранныйЭлемент = карточка.СписокВопросов.Single(в => в.Наименование == "Трамваи?");
            карточка.OnМеню.Execute("Удалить вопрос");
            карточка.OnМеню.Execute("Сохранить");
            await Ждать(() => !f.Сервер.Найти("Опросы", База).Single(з => з["ИД"] == "p-del")["Данные"].Contains("Трамваи"));
            var наСервере = new Data.Опрос(f.Сервер.Найти("Опросы", База).Single(з => з["ИД"] == "p-del")["Данные"]);
            Assert.Equal("Автобусы?", наСервере.СписокВопросов.Single().Наименование);
        }

        /// <summary>
        /// A poll published in an article's discussion: the discussion picked in the card from the list
        /// of discussions goes to the server with the poll, which then gives it as that discussion's
        /// active poll.
        /// </summary>
        [Fact]
        public async Task ОпросПубликуетсяВОбсужденииСтатьи()
        {
            var список = Открыть<object>(new СписокОпросовPage());
            Нажать(список, "Создать");
            var карточка = await Верхняя<КарточкаОпросаPage, КарточкаОпросаViewModul>();
            карточка.Наименование = "Опрос к программе";
            ДобавитьВопрос(карточка, "Поддерживаете программу?", "Да", "Нет");
            карточка.OnМеню.Execute("ВыборОбсуждения");
            var обсуждения = await Верхняя<СписокОбсужденийПолитикPage, object>();
            System.Collections.Generic.IEnumerable<Data.Статьи> Темы() => Свойство<System.Collections.Generic.IEnumerable<Data.Статьи>>(обсуждения, "СписокСообщений");
            await Ждать(() => Темы().Any(с => с.Id == Программа));
            Установить(обсуждения, "SelectedMessage", Темы().Single(с => с.Id == Программа));
            Assert.Equal(Программа, карточка.Item.Обсуждение.Id);
            карточка.OnМеню.Execute("Сохранить");
            await Ждать(() => f.Сервер.Найти("Опросы", База).Any(з => з["ИД"] == карточка.Item.ИД));

            var активный = new TaskCompletionSource<Data.Опрос>();
            var запрос = new Models.ОпросWEB();
            запрос.ОтветОпрос += (о, ошибка) => активный.TrySetResult(о);
            запрос.ПолучитьАктивныйОпрос("0", "0", Программа);
            var опрос = await активный.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(карточка.Item.ИД, опрос.ИД);
            Assert.Equal("Поддерживаете программу?", опрос.СписокВопросов.Single().Наименование);
        }

        /// <summary>
        /// A poll in a discussion, opened again from the list of polls, reads back its discussion; saved
        /// again, it keeps the discussion on the server. (Finished, so no page opens it as its active poll.)
        /// </summary>
        [Fact]
        public async Task ОпросОткрытыйСноваСохраняетОбсуждение()
        {
            var опрос = new Data.Опрос { ИД = "p-link", Наименование = "Вопрос к программе", МестоПубликации = 200, ДатаНачала = new DateTime(2020, 3, 1), ДатаКонца = new DateTime(2020, 3, 31) };
            опрос.СписокВопросов.Add(new Data.Вопрос { Наименование = "Поддерживаете?", СписокОтветов = { new Data.ОтветНаВопрос { Ответ = "Да" } } });
            f.Сервер.Записать("Опросы", new() { ["ИДБазы"] = База, ["ИД"] = опрос.ИД, ["Вид"] = "Опрос", ["МестоПубликации"] = "200", ["ИДОбъекта"] = Программа, ["Данные"] = опрос.ПолучитьОпросТХТ() });
            Dictionary<string, string> НаСервере() => f.Сервер.Найти("Опросы", База).Single(з => з["ИД"] == "p-link");
            var список = Открыть<object>(new СписокОпросовPage());
            IEnumerable<Data.Опрос> Опросы() => Свойство<IEnumerable<Data.Опрос>>(список, "Список");
            await Ждать(() => Опросы().Any(о => о.ИД == "p-link"));
            var изСписка = Опросы().Single(о => о.ИД == "p-link");
            var прежние = изСписка.СписокВопросов;
            Установить(список, "ВыбранныйСотрудник", изСписка);
            var карточка = await Верхняя<КарточкаОпросаPage, КарточкаОпросаViewModul>();
            await Ждать(() => карточка.Item.СписокВопросов != прежние && карточка.Item.СписокВопросов.Contains(карточка.СписокВопросов[0]));
            Assert.Equal(Программа, карточка.Item.Обсуждение?.Id);

            var версия = НаСервере()["ВерсияДанных"];
            карточка.OnМеню.Execute("Сохранить");
            await Ждать(() => НаСервере()["ВерсияДанных"] != версия);
            Assert.Equal(Программа, НаСервере()["ИДОбъекта"]);
        }

        /// <summary>
        /// The list of polls shows how many were polled, counted from the poll's results on the server;
        /// the poll's card shows how often each answer was chosen, its share, and the question's average
        /// score. (Finished, so no page opens it as its active poll.)
        /// </summary>
        [Fact]
        public async Task ИтогиОпросаСчитаютсяПоРезультатамНаСервере()
        {
            var опрос = new Data.Опрос { ИД = "p-res", Наименование = "Уборка дворов", МестоПубликации = 100, ДатаНачала = new DateTime(2020, 3, 1), ДатаКонца = new DateTime(2020, 3, 31) };
            var вопрос = new Data.Вопрос { Наименование = "Как убирают?", СписокОтветов = { new Data.ОтветНаВопрос { Ответ = "Хорошо", Значение = 5 }, new Data.ОтветНаВопрос { Ответ = "Плохо", Значение = 1 } } };
            опрос.СписокВопросов.Add(вопрос);
            f.Сервер.Записать("Опросы", new() { ["ИДБазы"] = База, ["ИД"] = опрос.ИД, ["Вид"] = "Опрос", ["МестоПубликации"] = "100", ["Данные"] = опрос.ПолучитьОпросТХТ() });
            foreach (var выбор in new[] { 0, 0, 1 })
            {
                вопрос.Ответ = вопрос.СписокОтветов[выбор];
                f.Сервер.Записать("РезультатыОпросов", new() { ["ИДБазы"] = База, ["Id"] = "", ["ИДОпроса"] = опрос.ИД, ["Данные"] = опрос.ПолучитьОпросТХТ() });
            }
            var список = Открыть<object>(new СписокОпросовPage());
            IEnumerable<Data.Опрос> Опросы() => Свойство<IEnumerable<Data.Опрос>>(список, "Список");
            await Ждать(() => Опросы().Any(о => о.ИД == "p-res"));
            Assert.Equal(3, Опросы().Single(о => о.ИД == "p-res").Количество);

            var изСписка = Опросы().Single(о => о.ИД == "p-res");
            var прежние = изСписка.СписокВопросов;
            Установить(список, "ВыбранныйСотрудник", изСписка);
            var карточка = await Верхняя<КарточкаОпросаPage, КарточкаОпросаViewModul>();
            await Ждать(() => карточка.Item.СписокВопросов != прежние && карточка.Item.СписокВопросов.Contains(карточка.СписокВопросов[0]));
            var наКарточке = карточка.СписокВопросов.Single();
            Assert.Equal(3.7m, наКарточке.РезультатОценки);
            Assert.Equal(new[] { (2, 66), (1, 33) }, наКарточке.СписокОтветов.Select(о => (о.Количество, о.Процент)));
        }

        /// <summary>
        /// On the main page's start the office's active poll opens; the voter answers, steps back and
        /// forward, and the answers reach the server when the last question is answered.
        /// </summary>
        [Fact]
        public async Task АктивныйОпросОткрываетсяНаГлавнойИОтветыУходятНаСервер()
        {
            // The base's keys as the exchange of keys leaves them: requests then go encrypted.
            var к = new Models.ConstantSQLite();
            к.SaveItem("Ключ", "k3y-0ffice-A");
            к.SaveItem("КлючШ", "k3y-0ffice-B");
            к.SaveItem("КлючШ1", "k3y-0ffice-B");
            ОпросViewModel.ИДПоследнегоОпроса = null;
            try
            {
                new ShopViewModul();
                var опрос = await Верхняя<ОпросPage, ОпросViewModel>();
                Assert.Equal("Ваша оценка", опрос.ТекущийВопрос.Наименование);
                опрос.Ответ = опрос.СписокОтветов.Single(о => о.Ответ == "Хорошо");
                Assert.Equal(2, опрос.ТекущийВопросИндекс1);
                опрос.OnМеню.Execute("Назад");
                Assert.Equal("Хорошо", опрос.Ответ.Ответ);
                опрос.OnМеню.Execute("Вперед");
                Assert.Equal("Что важнее для района?", опрос.ТекущийВопрос.Наименование);
                опрос.Ответ = опрос.СписокОтветов.Single(о => о.Ответ == "Парки");

                await Ждать(() => f.Сервер.Найти("РезультатыОпросов", База, з => з["ИДОпроса"] == опрос.Item.ИД).Any());
                var результат = new Data.Опрос(f.Сервер.Найти("РезультатыОпросов", База, з => з["ИДОпроса"] == опрос.Item.ИД).Last()["Данные"]);
                Assert.Equal(new[] { "Хорошо", "Парки" }, результат.СписокВопросов.Select(в => в.Ответ.Ответ));
            }
            finally
            {
                к.SaveItem("КлючШ", "");
            }
        }

        /// <summary>The office's constant on the server stand-in ("" when it has none).</summary>
        string НаСервере(string имя) =>
            f.Сервер.Найти("Константы", База).LastOrDefault(з => з.GetValueOrDefault("Имя") == имя)?.GetValueOrDefault("Значение") ?? "";

        /// <summary>
        /// The options page reads the moderation options from the server; saved, they reach the
        /// server and a page opened afresh reads them back.
        /// </summary>
        [Fact]
        public async Task ОпцииЧитаютсяССервераИСохраняются()
        {
            var опции = Открыть<ОпцииViewModel>(new ОпцииPage());
            await Ждать(() => опции.ПолитикаМодерации == "После проверки" && опции.СписокОтказов == "Оскорбления");

            опции.ПолитикаМодерации = "Сразу";
            опции.СписокОтказов = "Оскорбления\nРеклама";
            опции.OnМеню.Execute("Сохранить");
            await Ждать(() => НаСервере("Политика Модерации") == "Сразу" && НаСервере("ПричиныОтказаПубликации") != "Оскорбления");
            Assert.Equal("Оскорбления\nРеклама", НаСервере("ПричиныОтказаПубликации"));

            var снова = Открыть<ОпцииViewModel>(new ОпцииPage());
            await Ждать(() => снова.ПолитикаМодерации == "Сразу" && снова.СписокОтказов == "Оскорбления\nРеклама");
        }

        /// <summary>
        /// «РежимОбщиеНастройки» on the main page shows the main-page settings popup with the base's
        /// values, its switches as the main menu shows them (a module the base never set is on);
        /// saved, the names and switches reach the server, the popup closes, and the main page,
        /// re-reading the settings after the upload, keeps what was saved.
        /// </summary>
        [Fact]
        public async Task НастройкиГлавнойСтраницыСохраняютсяНаСервере()
        {
            new Models.ConstantSQLite().SaveItem("НаименованиеОбсуждения", "Обсуждения");
            foreach (var имя in new[] { "ЕстьПредзаказы", "ЕстьМероприятия", "ЕстьБилеты" })
                KlientDB.API.SQLiteBase.DataBase.database.Delete<KlientDB.Constant>(имя);
            var главная = new ShopViewModul();
            var перечитана = false;
            главная.PropertyChanged += (о, e) => перечитана |= e.PropertyName == "ОпцияНовости";
            главная.OnМеню.Execute("РежимОбщиеНастройки");
            var окно = Assert.IsType<CaldeLin.НастройкиГлавнойСтраницы.НастройкаГлавнойСтраницыPOP>(Xamarin.CommunityToolkit.UI.Views.BasePopup.Current);
            var vm = (CaldeLin.НастройкиГлавнойСтраницы.НастройкиГлавнойСтраницыViewModel)окно.BindingContext;
            Assert.Equal("Обсуждения", vm.НаименованиеОбсуждения);
            Assert.Equal((главная.ЕстьПредзаказы, главная.ЕстьМероприятия, главная.ЕстьБилеты), (vm.ЕстьПредзаказы, vm.ЕстьМероприятия, vm.ЕстьБилеты));

            try
            {
                vm.НаименованиеОбсуждения = "Диалог с кандидатом";
                vm.ОпцииНовость = false;
                vm.OnМеню.Execute("СохранитьОбщиеНастройки");
                окно.Dismiss(null);
                await Ждать(() => перечитана);
                Assert.Equal(("Да", "Нет", "Диалог с кандидатом"), (НаСервере("ЕстьПредзаказы"), НаСервере("ОпцияНовости"), НаСервере("НаименованиеОбсуждения")));
                Assert.False(главная.ОпцияНовости);
                Assert.True(главная.ЕстьПредзаказы && главная.ЕстьМероприятия && главная.ЕстьБилеты);
                Assert.Equal(("Мероприятия", "Билеты", "Предзаказы"), (главная.НаименованиеМероприятия, главная.НаименованиеБилеты, главная.НаименованиеПредзаказы));
                Assert.Null(Xamarin.CommunityToolkit.UI.Views.BasePopup.Current);
            }
            finally
            {
                f.Сервер.Записать("Константы", new Dictionary<string, string> { ["ИДБазы"] = База, ["Имя"] = "ОпцияНовости", ["Значение"] = "Да" });
                new Models.ConstantSQLite().SaveItem("ОпцияНовости", "Да");
            }
        }

        /// <summary>
        /// A question without answers cannot be closed: the card shows the error and keeps the question open.
        /// </summary>
        [Fact]
        public async Task ВопросБезОтветовНеЗакрывается()
        {
            var список = Открыть<СписокВидовОпросов>(new СписокВидовОпросовPage());
            список.OnМеню.Execute("Создать");
            var карточка = await Верхняя<КарточкаВидаОпросаPage, object>();
            Нажать(карточка, "Добавить Вопрос");
            Свойство<Data.Вопрос>(карточка, "ТекущийЭлемент").Наименование = "Без ответов?";
            Нажать(карточка, "ЗакрытьВопрос");

            Assert.True(Свойство<bool>(карточка, "ПоказатьОшибку"));
            Assert.Equal("Отсутствуют ответы!!!", Свойство<object>(карточка, "ТекстОшибки"));
            Assert.True(Свойство<bool>(карточка, "ПоказатьВопрос"));
        }
    }
}

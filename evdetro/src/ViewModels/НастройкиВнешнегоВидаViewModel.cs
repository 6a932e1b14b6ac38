/*
 * Drives a theme editor: it holds one working Стиль, built from a Темы record, and exposes bound
 * flags, values and commands that open dialogs for gradients, colours, button tiles, text styles
 * and numbers. Most dialogs follow one pattern: a "Получатель" property keeps the object being
 * edited, a "Текущий" property holds a copy made with Заполнить, apply copies the copy back, and
 * hide leaves the target untouched. Visibility comes from bool Режим* flags that are mostly
 * auto-properties, so each change is followed by a manual OnPropertyChanged. Сохранить and
 * Применить serialise the style into the theme, write it through the SQLite helpers and broadcast
 * MessagingCenter messages.
 */
using evdetro.Data;
using evdetro.Images;
using evdetro.Models;
using evdetro.Services;
using evdetro.Views;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Шифрование0;
using KlientDB;
using SQLite;
using System.Threading.Tasks;
using Xamarin.Essentials;
using SkiaSharp;
using System.Collections.ObjectModel;
using System.IO;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Relies on BaseViewModel for SetProperty, OnPropertyChanged, Navigation and the base Выход.
    /// Nearly every command below is a lazily created Command cached in a private field on first
    /// read of its property.
    /// </summary>
    public class НастройкиВнешнегоВидаViewModel : BaseViewModel
    {
        #region картинки
        /// <summary>
        /// Image properties forward to static members of КартинкиРесурсы on every read, so the view
        /// always shows whatever those statics hold at binding time and no change notification is
        /// raised from here.
        /// </summary>
        public Картинка РедактироватьЦвет { get { return КартинкиРесурсы.РедактироватьЦвет; } }
        public Картинка УдалитьЦвет { get { return КартинкиРесурсы.УдалитьЦвет; } }
        public Картинка ПрименитьЦвет { get { return КартинкиРесурсы.ПрименитьЦвет; } }
        public Картинка СохранитьЦвет { get { return КартинкиРесурсы.СохранитьЦвет; } }
        public Картинка ЛогоГончарЦветБ { get { return КартинкиРесурсы.ЛогоГончарЦветБ; } }
        #endregion

        #region СтильНастройки

        /// <summary>
        /// Backing field for the style under edit. СборМусора writes it directly, bypassing the
        /// setter, so that write raises no notification.
        /// </summary>
        private Стиль cтильНастройки;
        /// <summary>
        /// The setter notifies for both names because СтильДанные reads the same field and has no
        /// setter of its own to raise its change.
        /// </summary>
        public Стиль СтильНастройки
        {
            get { return cтильНастройки; }
            set
            {
                SetProperty(ref cтильНастройки, value);
                OnPropertyChanged("СтильДанные");
            }
        }
        /// <summary>
        /// Read-only alias of the same style object. Its change event comes only from the
        /// СтильНастройки setter.
        /// </summary>
        public Стиль СтильДанные { get { return cтильНастройки; } }

        /// <summary>
        /// Theme record that ОбновитьСтиль rebuilds the style from. It is set only by
        /// ОбновитьСтильФоново.
        /// </summary>
        private Темы РедактируемаяТема { get; set; }

        /// <summary>
        /// Replaces the whole style with a new Стиль built from РедактируемаяТема, so edits made on
        /// the previous style object are dropped. ПрименитьНастройкаОсновы then publishes the new
        /// style to Стиль.СтильСервиса. If КнопкаПолучатель is still set from an earlier dialog,
        /// that call also copies КнопкаТекущий into it.
        /// </summary>
        public void ОбновитьСтиль()
        {
            СтильНастройки = new Стиль(РедактируемаяТема);
            OnPropertyChanged("СтильНастройки");
            ПрименитьНастройкаОсновы();
        }

        /// <summary>
        /// Runs Темы.СборкаМусораФоново before the swap, then stores the theme and rebuilds the
        /// style. The rebuild itself runs synchronously on the calling thread.
        /// </summary>
        public void ОбновитьСтильФоново(Темы тема)
        {
            Темы.СборкаМусораФоново();
            РедактируемаяТема = тема;
            ОбновитьСтиль();
        }

        #endregion

        #region РежимРедактированияТемы
        /// <summary>
        /// Name of the edit sub-page. "Вход" is the top level that ВыйтиИзРежимаРедактирования
        /// returns to before leaving edit mode. ГлобаальнаяСтраница is "Редактировать" while in
        /// edit mode and "" otherwise. Neither property notifies by itself, so every writer raises
        /// the change by name.
        /// </summary>
        public string СтраницаРедактирования { get; set; }
        public string ГлобаальнаяСтраница { get; set; }

        /// <summary>
        /// Page and dialog visibility flags. They are plain auto-properties, so a write reaches the
        /// view only after an OnPropertyChanged call with the exact property name.
        /// </summary>
        public bool РежимСтраницаВхода { get; set; }
        public bool РежимНастройкаСтраниц { get; set; }

        public bool РежимМеню { get; set; }

        public bool РежимНастройкаКаталога { get; set; }

        public bool РежимКарточка { get; set; }

        public bool РежимКорзина { get; set; }

        public bool РежимПапки { get; set; }

        public bool РежимЭлемента { get; set; }

        public bool РежимОбщая { get; set; }


        public bool РежимДиалогоКомпонентов { get; set; }

        public bool РежимДиалогоОснова { get; set; }

        //диалог настройки кнопки

        public bool РежимДиалогоКнопка { get; set; }

        //диалог настройки текста

        public bool РежимДиалогоТекста { get; set; }


        //диалог настройки цвет
        public bool РежимДиалогоЦвет { get; set; }
        /// <summary>
        /// ВариантRGB starts as "HSL" in the constructor and is replaced by the command parameter
        /// string in НажатиеRGB.
        /// </summary>
        public bool РежимГрадиента { get; set; }
        public string ВариантRGB { get; set; }

        /// <summary>
        /// Visibility of the colour picker panel. Unlike most flags it uses SetProperty, so the
        /// setter already raises its change. The explicit OnPropertyChanged("РежимЦвета") calls
        /// elsewhere repeat the event, and the one in the gradient-dialog setup raises it without
        /// any change.
        /// </summary>
        private bool режимЦвета;
        public bool РежимЦвета
        {
            get { return режимЦвета; }
            set
            {
                SetProperty(ref режимЦвета, value);
            }
        }

        /// <summary>
        /// Construction order: default strings and empty lists, default colour, gradient and style
        /// objects, and publishing the style to the static Стиль.СтильСервиса. After that it starts
        /// a repeating timer, loads sample message lists, selects the first catalog page, schedules
        /// a preview refresh, and builds the three slider brushes.
        /// </summary>
        public НастройкиВнешнегоВидаViewModel()
        {
            ВариантRGB = "HSL";
            OnPropertyChanged("ВариантRGB");

            ГлобаальнаяСтраница = "";

            СтраницаГрадиента = "";
            ГлобаальнаяСтраница = "";

            СписокГрупп = new ObservableCollection<Data.Сообщение>();
            СписокЭлементов = new ObservableCollection<Data.Сообщение>();

            ВкладкаОбщияСтраница = "";

            РежимЛоготип = true;
            РежимСтраницаВхода = true;
            ЦветТекущий = new Цвет();
            ГрадиентТекущий = new Градиент();
            СтильНастройки = new Стиль();
            Стиль.СтильСервиса = СтильНастройки;

            // Device.StartTimer keeps firing while its callback returns true. ОбновитьНовомти
            // always returns true, so this fires every 10 seconds for as long as the app runs.
            Device.StartTimer(TimeSpan.FromSeconds(10), ОбновитьНовомти);

            СообщенияWEB новости = new СообщенияWEB();

            // Replaces the empty collections created above with new instances holding the sample
            // data. Because the properties are auto-properties, the two OnPropertyChanged calls
            // after this are what make bindings pick up the new lists.
            СписокГрупп = new ObservableCollection<Data.Сообщение>(новости.ПолучитьУчебныйСписокГруппы());
            СписокЭлементов = new ObservableCollection<Data.Сообщение>(новости.ПолучитьУчебныйСписокЭлементы());
            OnPropertyChanged("СписокГрупп");
            OnPropertyChanged("СписокЭлементов");
            // Selects the initial catalog page. This also goes through SQLiteBase.ClicKey, like a
            // user tap would.
            НажатьСтраницаКаталога("Кнопка назад");
            // Runs ОбновитьГруппыЭлементы on a thread-pool thread. The change events and the
            // "UpdateTems" message are therefore raised off the UI thread.
            Task.Run(() => { ОбновитьГруппыЭлементы(); });

            // The H track brush comes from Градиент.ПолучитьПалитру. The S track built here is
            // later replaced by ПолучитьПалитруS whenever the hue setter changes value.
            ЦветH = Градиент.ПолучитьПалитру();
            Градиент гр = new Градиент();
            // Horizontal gradient whose left end is set with УстановитьHSV(0, 0, 255) and right
            // end with (255, 255, 255). Its Значение becomes the brush behind the S slider.
            гр.ВидГрадиента = "Горизонт";
            гр.Лево.УстановитьHSV(0, 0, 255);
            гр.Право.УстановитьHSV(255, 255, 255);

            ЦветS = гр.Значение;

            Градиент гр1 = new Градиент();
            // Second horizontal gradient, from (0, 0, 0) to (255, 0, 255) through УстановитьHSV.
            // Its Значение is used as the brush behind the L slider.
            гр1.ВидГрадиента = "Горизонт";
            гр1.Лево.УстановитьHSV(0, 0, 0);
            гр1.Право.УстановитьHSV(255, 0, 255);

            ЦветL = гр1.Значение;


            Темы.СборкаМусораФоново();
        }

        public bool РежимОписание { get; set; }
        public bool РежимЛоготип { get; set; }

        /// <summary>
        /// Steps out of edit mode one level per call and always returns 0. From a sub-page it only
        /// returns to "Вход". From "Вход" it compares the stored Тема.Данные with a fresh
        /// ПолучитьTXT(), asks to save when they differ, and then clears ГлобаальнаяСтраница.
        /// Example from sub-page "Меню": the first call sets "Вход"; the second call may prompt and
        /// then ends edit mode.
        /// </summary>
        public async Task<int> ВыйтиИзРежимаРедактирования()
        {
            if (СтраницаРедактирования == "Вход")
            {
                if (СтильНастройки.Тема.Данные != СтильНастройки.ПолучитьTXT())
                {

                    // The prompt is awaited, so the caller's loop in Выход cannot move on until
                    // the user answers. Answering "Нет" skips saving but still leaves edit mode
                    // below.
                    if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Вопрос", "Имеются Изменения. Сохранить?", "Да", "Нет"))
                    {
                        Сохранить();
                    }
                }
                // This runs whether or not Сохранить succeeded. If Сохранить rejects an empty
                // name, edit mode is still left.
                ГлобаальнаяСтраница = "";
                OnPropertyChanged("ГлобаальнаяСтраница");
                return 0;
            }
            СтраницаРедактирования = "Вход";
            OnPropertyChanged("СтраницаРедактирования");
            return 0;
        }
        /// <summary>
        /// Drops the style by writing the field directly, so no change notification is raised, and
        /// then requests background cleanup.
        /// </summary>
        public void СборМусора()
        {
            cтильНастройки = null;
            Темы.СборкаМусораФоново();
        }
        ICommand onСтраницаРедактирования;
        /// <summary>
        /// The command parameter becomes the edit sub-page name. A non-string parameter becomes
        /// null through the as cast.
        /// </summary>
        public ICommand OnСтраницаРедактирования => onСтраницаРедактирования ?? (onСтраницаРедактирования = new Command(НажатиеСтраницаРедактирования));

        private void НажатиеСтраницаРедактирования(object страница)
        {
            СтраницаРедактирования = страница as string;
            OnPropertyChanged("СтраницаРедактирования");
        }

        ICommand onНажатиеНаКнопкуВход;
        public ICommand OnНажатиеНаКнопкуВход => onНажатиеНаКнопкуВход ?? (onНажатиеНаКнопкуВход = new Command(НажатиеНаКнопкуВход));

        /// <summary>
        /// Offers apply, edit or copy through an action sheet. Cancel or dismissing the sheet
        /// matches no branch and does nothing.
        /// </summary>
        private async void НажатиеНаКнопкуВход()
        {
            string[] возможность = new string[] { "Применить данную тему", "Редактировать данную тему", "Скопировать тему" };
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Выберите действие", "Отмена", null, возможность);
            if (ответ == "Применить данную тему")
            {
                Применить();
            }
            else if (ответ == "Редактировать данную тему")
            {
                НажатьРедактироватьТему();
            }
            else if (ответ == "Скопировать тему")
            {
                // The copy gets a new Guid Id, and the current date-time is appended to its name,
                // so a later save targets a record distinct by Id from the source theme. The style
                // object itself is reused, not cloned.
                СтильНастройки.Тема.Id = Guid.NewGuid().ToString();
                СтильНастройки.Тема.Наименование = СтильНастройки.Тема.Наименование + " " + DateTime.Now.ToString();
                OnPropertyChanged("СтильНастройки");
                НажатьРедактироватьТему();
            }
        }

        ICommand onРедактироватьТему;
        public ICommand OnРедактироватьТему => onРедактироватьТему ?? (onРедактироватьТему = new Command(НажатьРедактироватьТему));

        /// <summary>
        /// Enters edit mode at the top sub-page "Вход". Both properties are raised by name because
        /// they do not notify themselves.
        /// </summary>
        private void НажатьРедактироватьТему()
        {
            ГлобаальнаяСтраница = "Редактировать";
            СтраницаРедактирования = "Вход";
            OnPropertyChanged("ГлобаальнаяСтраница");
            OnPropertyChanged("СтраницаРедактирования");
        }

        ICommand onНажатиеЛоготип;
        public ICommand OnНажатиеЛоготип => onНажатиеЛоготип ?? (onНажатиеЛоготип = new Command(НажатиеЛоготип));

        /// <summary>
        /// Switches the login preview back to the logo view and hides the description view.
        /// </summary>
        private void НажатиеЛоготип()
        {
            SQLiteBase.ClicKey();
            РежимОписание = false;
            РежимЛоготип = true;
            OnPropertyChanged("РежимОписание");
            OnPropertyChanged("РежимЛоготип");
        }

        /// <summary>
        /// The new keyword hides the base command property, so bindings on this type run the
        /// override below. The cache field onВыход is not declared in this class and comes from the
        /// base.
        /// </summary>
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        /// <summary>
        /// Closes every dialog before leaving; inside edit mode it first steps out level by level,
        /// waiting for the save prompt, and only then base.Выход pops the page.
        /// </summary>
        public async void Выход()
        {
            РежимДиалогоОснова = false;
            РежимДиалогоКнопка = false;
            РежимДиалогоТекста = false;
            РежимДиалогоЦвет = false;
            РежимЦвета = false;
            OnPropertyChanged("РежимДиалогоОснова");
            OnPropertyChanged("РежимДиалогоКнопка");
            OnPropertyChanged("РежимДиалогоТекста");
            OnPropertyChanged("РежимДиалогоЦвет");
            OnPropertyChanged("РежимЦвета");
            
            Темы.СборкаМусораФоново();
            
            // Each iteration awaits one level of ВыйтиИзРежимаРедактирования. At most two passes
            // are needed: sub-page to "Вход", then "Вход" to leaving edit mode.
            while (ГлобаальнаяСтраница == "Редактировать")
            {
                await ВыйтиИзРежимаРедактирования();
            }
            // Reached after edit mode is left whatever the save answer was, because the loop only
            // checks ГлобаальнаяСтраница.
            base.Выход();
        }

        ICommand onВыборЛоготипа;
        public ICommand OnВыборЛоготипа => onВыборЛоготипа ?? (onВыборЛоготипа = new Command(ВыборЛоготипа));

        /// <summary>
        /// Builds a per-platform file-type filter for the picker. Only files whose names end in jpg
        /// or png are turned into a logo by PickAndShow; other picked types are returned without
        /// effect.
        /// </summary>
        public async void ВыборЛоготипа()
        {
            var customFileType =
                    new FilePickerFileType(
                        new Dictionary<DevicePlatform, IEnumerable<string>>
                        {
                            { DevicePlatform.iOS, new[] { "jpeg", "png", "mp3", "mpeg4Movie", "plaintext", "utf8PlainText", "html" } }, // or general UTType values
                            { DevicePlatform.Android, new[] { "image/jpeg", "image/png", "audio/mp3", "audio/mpeg", "video/mp4", "text/*", "text/html" } },
                            { DevicePlatform.UWP, new[] { "*.jpg", "*.jpeg", "*.png", "*.mp3", "*.mp4", "*.txt", "*.html" } },
                        });

            PickOptions options = new PickOptions()
            {
                PickerTitle = "Wählen Sie eine oder mehrere Dateien aus",
                FileTypes = customFileType,
            };

            await PickAndShow(options);
        }

        /// <summary>
        /// Returns the picked file, or null when the user cancels. Any exception thrown by picking
        /// or reading also ends in a null return with no message. For images the stream is packed
        /// by Стиль.УпаковатьКартинку into ЛоготипTXT, and the style change is raised so previews
        /// redraw.
        /// </summary>
        async Task<FileResult> PickAndShow(PickOptions options)
        {
            try
            {
                var result = await FilePicker.PickAsync(options);
                if (result != null)
                {
                    string filename = "File Name: " + result.FileName;
                    if (result.FileName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) ||
                        result.FileName.EndsWith("png", StringComparison.OrdinalIgnoreCase))
                    {
                        var filterStream = await result.OpenReadAsync();
                        // The second argument, 600, is passed unchanged to УпаковатьКартинку. What
                        // it controls is defined there, not here.
                        СтильНастройки.ЛоготипTXT = Стиль.УпаковатьКартинку(filterStream, 600);
                        OnPropertyChanged("СтильНастройки");
                    }
                }

                return result;
            }
            catch (Exception ex)
            {

            }

            return null;
        }

        ICommand onСохранить;
        public ICommand OnСохранить => onСохранить ?? (onСохранить = new Command(Сохранить));

        /// <summary>
        /// A null or empty name stops the save with an alert. Otherwise Данные and ДанныеЗаставка
        /// are refreshed from the style and Версия is stamped with the current time. The theme is
        /// written through a new ТемыSQLite via SaveItem and then AddТема, and other views are told
        /// through "UpdateTems".
        /// </summary>
        private void Сохранить()
        {
            if (СтильНастройки.Тема.Наименование == "" || СтильНастройки.Тема.Наименование == null)
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Ошибка", "Не указано наименование!!!", "ОК");
                return;
            }
            // Updating Данные here is what makes the later comparison in
            // ВыйтиИзРежимаРедактирования find no changes after a save.
            СтильНастройки.Тема.Данные = СтильНастройки.ПолучитьTXT();
            СтильНастройки.Тема.ДанныеЗаставка = СтильНастройки.ПолучитьTXTВход();
            СтильНастройки.Тема.Версия = DateTime.Now.ToString();
            ТемыSQLite TemaSQLite = new ТемыSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            // The handler is attached to a fresh ТемыSQLite instance on each save. ПолученОтвет
            // has an empty body, so replies are not acted on.
            TemaSQLite.Ответ += ПолученОтвет;
            TemaSQLite.SaveItem(СтильНастройки.Тема);
            TemaSQLite.AddТема(СтильНастройки.Тема);
            // The alert is not awaited, so the message and the background cleanup run while it is
            // still on screen.
            Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Сообщение", "Тема сохранена!", "ОК");
           
            MessagingCenter.Send<BaseViewModel>(this, "UpdateTems");
            Темы.СборкаМусораФоново();
        }
        
        ICommand onУдалить;
        public ICommand OnУдалить => onУдалить ?? (onУдалить = new Command(Удалить));
        /// <summary>
        /// Asks for confirmation and returns on "Нет". Otherwise it deletes the record by the
        /// style's Тема.Id, broadcasts "UpdateTems", and pops the editor page.
        /// </summary>
        private async void Удалить()
        {
            if (!await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Вопрос", "Удалить текущую тему!!!", "Да", "Нет"))
            {
                return;
            }
            ТемыSQLite TemaSQLite = new ТемыSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            TemaSQLite.DeleteItem(СтильНастройки.Тема.Id);
            MessagingCenter.Send<BaseViewModel>(this, "UpdateTems");
            await Navigation.PopAsync();
        }
        private void ПолученОтвет(string ответ, string ошибка)
        {
            
        }

        ICommand onПрименить;
        public ICommand OnПрименить => onПрименить ?? (onПрименить = new Command(Применить));
        /// <summary>
        /// Makes the edited theme the active one. A theme with neither Id nor name is named after
        /// the current date-time. The serialised data is saved to the theme table and mirrored
        /// under four keys in ConstantSQLite. Two MessagingCenter messages are sent and the theme
        /// is marked current. After an awaited alert, two navigation entries are removed.
        /// </summary>
        private async void Применить()
        {
            if (СтильНастройки.Тема.Id == "" || СтильНастройки.Тема.Id == null)
            {
                if (СтильНастройки.Тема.Наименование == "" || СтильНастройки.Тема.Наименование == null)
                {
                    СтильНастройки.Тема.Наименование = DateTime.Now.ToString();
                }
            }
            СтильНастройки.Тема.Данные = СтильНастройки.ПолучитьTXT();
            СтильНастройки.Тема.ДанныеЗаставка = СтильНастройки.ПолучитьTXTВход();
            СтильНастройки.Тема.ЗаполнитьЭлементыЗаставки();
            ТемыSQLite TemaSQLite = new ТемыSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            TemaSQLite.SaveItem(СтильНастройки.Тема);

            ConstantSQLite таблицаНастроек = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            // These four keys hold the active theme's Id, data, splash data and version, read
            // through the same ConstantSQLite store.
            таблицаНастроек.SaveItem("ТемаИД", СтильНастройки.Тема.Id);
            таблицаНастроек.SaveItem("ДанныеТемы", СтильНастройки.Тема.Данные);
            таблицаНастроек.SaveItem("ДанныеВходаТемы", СтильНастройки.Тема.ДанныеЗаставка);
            таблицаНастроек.SaveItem("ВерсияТемы", СтильНастройки.Тема.Версия);

            MessagingCenter.Send<BaseViewModel>(this, "UpdateTems");
            MessagingCenter.Send<BaseViewModel>(this, "UpdateInTems");

            TemaSQLite.УстановитьТемуТекущей(СтильНастройки.Тема);
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Сообщение", "Тема принята для оформления!", "ОК");
            // Requires NavigationStack to have an entry at index 2. With a stack of four pages
            // [0..3], page 2 is removed here and PopAsync then leaves page 1 on top.
            Navigation.RemovePage(Navigation.NavigationStack[2]);
            // Setting the property raises change events with a null style before the page is
            // popped.
            СтильНастройки = null;
            Темы.СборкаМусораФоново();
            await Navigation.PopAsync();
        }

        ICommand onПросмотрФормыВхода;
        public ICommand OnПросмотрФормыВхода => onПросмотрФормыВхода ?? (onПросмотрФормыВхода = new Command(ПросмотрФормыВхода));

        private void ПросмотрФормыВхода()
        {
        }



        ICommand onПросмотрГлавнаяСтраница;
        public ICommand OnПросмотрГлавнаяСтраница => onПросмотрГлавнаяСтраница ?? (onПросмотрГлавнаяСтраница = new Command(ПросмотрГлавнаяСтраница));

        private void ПросмотрГлавнаяСтраница()
        {
        }

        #endregion

        #region новости

        /// <summary>
        /// Bound news list. Assignments go through SetProperty, so only a replaced collection
        /// raises a change, not edits to its contents.
        /// </summary>
        private ObservableCollection<Новость> новости;
        public ObservableCollection<Новость> Новости
        {
            get { return новости; }
            set
            {
                SetProperty(ref новости, value);
            }
        }

        /// <summary>
        /// Index of the shown news item. Assignments go through SetProperty, so writing the same
        /// value raises nothing.
        /// </summary>
        private int позицияНовости;
        public int ПозицияНовости
        {
            get { return позицияНовости; }
            set
            {
                SetProperty(ref позицияНовости, value);
            }
        }

        /// <summary>
        /// Timer callback started in the constructor. Returning true is what keeps
        /// Device.StartTimer repeating.
        /// </summary>
        private bool ОбновитьНовомти()
        {
            return true;
        }

        #endregion

        #region диалободоКомпонентов
        //диалог настройки цвет
        public Градиент ГрадиентТекущий { get; set; }
        /// <summary>
        /// Gradient dialog state: ГрадиентТекущий is the working copy shown in the dialog,
        /// ГрадиентПолучатель is the real gradient it is copied back into, and ПолеГрадиента is the
        /// caption of the edited field.
        /// </summary>
        public Градиент ГрадиентПолучатель { get; set; }
        public string ПолеГрадиента { get; set; }

        /// <summary>
        /// Selects the gradient dialog page. "Палитра" shows the palette list, and "" shows manual
        /// editing.
        /// </summary>
        public string СтраницаГрадиента { get; set; }

        private Градиент выбранныйГрадиент;
        /// <summary>
        /// Choosing an item from the palette list copies it straight into ГрадиентПолучатель and
        /// closes the dialog. The final line sets the selection back to null; that nested set
        /// returns at the null check, so the same item can be picked again.
        /// </summary>
        public Градиент ВыбранныйГрадиент
        {
            get { return выбранныйГрадиент; }
            set
            {
                выбранныйГрадиент = value;
                OnPropertyChanged("ВыбранныйГрадиент");
                if (value == null)
                {
                    return;
                }
                SQLiteBase.ClicKey();
                ГрадиентПолучатель.Заполнить(value);
                РежимДиалогоЦвет = false;
                СтраницаГрадиента = "";
                OnPropertyChanged("РежимДиалогоЦвет");
                OnPropertyChanged("СтильНастройки");
                OnPropertyChanged("КнопкаТекущий");
                ВыбранныйГрадиент = null;
            }
        }

        /// <summary>
        /// Opens the gradient dialog for one target. It copies the target into a new working
        /// gradient, remembers the target, and chooses colour or gradient mode from the kind.
        /// Example: a target of kind "Моно" opens with ЭтоЦвет true; any other kind opens with
        /// ЭтоГрадиент true. The dialog always starts on the manual page.
        /// </summary>
        private void УстановитьПолучателя(Градиент градиент, string поле)
        {
            СтраницаГрадиента = "";
            ГрадиентТекущий = new Градиент();
            ГрадиентТекущий.Заполнить(градиент);
            ГрадиентПолучатель = градиент;
            if (ГрадиентТекущий.ВидГрадиента == "Моно")
            {
                ЭтоЦвет = true;
                ЭтоГрадиент = false;
            }
            else
            {
                ЭтоЦвет = false;
                ЭтоГрадиент = true;
            }
            ПолеГрадиента = поле;
            OnPropertyChanged("ПолеГрадиента");
            OnPropertyChanged("ЭтоГрадиент");
            OnPropertyChanged("ЭтоЦвет");
            OnPropertyChanged("ГрадиентТекущий");
            РежимДиалогоЦвет = true;
            OnPropertyChanged("РежимЦвета");
            OnPropertyChanged("РежимДиалогоЦвет");
        }

        ICommand onВыборГрадиентыИзПалитры;
        public ICommand OnВыборГрадиентыИзПалитры => onВыборГрадиентыИзПалитры ?? (onВыборГрадиентыИзПалитры = new Command(ВыборГрадиентыИзПалитры));

        /// <summary>
        /// Fills the style's palette before showing it, so the list reflects the current style.
        /// </summary>
        private void ВыборГрадиентыИзПалитры()
        {
            СтраницаГрадиента = "Палитра";
            СтильНастройки.ЗаполнитьПалитру();
            OnPropertyChanged("СтильНастройки");
            OnPropertyChanged("СтраницаГрадиента");
        }
        ICommand onВыборГрадиентыВРучную;

        public ICommand OnВыборГрадиентыВРучную => onВыборГрадиентыВРучную ?? (onВыборГрадиентыВРучную = new Command(ВыборГрадиентыВРучную));

        private void ВыборГрадиентыВРучную()
        {
            СтраницаГрадиента = "";
            OnPropertyChanged("СтильНастройки");
            OnPropertyChanged("СтраницаГрадиента");
        }

        ICommand onНажатиеДиалогЦвет;
        public ICommand OnНажатиеДиалогЦвет => onНажатиеДиалогЦвет ?? (onНажатиеДиалогЦвет = new Command(НажатиеДиалогЦвет));

        /// <summary>
        /// Maps the command parameter to the gradient being edited. ПолеГрадиента first takes the
        /// raw parameter and is then replaced by the caption passed to УстановитьПолучателя. An
        /// unknown parameter opens nothing.
        /// </summary>
        private void НажатиеДиалогЦвет(object полеЦвета)
        {
            SQLiteBase.ClicKey();
            ПолеГрадиента = полеЦвета as string;

            if (ПолеГрадиента == "Цвет Кнопки")
            {
                // Both button keys target КнопкаТекущий, the button dialog's working copy. The
                // chosen gradient reaches the real style only when the button or base dialog is
                // applied afterwards.
                УстановитьПолучателя(КнопкаТекущий.ГрадиентФона, "Фон");
            }
            else if (ПолеГрадиента == "Основа Цвет Фона")
            {
                УстановитьПолучателя(КнопкаТекущий.ГрадиентФона, "Фон");
            }
            else if (ПолеГрадиента == "ТитулЦветФона")
            {
                УстановитьПолучателя(СтильНастройки.Титул.ГрадиентФона, "Фон титула");
            }
            else if (ПолеГрадиента == "КаталогФон")
            {
                УстановитьПолучателя(СтильНастройки.Каталог.ГрадиентФона, "Фон каталога");
            }
            else if (ПолеГрадиента == "Форма главная Фон")
            {
                УстановитьПолучателя(СтильНастройки.ФормаГлавная.ГрадиентФона, "Фон общий");
            }
            else if (ПолеГрадиента == "Форма Входа Фон")
            {
                УстановитьПолучателя(СтильНастройки.ФормаВхода.ГрадиентФона, "Фон формы входа");
            }
            else if (ПолеГрадиента == "Содержание Фон")
            {
                УстановитьПолучателя(СтильНастройки.СодержаниеТаблицы.ГрадиентФона, "Фон содержания таблицы");
            }
            else if (ПолеГрадиента == "ПанельКоличестваФон")
            {
                УстановитьПолучателя(СтильНастройки.ПанельВКорзину.ГрадиентФона, "Фон Панели");
            }
        }

        ICommand onВыборДиалогоЦвет;
        public ICommand OnВыборДиалогоЦвет => onВыборДиалогоЦвет ?? (onВыборДиалогоЦвет = new Command(ВыборДиалогоЦвет));

        /// <summary>
        /// Commits the working gradient into its target and closes the dialog. The command
        /// parameter is not used. ГрадиентПолучатель must already be set by УстановитьПолучателя.
        /// </summary>
        private void ВыборДиалогоЦвет(object полеГрадиента)
        {
            SQLiteBase.ClicKey();
            ГрадиентПолучатель.Заполнить(ГрадиентТекущий);
            РежимДиалогоЦвет = false;
            OnPropertyChanged("РежимДиалогоЦвет");
            OnPropertyChanged("СтильНастройки");
            OnPropertyChanged("КнопкаТекущий");

            Темы.СборкаМусораФоново();
        }

        ICommand onЗакрытьДиалогоЦвет;
        public ICommand OnЗакрытьДиалогоЦвет => onЗакрытьДиалогоЦвет ?? (onЗакрытьДиалогоЦвет = new Command(ЗакрытьДиалогоЦвет));

        /// <summary>
        /// Closes without copying, so the target keeps its previous gradient and the working copy
        /// is dropped on the next open.
        /// </summary>
        private void ЗакрытьДиалогоЦвет()
        {
            SQLiteBase.ClicKey();
            РежимДиалогоЦвет = false;
            OnPropertyChanged("РежимДиалогоЦвет");
        }

        /// <summary>
        /// ЭтоГрадиент and ЭтоЦвет are kept as opposites by every writer except
        /// УстановитьПолучателя(Цвет), which sets only ЭтоГрадиент. ВариантКисти is derived from
        /// ЭтоГрадиент alone and has no setter, so writers must raise "ВариантКисти" by name.
        /// </summary>
        public bool ЭтоГрадиент { get; set; }
        public bool ЭтоЦвет { get; set; }
        public string ВариантКисти
        {
            get
            {
                if (ЭтоГрадиент)
                {
                    return "Градиент";
                }
                return "Цвет";
            }
        }

        ICommand onВыборКисти;
        public ICommand OnВыборВариантаКисти => onВыборКисти ?? (onВыборКисти = new Command(ВыборВариантаКисти));

        /// <summary>
        /// Switches the dialog between colour and gradient mode. Cancel returns early. A dismissed
        /// sheet returns null, matches no branch, and only re-raises the notifications.
        /// </summary>
        private async void ВыборВариантаКисти()
        {
            var списокВариантов = new string[]
            {
                "Цвет",
                "Градиент"
            };
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Режим отображения", "Отмена", null, списокВариантов);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Цвет")
            {
                ЭтоГрадиент = false;
                ЭтоЦвет = true;
            }
            else if (ответ == "Градиент")
            {
                ЭтоГрадиент = true;
                ЭтоЦвет = false;
            }
            OnPropertyChanged("ВариантКисти");
            OnPropertyChanged("ЭтоГрадиент");
            OnPropertyChanged("ЭтоЦвет");
            OnPropertyChanged("ГрадиентТекущий");
            Темы.СборкаМусораФоново();
        }

        ICommand onВыборВариантаГрадиента;
        public ICommand OnВыборВариантаГрадиента => onВыборВариантаГрадиента ?? (onВыборВариантаГрадиента = new Command(ВыборВариантаГрадиента));
        /// <summary>
        /// Only shows the gradient-kind chooser. The kind itself is set in ВыборГрадиента.
        /// </summary>
        private async void ВыборВариантаГрадиента()
        {
            SQLiteBase.ClicKey();
            РежимТипГрадиента = true;
            OnPropertyChanged("РежимТипГрадиента");
            Темы.СборкаМусораФоново();
        }

        ICommand onОтменитьГрадиент;
        public ICommand OnОтменитьГрадиент => onОтменитьГрадиент ?? (onОтменитьГрадиент = new Command(ОтменитьГрадиент));
        /// <summary>
        /// Hides the kind chooser without changing ГрадиентТекущий.
        /// </summary>
        private void ОтменитьГрадиент()
        {
            РежимТипГрадиента = false;
            OnPropertyChanged("РежимТипГрадиента");
        }

        public bool РежимТипГрадиента { get; set; }

        ICommand onВыборГрадиента;
        public ICommand OnВыборГрадиента => onВыборГрадиента ?? (onВыборГрадиента = new Command(ВыборГрадиента));

        /// <summary>
        /// Sets the kind of the working gradient from the parameter and realigns the mode flags.
        /// Example: "Моно" gives colour mode; "Горизонт" gives gradient mode.
        /// </summary>
        private void ВыборГрадиента(object вид)
        {
            SQLiteBase.ClicKey();
            ГрадиентТекущий.ВидГрадиента = вид as string;
            if (ГрадиентТекущий.ВидГрадиента == "Моно")
            {
                ЭтоЦвет = true;
                ЭтоГрадиент = false;
            }
            else
            {
                ЭтоЦвет = false;
                ЭтоГрадиент = true;
            }
            РежимТипГрадиента = false;
            OnPropertyChanged("РежимТипГрадиента");
            OnPropertyChanged("ГрадиентТекущий");
            OnPropertyChanged("ЭтоГрадиент");
            OnPropertyChanged("ЭтоЦвет");
            OnPropertyChanged("СтильНастройки");
        }

        //выбор цвета
        private Цвет цветТекущий;
        /// <summary>
        /// Working colour of the colour picker. ПрименитьВыборЦвета copies it into ЦветПолучатель
        /// on apply.
        /// </summary>
        public Цвет ЦветТекущий
        {
            get { return цветТекущий; }
            set
            {
                SetProperty(ref цветТекущий, value);
            }
        }
        private int цветТекущийR;
        /// <summary>
        /// Writes the channel straight into the working colour and raises only "ЦветТекущий". H, S
        /// and V are not recomputed here; the keypad path calls ОбновитьПоказателиЦеныБезRGB
        /// afterwards for that.
        /// </summary>
        public int ЦветТекущийR
        {
            get { return цветТекущийR; }
            set
            {
                цветТекущийR = value;
                цветТекущий.R = цветТекущийR;
                OnPropertyChanged("ЦветТекущий");
            }
        }
        /// <summary>
        /// Same as the red channel: stores the value, writes it into the working colour and raises
        /// only "ЦветТекущий".
        /// </summary>
        private int цветТекущийG;
        public int ЦветТекущийG
        {
            get { return цветТекущийG; }
            set
            {
                цветТекущийG = value;
                цветТекущий.G = цветТекущийG;
                OnPropertyChanged("ЦветТекущий");
            }

        }
        /// <summary>
        /// Same as the red channel, for blue.
        /// </summary>
        private int цветТекущийB;
        public int ЦветТекущийB
        {
            get { return цветТекущийB; }
            set
            {
                цветТекущийB = value;
                цветТекущий.B = цветТекущийB;
                OnPropertyChanged("ЦветТекущий");
            }
        }

        /// <summary>
        /// ЦветПолучатель is the real colour that apply writes into. ПолеЦвета names the edited
        /// field and selects the extra icon recolouring in ПрименитьВыборЦвета. СтраницаЦвет is
        /// "Цвет" for the palette page and "" for manual entry.
        /// </summary>
        public Цвет ЦветПолучатель { get; set; }
        public string ПолеЦвета { get; set; }
        public string СтраницаЦвет { get; set; }

        /// <summary>
        /// Brushes painted behind the H, S and L sliders. They are auto-properties, so a
        /// replacement reaches the view only through an explicit OnPropertyChanged, as in the hue
        /// setter.
        /// </summary>
        public GradientBrush ЦветH { get; set; }
        public GradientBrush ЦветS { get; set; }
        public GradientBrush ЦветL { get; set; }

        private int цветТекущийH;
        /// <summary>
        /// The equality guard stops a bound slider echoing the same value back into a recompute. A
        /// new hue recomputes the colour from the current S and V, rebuilds the S track for that
        /// hue, and refreshes only R, G and B. Example: H 10→20 with S 50 and V 80 calls
        /// УстановитьHSV(20, 50, 80), then copies the resulting R, G and B into their fields.
        /// </summary>
        public int ЦветТекущийH
        {
            get { return цветТекущийH; }
            set
            {
                if (цветТекущийH != value)
                {
                    цветТекущийH = value;
                    цветТекущий.УстановитьHSV(цветТекущийH, цветТекущийS, цветТекущийV);
                    OnPropertyChanged("ЦветТекущий");
                    OnPropertyChanged("ЦветТекущийH");
                    ЦветS = Градиент.ПолучитьПалитруS(ЦветТекущийH, 100);
                    OnPropertyChanged("ЦветS");
                    ОбновитьПоказателиЦеныБезHVS();
                }
            }
        }

        private int цветТекущийS;
        /// <summary>
        /// Same guard and recompute as hue, using the stored H and V. The S track brush is not
        /// rebuilt because it depends only on hue.
        /// </summary>
        public int ЦветТекущийS
        {
            get { return цветТекущийS; }
            set
            {

                if (цветТекущийS != value)
                {
                    цветТекущийS = value;
                    цветТекущий.УстановитьHSV(цветТекущийH, цветТекущийS, цветТекущийV);
                    OnPropertyChanged("ЦветТекущий");
                    OnPropertyChanged("ЦветТекущийS");
                    ОбновитьПоказателиЦеныБезHVS();

                }

            }
        }

        private int цветТекущийV;
        /// <summary>
        /// Same guard and recompute as hue, using the stored H and S.
        /// </summary>
        public int ЦветТекущийV
        {
            get { return цветТекущийV; }
            set
            {
                if (цветТекущийV != value)
                {
                    цветТекущийV = value;
                    цветТекущий.УстановитьHSV(цветТекущийH, цветТекущийS, цветТекущийV);
                    OnPropertyChanged("ЦветТекущий");
                    OnPropertyChanged("ЦветТекущийV");
                    ОбновитьПоказателиЦеныБезHVS();

                }
            }
        }

        ICommand onВыборЦвета;
        public ICommand OnВыборЦвета => onВыборЦвета ?? (onВыборЦвета = new Command(ВыборЦвета));

        /// <summary>
        /// Resets ЦветТекущий and points the picker at the colour named by the parameter. The first
        /// three keys target ends of the working gradient, so they reach the style only after
        /// ВыборДиалогоЦвет copies the gradient back. An unknown key leaves a default working
        /// colour and the panel closed.
        /// </summary>
        private void ВыборЦвета(object полеЦвета)
        {
            ПолеЦвета = полеЦвета as string;
            SQLiteBase.ClicKey();

            ЦветТекущий = new Цвет();
            if (ПолеЦвета == "Выбор цвета начала")
            {
                УстановитьПолучателя(ГрадиентТекущий.Лево);
            }
            else if (ПолеЦвета == "Выбор цвета конца")
            {
                УстановитьПолучателя(ГрадиентТекущий.Право);
            }
            else if (ПолеЦвета == "Выбор цвета")
            {
                УстановитьПолучателя(ГрадиентТекущий.Лево);
            }
            else if (ПолеЦвета == "Текст")
            {
                УстановитьПолучателя(ТекстТекущий.Цвет);
            }
            else if (ПолеЦвета == "Основа Цвет Рамки")
            {
                УстановитьПолучателя(КнопкаТекущий.ЦветРамки);
            }
            else if (ПолеЦвета == "КаталогТекст")
            {
                УстановитьПолучателя(СтильНастройки.Каталог.Текст.Цвет);
            }
            else if (ПолеЦвета == "Цвет Иконок Панели")
            {
                УстановитьПолучателя(СтильНастройки.ПанельВКорзину.Текст.Цвет);
            }

            Темы.СборкаМусораФоново();
        }

        private Цвет выбранныйЦвет;
        /// <summary>
        /// Choosing a palette colour copies it into the working colour and applies at once through
        /// ПрименитьВыборЦвета. Resetting to null re-enters the setter and returns at the null
        /// check, so the same colour can be picked again.
        /// </summary>
        public Цвет ВыбранныйЦвет
        {
            get { return выбранныйЦвет; }
            set
            {
                выбранныйЦвет = value;
                OnPropertyChanged("ВыбранныйЦвет");
                if (value == null)
                {
                    return;
                }
                SQLiteBase.ClicKey();
                ЦветТекущий.Заполнить(value);
                ПрименитьВыборЦвета();
                ВыбранныйЦвет = null;
            }
        }

        

        /// <summary>
        /// Syncs all six slider fields from the working colour through the backing fields, so the
        /// setters' recompute and guards are skipped. R, G and B are cast to int when copied.
        /// </summary>
        private void ОбновитьПоказателиЦены()
        {
            цветТекущийH = ЦветТекущий.H;
            цветТекущийV = ЦветТекущий.V;
            цветТекущийS = ЦветТекущий.S;
            цветТекущийR = (int)ЦветТекущий.R;
            цветТекущийG = (int)ЦветТекущий.G;
            цветТекущийB = (int)ЦветТекущий.B;

            OnPropertyChanged("ЦветТекущийH");
            OnPropertyChanged("ЦветТекущийV");
            OnPropertyChanged("ЦветТекущийS");
            OnPropertyChanged("ЦветТекущийR");
            OnPropertyChanged("ЦветТекущийG");
            OnPropertyChanged("ЦветТекущийB");
        }

        /// <summary>
        /// Refreshes only H, S and V after an RGB edit. R, G and B are raised too because the
        /// channel setters do not raise their own names.
        /// </summary>
        private void ОбновитьПоказателиЦеныБезRGB()
        {
            цветТекущийH = ЦветТекущий.H;
            цветТекущийV = ЦветТекущий.V;
            цветТекущийS = ЦветТекущий.S;


            OnPropertyChanged("ЦветТекущийH");
            OnPropertyChanged("ЦветТекущийV");
            OnPropertyChanged("ЦветТекущийS");
            OnPropertyChanged("ЦветТекущийR");
            OnPropertyChanged("ЦветТекущийG");
            OnPropertyChanged("ЦветТекущийB");
        }

        /// <summary>
        /// Refreshes only R, G and B after an HSV edit, so the H, S and V just chosen are not
        /// overwritten by a round trip through RGB. All six names are still raised.
        /// </summary>
        private void ОбновитьПоказателиЦеныБезHVS()
        {

            цветТекущийR = (int)ЦветТекущий.R;
            цветТекущийG = (int)ЦветТекущий.G;
            цветТекущийB = (int)ЦветТекущий.B;

            OnPropertyChanged("ЦветТекущийH");
            OnPropertyChanged("ЦветТекущийV");
            OnPropertyChanged("ЦветТекущийS");
            OnPropertyChanged("ЦветТекущийR");
            OnPropertyChanged("ЦветТекущийG");
            OnPropertyChanged("ЦветТекущийB");
        }

        /// <summary>
        /// Opens the colour panel for one target. It copies the target into a new working colour,
        /// remembers the target, and loads all six slider fields from it. The field loads bypass
        /// the setters, so no recompute happens while opening. ЭтоГрадиент is set true without
        /// changing ЭтоЦвет.
        /// </summary>
        private void УстановитьПолучателя(Цвет цвет)
        {
            ЦветТекущий = new Цвет();
            
            ЦветТекущий.Заполнить(цвет);
            ОбновитьПоказателиЦены();

            ЦветПолучатель = цвет;

            цветТекущийH = цвет.H;
            цветТекущийS = цвет.S;
            цветТекущийV = цвет.V;

            цветТекущийR = (int)цвет.R;
            цветТекущийG = (int)цвет.G;
            цветТекущийB = (int)цвет.B;

            РежимЦвета = true;
            ЭтоГрадиент = true;

            OnPropertyChanged("ЦветТекущийH");
            OnPropertyChanged("ЦветТекущийS");
            OnPropertyChanged("ЦветТекущийV");
            OnPropertyChanged("ЦветТекущийR");
            OnPropertyChanged("ЦветТекущийG");
            OnPropertyChanged("ЦветТекущийB");


            OnPropertyChanged("РежимЦвета");
            OnPropertyChanged("ПолеЦвета");
            OnPropertyChanged("ГрадиентТекущий");
            OnPropertyChanged("ЦветТекущий");
            OnPropertyChanged("СтильНастройки");
        }

        ICommand onСкрытьВыборЦвета;
        public ICommand OnСкрытьВыборЦвета => onСкрытьВыборЦвета ?? (onСкрытьВыборЦвета = new Command(СкрытьВыборЦвета));
        /// <summary>
        /// Hides the colour panel without copying, so ЦветПолучатель keeps its old value.
        /// </summary>
        private void СкрытьВыборЦвета()
        {
            SQLiteBase.ClicKey();
            РежимЦвета = false;
            OnPropertyChanged("РежимЦвета");
        }

        ICommand onВыборЦенаИзПалитры;
        public ICommand OnВыборЦенаИзПалитры => onВыборЦенаИзПалитры ?? (onВыборЦенаИзПалитры = new Command(ВыборЦенаИзПалитры));
        /// <summary>
        /// Fills the style palette before switching the colour panel to its palette page.
        /// </summary>
        private void ВыборЦенаИзПалитры()
        {
            СтраницаЦвет = "Цвет";
            СтильНастройки.ЗаполнитьПалитру();
            OnPropertyChanged("СтильНастройки");
            OnPropertyChanged("СтраницаЦвет");
        }
        ICommand onВыборЦветаВРучную;

        public ICommand OnВыборЦветВРучную => onВыборЦветаВРучную ?? (onВыборЦветаВРучную = new Command(ВыборЦветаВРучную));

        /// <summary>
        /// Returns the colour panel to manual entry. "СтильНастройки" is also raised so previews
        /// redraw.
        /// </summary>
        private void ВыборЦветаВРучную()
        {
            СтраницаЦвет = "";
            OnPropertyChanged("СтильНастройки");
            OnPropertyChanged("СтраницаЦвет");
        }

        /// <summary>
        /// Standalone channel values. Each setter stores the value through SetProperty and then
        /// raises "ЦветТекущий" through УстановитьЦвет.
        /// </summary>
        private int цветКрасный;
        private int цветЗеленый;
        private int цветСиний;
        private int цветПрозрачность;
        public int ЦветКрасный { get { return цветКрасный; } set { SetProperty(ref цветКрасный, value); УстановитьЦвет(); } }
        public int ЦветЗеленый { get { return цветЗеленый; } set { SetProperty(ref цветЗеленый, value); УстановитьЦвет(); } }
        public int ЦветСиний { get { return цветСиний; } set { SetProperty(ref цветСиний, value); УстановитьЦвет(); } }
        public int ЦветПрозрачность { get { return цветПрозрачность; } set { SetProperty(ref цветПрозрачность, value); УстановитьЦвет(); } }

        private void УстановитьЦвет()
        {
            OnPropertyChanged("ЦветТекущий");
        }



        ICommand onОбратноеНаправлениеЦвета;
        public ICommand OnОбратноеНаправлениеЦвета => onОбратноеНаправлениеЦвета ?? (onОбратноеНаправлениеЦвета = new Command(ОбратноеНаправлениеЦвета));
        /// <summary>
        /// Calls Инвертировать on the working gradient and redraws it. The real target changes only
        /// when the gradient dialog is applied.
        /// </summary>
        private void ОбратноеНаправлениеЦвета()
        {
            ГрадиентТекущий.Инвертировать();
            OnPropertyChanged("ГрадиентТекущий");
        }
        ICommand onПрименитьВыборЦвета;
        public ICommand OnПрименитьВыборЦвета => onПрименитьВыборЦвета ?? (onПрименитьВыборЦвета = new Command(ПрименитьВыборЦвета));
        /// <summary>
        /// Commits the working colour into ЦветПолучатель and closes the panel. For the three icon
        /// fields it then recolours the matching icon set from that colour. Callers that set
        /// ПолеЦвета after opening the panel, such as НастройкаМеню, depend on that value still
        /// being in place when this runs.
        /// </summary>
        private void ПрименитьВыборЦвета()
        {
            SQLiteBase.ClicKey();
            РежимЦвета = false;
            OnPropertyChanged("РежимЦвета");
            ЦветПолучатель.Заполнить(ЦветТекущий);
            if (ПолеЦвета == "Цвет Иконок Панели")
            {
                СтильНастройки.Иконки.ПанельИзменитьЦвет(ЦветПолучатель);
            }
            else if (ПолеЦвета == "Цвет Иконок Меню")
            {
                СтильНастройки.Иконки.ИзменитьЦвет(ЦветПолучатель);
            }
            else if (ПолеЦвета == "Цвет Иконки Очистить Корзину")
            {
                СтильНастройки.Иконки.КорзинаОчиститьИзменитьЦвет(ЦветПолучатель);
            }
            OnPropertyChanged("ТекстТекущий");
            OnPropertyChanged("СтильНастройки");
            OnPropertyChanged("ГрадиентТекущий");
            OnPropertyChanged("ПолеЦвета");
            Темы.СборкаМусораФоново();
        }

        ICommand onRGB;
        public ICommand OnRGB => onRGB ?? (onRGB = new Command(НажатиеRGB));

        /// <summary>
        /// Stores the chosen colour-model variant from the command parameter. It is null when the
        /// parameter is not a string.
        /// </summary>
        private void НажатиеRGB(object вариант)
        {
            SQLiteBase.ClicKey();
            ВариантRGB = вариант as string;
            OnPropertyChanged("ВариантRGB");
        }

        ICommand onСкрытьНастройкаКнопки;
        public ICommand OnСкрытьНастройкаКнопки => onСкрытьНастройкаКнопки ?? (onСкрытьНастройкаКнопки = new Command(СкрытьНастройкаКнопки));

        /// <summary>
        /// Closes the button dialog and the shared component overlay without copying, so
        /// КнопкаПолучатель keeps its old style.
        /// </summary>
        private void СкрытьНастройкаКнопки()
        {
            РежимДиалогоКнопка = false;
            OnPropertyChanged("РежимДиалогоКнопка");
            РежимДиалогоКомпонентов = false;
            OnPropertyChanged("РежимДиалогоКомпонентов");
        }

        ICommand onРежимДиалогоКнопка;
        public ICommand OnРежимДиалогоКнопка => onРежимДиалогоКнопка ?? (onРежимДиалогоКнопка = new Command(НажатьРежимДиалогаКнопка));
        /// <summary>
        /// Caption of the button field being edited. ПрименитьСтильКнопки also uses it to decide
        /// whether icons follow the new text colour.
        /// </summary>
        public string ПолеКнопки { get; set; }

        //редактируемая
        public СтильКнопки КнопкаТекущий { get; set; }
        //источник
        public СтильКнопки КнопкаПолучатель { get; set; }
        /// <summary>
        /// Opens the button dialog for one target. It copies the target into a new working button
        /// and remembers the original for ПрименитьСтильКнопки.
        /// </summary>
        private void УстановитьПолучателя(СтильКнопки кнопки)
        {
            КнопкаТекущий = new СтильКнопки();
            КнопкаТекущий.Заполнить(кнопки);
            КнопкаПолучатель = кнопки;
            РежимДиалогоКнопка = true;
            РежимДиалогоКомпонентов = true;
            OnPropertyChanged("РежимДиалогоКнопка");
            OnPropertyChanged("РежимДиалогоКомпонентов");
            OnPropertyChanged("КнопкаТекущий");
            OnPropertyChanged("ПолеКнопки");
        }

        /// <summary>
        /// Maps the parameter to one of the style's buttons. "Кнопка Запроса Скидки" goes through
        /// УстановитьПолучателяПлитки, which opens the base dialog instead. An unknown key leaves a
        /// fresh default working button and keeps the previous КнопкаПолучатель.
        /// </summary>
        public void НажатьРежимДиалогаКнопка(object полеКнопки0)
        {
            ПолеКнопки = полеКнопки0 as string;

            КнопкаТекущий = new СтильКнопки();

            if (ПолеКнопки == "Кнопка Входа")
            {
                УстановитьПолучателя(СтильНастройки.ФормаВходаКнопка);
            }
            else if (ПолеКнопки == "Титул")
            {
                УстановитьПолучателя(СтильНастройки.Титул);
            }
            else if (ПолеКнопки == "Меню")
            {
                УстановитьПолучателя(СтильНастройки.Меню);
            }
            else if (ПолеКнопки == "Новости")
            {
                УстановитьПолучателя(СтильНастройки.Новости);
            }
            else if (ПолеКнопки == "Кнопка Выбора")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаНазад);
            }
            else if (ПолеКнопки == "Кнопка")
            {
                УстановитьПолучателя(СтильНастройки.Кнопка);
            }
            else if (ПолеКнопки == "Кнопка Применить")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаПрименить);
            }
            else if (ПолеКнопки == "Кнопка Отменить")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаОтменить);
            }
            else if (ПолеКнопки == "Шапка")
            {
                УстановитьПолучателя(СтильНастройки.ШапкаТаблицы);
            }
            else if (ПолеКнопки == "Панель Поле Ввода Количества")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаКоличество);
            }
            else if (ПолеКнопки == "Маркер")
            {
                УстановитьПолучателя(СтильНастройки.МаркерВКорзине);
            }
            else if (ПолеКнопки == "Кнопка Добавить Убавить")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаДобавитьУбавить);
            }
            else if (ПолеКнопки == "Кнопка В Корзину")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаВКорзину);
            }
            else if (ПолеКнопки == "Кнопка Запроса Скидки")
            {
                УстановитьПолучателяПлитки(СтильНастройки.КнопкаЗапросАкции);
            }
            else if (ПолеКнопки == "Кнопка Удалить")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаУдалить);
            }
            Темы.СборкаМусораФоново();
        }

        ICommand onПрименитьСтильКнопки;
        public ICommand OnПрименитьСтильКнопки => onПрименитьСтильКнопки ?? (onПрименитьСтильКнопки = new Command(ПрименитьСтильКнопки));

        /// <summary>
        /// Copies the working button back when a target exists. For "Меню" and "Титул" it then
        /// recolours icons from the target's text colour; the copy has to come first so the icons
        /// pick up the new colour.
        /// </summary>
        private void ПрименитьСтильКнопки()
        {
            SQLiteBase.ClicKey();
            РежимДиалогоКнопка = false;

            if (КнопкаПолучатель != null)
            {
                КнопкаПолучатель.Заполнить(КнопкаТекущий);
            }
            if (ПолеКнопки == "Меню")
            {
                СтильНастройки.Иконки.ЦветИконки = СтильНастройки.Меню.Текст.Цвет;
            }
            if (ПолеКнопки == "Титул")
            {
                СтильНастройки.Иконки.ТитулЦвет(СтильНастройки.Титул.Текст.Цвет);
            }
            OnPropertyChanged("РежимДиалогоКнопка");
            OnPropertyChanged("СтильНастройки");
            OnPropertyChanged("ГрадиентТекущий");
        }

        ICommand onКнопкаВнешнийВид;
        public ICommand OnКнопкаВнешнийВид => onКнопкаВнешнийВид ?? (onКнопкаВнешнийВид = new Command(НажатиеКнопкаВнешнийВид));

        /// <summary>
        /// Two-level action sheet for the working button. "Текст" branches into full text settings,
        /// size, style or colour; "Подложка" opens the base dialog. All these edits land in
        /// КнопкаТекущий and reach the real style only when that dialog is applied.
        /// </summary>
        private async void НажатиеКнопкаВнешнийВид()
        {
            var списокВариантов = new string[]
            {
                "Текст",
                "Подложка"
            };
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Режим отображения", "Отмена", null, списокВариантов);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Текст")
            {
                списокВариантов = new string[]
                {
                "Цвет",
                "Размер",
                "Жирный или Наклонный",
                "Все настройки"
                };

                ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Режим отображения", "Отмена", null, списокВариантов);
                if (ответ == "Все настройки")
                {
                    НажатиеДиалогТекст("Текст Кнопки");
                }
                else if (ответ == "Размер")
                {

                    // Size is edited through a temporary ТекстТекущий copy and written back into
                    // КнопкаТекущий.Текст only after a real choice, so Cancel leaves the text
                    // untouched.
                    ТекстТекущий = new СтильТекст();
                    ТекстТекущий.Заполнить(КнопкаТекущий.Текст);

                    ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Размер текста", "Отмена", null, ДокументСтрока<Картинка, Цвет>.РазмерыТекста);
                    if (ответ == null || ответ == "Отмена")
                    {
                        return;
                    }
                    ТекстТекущий.РазмерТекст = ответ;
                    КнопкаТекущий.Текст.Заполнить(ТекстТекущий);
                    OnPropertyChanged("КнопкаТекущий");
                }
                else if (ответ == "Жирный или Наклонный")
                {
                    ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Написание", "Отмена", null, ДокументСтрока<Картинка, Цвет>.Написания);
                    if (ответ == null || ответ == "Отмена")
                    {
                        return;
                    }
                    КнопкаТекущий.Текст.НаписаниеTXT = ответ;
                    OnPropertyChanged("КнопкаТекущий");
                }
                else if (ответ == "Цвет")
                {
                    // Fills the existing working colour instead of creating a new one, and targets
                    // the working button's text colour. ПолеЦвета is set to a caption that matches
                    // none of the icon branches in ПрименитьВыборЦвета.
                    ЦветТекущий.Заполнить(КнопкаТекущий.Текст.Цвет);
                    ОбновитьПоказателиЦены();
                    ЦветПолучатель = КнопкаТекущий.Текст.Цвет;
                    РежимЦвета = true;
                    OnPropertyChanged("ГрадиентТекущий");
                    OnPropertyChanged("РежимЦвета");
                    ПолеЦвета = "Цвет текста кнопки";
                }

            }
            else if (ответ == "Подложка")
            {
                НажатиеДиалогОснова("Основа Кнопки");
            }
        }


        //Диалог Основы кнопки и фоны формы главной
        public string ПолеОснова { get; set; }
        /// <summary>
        /// Same copy-and-remember step as the button overload, but opens the base (tile) dialog
        /// with the component overlay. "ПолеКнопки" is raised with whatever value it already holds.
        /// </summary>
        private void УстановитьПолучателяПлитки(СтильКнопки кнопки)
        {
            КнопкаТекущий = new СтильКнопки();
            КнопкаТекущий.Заполнить(кнопки);
            КнопкаПолучатель = кнопки;
            РежимДиалогоОснова = true;
            РежимДиалогоКомпонентов = true;
            OnPropertyChanged("РежимДиалогоОснова");
            OnPropertyChanged("РежимДиалогоКомпонентов");
            OnPropertyChanged("КнопкаТекущий");
            OnPropertyChanged("ПолеКнопки");
        }

        ICommand onНажатиеДиалогОснова;
        public ICommand OnНажатиеДиалогОснова => onНажатиеДиалогОснова ?? (onНажатиеДиалогОснова = new Command(НажатиеДиалогОснова));

        /// <summary>
        /// The two known keys load a new target. Any other key, such as "Основа Кнопки" from the
        /// button appearance menu, opens the base dialog on the current КнопкаТекущий and
        /// КнопкаПолучатель.
        /// </summary>
        private void НажатиеДиалогОснова(object полеОснова)
        {
            ПолеОснова = полеОснова as string;
            if (ПолеОснова == "Фон Панели Количества")
            {
                УстановитьПолучателяПлитки(СтильНастройки.ПанельВКорзину);
            }
            else if (ПолеОснова == "Цвет Маркера Панели")
            {
                УстановитьПолучателяПлитки(СтильНастройки.МаркерВКорзине);
            }
            РежимДиалогоОснова = true;
            OnPropertyChanged("РежимДиалогоОснова");
        }

        ICommand onСкрытьНастройкаОсновы;
        public ICommand OnСкрытьНастройкаОсновы => onСкрытьНастройкаОсновы ?? (onСкрытьНастройкаОсновы = new Command(СкрытьНастройкаОсновы));

        /// <summary>
        /// Hides the base dialog without copying the working button back.
        /// </summary>
        private void СкрытьНастройкаОсновы()
        {
            РежимДиалогоОснова = false;
            OnPropertyChanged("РежимДиалогоОснова");
        }

        ICommand onПрименитьНастройкаОсновы;
        public ICommand OnПрименитьНастройкаОсновы => onПрименитьНастройкаОсновы ?? (onПрименитьНастройкаОсновы = new Command(ПрименитьНастройкаОсновы));

        /// <summary>
        /// Publishes the style to Стиль.СтильСервиса, copies the working tile into its target when
        /// one is set, and refreshes previews on a thread-pool thread. ОбновитьСтиль also calls
        /// this after rebuilding the style.
        /// </summary>
        private void ПрименитьНастройкаОсновы()
        {
            Стиль.СтильСервиса = СтильНастройки;
            РежимДиалогоОснова = false;
            if (КнопкаПолучатель != null)
            {
                КнопкаПолучатель.Заполнить(КнопкаТекущий);
            }
            OnPropertyChanged("РежимДиалогоОснова");
            OnPropertyChanged("СтильНастройки");
            Task.Run(() => { ОбновитьГруппыЭлементы(); });
        }

        /// <summary>
        /// Raises changes for the sample lists and the style, then sends "UpdateTems" so other
        /// views redraw. It is called through Task.Run, so all of this runs off the UI thread.
        /// </summary>
        private void ОбновитьГруппыЭлементы()
        {
            OnPropertyChanged("СписокЭлементов");
            OnPropertyChanged("СписокГрупп");
            OnPropertyChanged("СтильНастройки");
            MessagingCenter.Send<BaseViewModel>(this, "UpdateTems");
        }


        ICommand onНажатиеСкругление;
        public ICommand OnНажатиеСкругление => onНажатиеСкругление ?? (onНажатиеСкругление = new Command(НажатиеСкругление));

        /// <summary>
        /// Opens the keypad preloaded with the working button's corner rounding. НажатиеНаOK writes
        /// the result back under the key "Скругление".
        /// </summary>
        private void НажатиеСкругление()
        {
            SQLiteBase.ClicKey();
            ВводЧисла("Скругление", (decimal)КнопкаТекущий.Скругление);
        }

        ICommand onНажатиеТолщинае;
        public ICommand OnНажатиеТолщинае => onНажатиеТолщинае ?? (onНажатиеТолщинае = new Command(НажатиеТолщина));

        /// <summary>
        /// Opens the keypad preloaded with the working button's border thickness, keyed "Толщина".
        /// </summary>
        private void НажатиеТолщина()
        {
            SQLiteBase.ClicKey();
            ВводЧисла("Толщина", (decimal)КнопкаТекущий.ТолщинаРамки);
        }

        ICommand onНажатиеКоличество;
        public ICommand OnНажатиеКоличество => onНажатиеКоличество ?? (onНажатиеКоличество = new Command(НажатиеКоличество));

        /// <summary>
        /// Preloads Количество from the field the parameter names: tile size or margin from the
        /// working button, or a channel of the working colour. An unknown key keeps the previous
        /// Количество and still opens the keypad under that key.
        /// </summary>
        private void НажатиеКоличество(object полеВвода)
        {
            SQLiteBase.ClicKey();
            ПолеВводаКоличества = полеВвода as string;
            if (ПолеВводаКоличества == "Ширина")
            {
                Количество = (decimal)КнопкаТекущий.ШиринаПлитки;
            }
            else if (ПолеВводаКоличества == "Высота")
            {
                Количество = (decimal)КнопкаТекущий.ВысотаПлитки;
            }
            else if (ПолеВводаКоличества == "Отступ")
            {
                Количество = (decimal)КнопкаТекущий.Отступ;
            }
            else if (ПолеВводаКоличества == "Красный")
            {
                Количество = (decimal)ЦветТекущий.R;
            }
            else if (ПолеВводаКоличества == "Зеленый")
            {
                Количество = (decimal)ЦветТекущий.G;
            }
            else if (ПолеВводаКоличества == "Синий")
            {
                Количество = (decimal)ЦветТекущий.B;
            }
            ВводЧисла(ПолеВводаКоличества, Количество);
        }

        //диалог настройки текста
        public СтильТекст ТекстТекущий { get; set; }
        /// <summary>
        /// Text dialog state: ТекстТекущий is the working copy, ТекстПолучатель the real text
        /// style, and ПолеТекста the caption.
        /// </summary>
        public СтильТекст ТекстПолучатель { get; set; }
        public string ПолеТекста { get; set; }
        /// <summary>
        /// Opens the text dialog for one target. It copies the target into a new working text style
        /// and remembers the original for ПрименитьНастройкаТекст.
        /// </summary>
        private void УстановитьПолучателя(СтильТекст текст, string поле)
        {
            ПолеТекста = поле;
            ТекстТекущий = new СтильТекст();
            ТекстТекущий.Заполнить(текст);
            ТекстПолучатель = текст;
            РежимДиалогоТекста = true;
            OnPropertyChanged("ТекстТекущий");
            OnPropertyChanged("ПолеТекста");
            OnPropertyChanged("РежимДиалогоТекста");
        }

        ICommand onНажатиеДиалогТекст;
        public ICommand OnНажатиеДиалогТекст => onНажатиеДиалогТекст ?? (onНажатиеДиалогТекст = new Command(НажатиеДиалогТекст));

        /// <summary>
        /// Maps the parameter to a text target. Overload resolution follows the argument type, so
        /// "КаталогТекст" opens the gradient dialog, and the three button-typed keys open the
        /// button dialog. "Текст Кнопки" targets the working button copy.
        /// </summary>
        private void НажатиеДиалогТекст(object полеТекста)
        {
            ПолеТекста = полеТекста as string;
            if (ПолеТекста == "Текст Кнопки")
            {
                УстановитьПолучателя(КнопкаТекущий.Текст, "Текст кнопки");
            }
            else if (ПолеТекста == "ФормаВходаЗаголовок")
            {
                УстановитьПолучателя(СтильНастройки.ФормаВхода.Текст, "Заголовок Формы Входа");
            }
            else if (ПолеТекста == "ФормаВходаОписание")
            {
                УстановитьПолучателя(СтильНастройки.ФормаВхода.Описание, "Описание Формы Описания");
            }
            else if (ПолеТекста == "КаталогТекст")
            {
                УстановитьПолучателя(СтильНастройки.ФормаГлавная.ГрадиентФона, "Фон");
            }
            else if (ПолеТекста == "Большая надпись")
            {
                УстановитьПолучателя(СтильНастройки.ФормаГлавная.Текст, "Большая надпись");
            }
            else if (ПолеТекста == "Малая Надпись")
            {
                УстановитьПолучателя(СтильНастройки.ФормаГлавная.Цена, "Малая Надпись");
            }
            else if (ПолеТекста == "Содержание Текст")
            {
                УстановитьПолучателя(СтильНастройки.СодержаниеТаблицы.Текст, "Содержание таблицы");
            }
            else if (ПолеТекста == "Карточка Наименование")
            {
                УстановитьПолучателя(СтильНастройки.ФормаКарточка.Текст, "Наименование");
            }
            else if (ПолеТекста == "Карточка Цена")
            {
                УстановитьПолучателя(СтильНастройки.ФормаКарточка.Цена, "Цена");
            }
            else if (ПолеТекста == "Карточка Описание")
            {
                УстановитьПолучателя(СтильНастройки.ФормаКарточка.Описание, "Описание");
            }
            else if (ПолеТекста == "ПанельПолеВводаКоличества")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаКоличество);
            }
            else if (ПолеТекста == "Маркер")
            {
                УстановитьПолучателя(СтильНастройки.МаркерВКорзине);
            }
            else if (ПолеТекста == "Кнопка Добавить Назад")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаДобавитьУбавить);
            }
            else if (ПолеТекста == "Ответ Запроса Скидки")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаЗапросАкции.Цена, "Результат Запроса Скидки");
            }
        }

        ICommand onСкрытьНастройкаТекст;
        public ICommand OnСкрытьНастройкаТекст => onСкрытьНастройкаТекст ?? (onСкрытьНастройкаТекст = new Command(СкрытьНастройкаТекст));

        /// <summary>
        /// Hides the text dialog; ТекстПолучатель is left as it was.
        /// </summary>
        private void СкрытьНастройкаТекст()
        {
            РежимДиалогоТекста = false;
            OnPropertyChanged("РежимДиалогоТекста");
        }

        ICommand onПрименитьНастройкаТекст;
        public ICommand OnПрименитьНастройкаТекст => onПрименитьНастройкаТекст ?? (onПрименитьНастройкаТекст = new Command(ПрименитьНастройкаТекст));

        /// <summary>
        /// Copies the working text back into ТекстПолучатель, which must have been set by a text
        /// УстановитьПолучателя call. It then redraws the working button and style, and refreshes
        /// the sample lists in the background.
        /// </summary>
        private void ПрименитьНастройкаТекст()
        {
            РежимДиалогоТекста = false;
            ТекстПолучатель.Заполнить(ТекстТекущий);
            OnPropertyChanged("КнопкаТекущий");
            OnPropertyChanged("СтильНастройки");
            OnPropertyChanged("РежимДиалогоТекста");
            Task.Run(() => { ОбновитьГруппыЭлементы(); });
        }
        ICommand onВыборСтильТекста;
        public ICommand OnВыборСтильТекста => onВыборСтильТекста ?? (onВыборСтильТекста = new Command(ВыборСтильТекста));

        /// <summary>
        /// Each chooser in this group offers a static option list from ДокументСтрока&lt;Картинка,
        /// Цвет&gt;. A dismissed sheet (null) or "Отмена" leaves the working text as it is.
        /// Otherwise the chosen string is stored in one TXT property of ТекстТекущий.
        /// </summary>
        private async void ВыборСтильТекста()
        {
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Стиль текста", "Отмена", null, ДокументСтрока<Картинка, Цвет>.СтилиТекста);
            if (ответ == null || ответ == "Отмена")
            {
                return;
            }
            ТекстТекущий.СтильТекстаTXT = ответ;
            OnPropertyChanged("ТекстТекущий");
        }

        ICommand onВыборСтильНаписание;
        public ICommand OnВыборСтильНаписание => onВыборСтильНаписание ?? (onВыборСтильНаписание = new Command(ВыборСтильНаписание));

        /// <summary>
        /// Stores the chosen writing style from the Написания list into the working text.
        /// </summary>
        private async void ВыборСтильНаписание()
        {
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Написание", "Отмена", null, ДокументСтрока<Картинка, Цвет>.Написания);
            if (ответ == null || ответ == "Отмена")
            {
                return;
            }
            ТекстТекущий.НаписаниеTXT = ответ;
            OnPropertyChanged("ТекстТекущий");
        }
        ICommand onВыборСтильДекорация;
        public ICommand OnВыборСтильДекорация => onВыборСтильДекорация ?? (onВыборСтильДекорация = new Command(ВыборСтильДекорация));

        /// <summary>
        /// Stores the chosen decoration from the Декорации list into the working text.
        /// </summary>
        private async void ВыборСтильДекорация()
        {
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Декорация", "Отмена", null, ДокументСтрока<Картинка, Цвет>.Декорации);
            if (ответ == null || ответ == "Отмена")
            {
                return;
            }
            ТекстТекущий.ДекорацияTXT = ответ;
            OnPropertyChanged("ТекстТекущий");
        }

        ICommand onВыборРазмерТекста;
        public ICommand OnВыборРазмерТекста => onВыборРазмерТекста ?? (onВыборРазмерТекста = new Command(ВыборРазмерТекста));

        /// <summary>
        /// Stores the chosen size string from РазмерыТекста into the working text.
        /// </summary>
        private async void ВыборРазмерТекста()
        {
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Размер текста", "Отмена", null, ДокументСтрока<Картинка, Цвет>.РазмерыТекста);
            if (ответ == null || ответ == "Отмена")
            {
                return;
            }
            ТекстТекущий.РазмерТекст = ответ;
            OnPropertyChanged("ТекстТекущий");
        }

        ICommand onВыборПоложениеТекстаПоГоризонтали;
        public ICommand OnВыборПоложениеТекстаПоГоризонтали => onВыборПоложениеТекстаПоГоризонтали ?? (onВыборПоложениеТекстаПоГоризонтали = new Command(ВыборПоложениеТекстаПоГоризонтали));

        /// <summary>
        /// Horizontal and vertical placement both offer the Выравнивание list, and each writes only
        /// its own property.
        /// </summary>
        private async void ВыборПоложениеТекстаПоГоризонтали()
        {
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Размер текста", "Отмена", null, ДокументСтрока<Картинка, Цвет>.Выравнивание);
            if (ответ == null || ответ == "Отмена")
            {
                return;
            }
            ТекстТекущий.ГоризонтальTXT = ответ;
            OnPropertyChanged("ТекстТекущий");
        }

        ICommand onВыборПоложениеТекстаПоВертикально;
        public ICommand OnВыборПоложениеТекстаПоВертикально => onВыборПоложениеТекстаПоВертикально ?? (onВыборПоложениеТекстаПоВертикально = new Command(ВыборПоложениеТекстаПоВертикально));

        private async void ВыборПоложениеТекстаПоВертикально()
        {
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Размер текста", "Отмена", null, ДокументСтрока<Картинка, Цвет>.Выравнивание);
            if (ответ == null || ответ == "Отмена")
            {
                return;
            }
            ТекстТекущий.ВертикальTXT = ответ;
            OnPropertyChanged("ТекстТекущий");
        }
        #endregion

        #region страница_каталога

        /// <summary>
        /// Toggled together by НажатьЭлемент so exactly one catalog preview shows.
        /// </summary>
        public bool ГруппаПоказывать { get; set; }
        public bool ЭлементПоказывать { get; set; }
        public ObservableCollection<Сообщение> СписокГрупп { get; set; }
        public ObservableCollection<Сообщение> СписокЭлементов { get; set; }

        public bool КоличествоКолонок1 { get; set; }
        public bool КоличествоКолонок2 { get; set; }
        public bool КоличествоКолонок3 { get; set; }
        private int количествоКолонок;
        /// <summary>
        /// Keeps three one-hot flags for the view. Example: 2 sets only КоличествоКолонок2; a value
        /// outside 1..3 leaves all three false.
        /// </summary>
        public int КоличествоКолонок
        {
            get { return количествоКолонок; }
            set
            {
                SetProperty(ref количествоКолонок, value);
                КоличествоКолонок1 = false;
                КоличествоКолонок2 = false;
                КоличествоКолонок3 = false;
                if (количествоКолонок == 1)
                {
                    КоличествоКолонок1 = true;
                }
                if (количествоКолонок == 2)
                {
                    КоличествоКолонок2 = true;
                }
                if (количествоКолонок == 3)
                {
                    КоличествоКолонок3 = true;
                }
                OnPropertyChanged("КоличествоКолонок1");
                OnPropertyChanged("КоличествоКолонок2");
                OnPropertyChanged("КоличествоКолонок3");
            }
        }

        public string КаталогНомерСтраницы { get; set; }

        ICommand onНажатьСтраницаКаталога;
        public ICommand OnНажатьСтраницаКаталога => onНажатьСтраницаКаталога ?? (onНажатьСтраницаКаталога = new Command(НажатьСтраницаКаталога));
        /// <summary>
        /// Selects the catalog preview page by name from the command parameter.
        /// </summary>
        private void НажатьСтраницаКаталога(object типСтраницы)
        {
            SQLiteBase.ClicKey();
            КаталогНомерСтраницы = типСтраницы as string;
            OnPropertyChanged("КаталогНомерСтраницы");
        }

        ICommand onНажатьЭлемент;
        public ICommand OnНажатьЭлемент => onНажатьЭлемент ?? (onНажатьЭлемент = new Command(НажатьЭлемент));

        private void НажатьЭлемент()
        {
            SQLiteBase.ClicKey();
            ГруппаПоказывать = false;
            ЭлементПоказывать = true;
            OnPropertyChanged("ГруппаПоказывать");
            OnPropertyChanged("ЭлементПоказывать");
        }

        ICommand onВыборКоличестваКолонок;
        public ICommand OnВыборКоличестваКолонок => onВыборКоличестваКолонок ?? (onВыборКоличестваКолонок = new Command(ВыборКоличестваКолонок));

        /// <summary>
        /// "ПолеГрупп" sets the group column count; any other parameter sets the element count. A
        /// dismissed sheet returns null, int.Parse throws, and the catch leaves both counts
        /// unchanged.
        /// </summary>
        private async void ВыборКоличестваКолонок(object поле)
        {
            SQLiteBase.ClicKey();
            var списокВариантов = new string[]
            {
                "1",
                "2",
                "3"
            };
            string полеКолонок = поле as string;

            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Стиль текста", "Отмена", null, списокВариантов);
            if (ответ == "Отмена")
            {
                return;
            }
            try
            {
                if (полеКолонок == "ПолеГрупп")
                {
                    СтильНастройки.Группа.КоличествоКолонок = int.Parse(ответ);
                }
                else
                {
                    СтильНастройки.Элемент.КоличествоКолонок = int.Parse(ответ);
                }
                OnPropertyChanged("СтильНастройки");
            }
            catch
            {

            }
        }

        ICommand onНажатьОформленияКаталогаФон;
        public ICommand OnНажатьОформленияКаталогаФон => onНажатьОформленияКаталогаФон ?? (onНажатьОформленияКаталогаФон = new Command(НажатьОформленияКаталогаФон));

        private void НажатьОформленияКаталогаФон()
        {

        }

        ICommand onНажатиеПапка;
        public ICommand OnНажатиеПапка => onНажатиеПапка ?? (onНажатиеПапка = new Command(НажатиеПапка));

        /// <summary>
        /// Switches the preview between the folder view and the element view. Both flags are raised
        /// by name.
        /// </summary>
        private void НажатиеПапка()
        {
            SQLiteBase.ClicKey();
            РежимПапки = true;
            РежимЭлемента = false;
            OnPropertyChanged("РежимПапки");
            OnPropertyChanged("РежимЭлемента");
        }

        ICommand onНажатиеЭлемент;
        public ICommand OnНажатиеЭлемент => onНажатиеЭлемент ?? (onНажатиеЭлемент = new Command(НажатиеЭлемент));
        private void НажатиеЭлемент()
        {
            SQLiteBase.ClicKey();
            РежимПапки = false;
            РежимЭлемента = true;
            OnPropertyChanged("РежимПапки");
            OnPropertyChanged("РежимЭлемента");
        }

        private СтильПлитка ГруппаТекущая { get; set; }
        private СтильПлитка ГруппаПолучатель { get; set; }
        ICommand onНастройкаГруппы;

        public ICommand OnНастройкаГруппы => onНастройкаГруппы ?? (onНастройкаГруппы = new Command(НастройкаГруппы));

        /// <summary>
        /// The parameter "Группа" shows the four-item list; anything else shows the six-item list.
        /// Each answer then sets ГруппаПолучатель explicitly, so the choice made from the parameter
        /// is overwritten. Text answers open the text dialog, "Подложка" answers open the tile
        /// dialog, and "Фон Страницы" opens the gradient dialog.
        /// </summary>
        private async void НастройкаГруппы(object поле)
        {
            SQLiteBase.ClicKey();
            if (поле as string == "Группа")
            {
                ГруппаПолучатель = СтильНастройки.Группа;
            }
            else if (поле as string == "Элемент")
            {
                ГруппаПолучатель = СтильНастройки.Элемент;
            }
            bool эГруппа = поле as string == "Группа";
            string ответ = "";
            var списокВариантовГ = new string[]
            {
                "Текст Сообщения пользователя",
                "Подложка Сообщения пользователя",
                "Текст Сообщения политика",
                "Подложка Сообщения политика",
                "Фон Страницы",
                "Фон Списка"
            };
            var списокВариантовП = new string[]
            {
                "Текст Сообщения",
                "Подложка Сообщения",
                "Фон Страницы",
                "Фон Списка"
            };

            SQLiteBase.ClicKey();
            if (эГруппа)
            {
                ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Настройка", "Отмена", null, списокВариантовП);
            }
            else
            {
                ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Настройка", "Отмена", null, списокВариантовГ);
            }

            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Текст Сообщения пользователя")
            {
                ГруппаПолучатель = СтильНастройки.Элемент;
                УстановитьПолучателя(ГруппаПолучатель.Текст, "Текст Сообщения пользователя");
            }
            else if (ответ == "Текст Сообщения политика")
            {
                ГруппаПолучатель = СтильНастройки.Группа;
                УстановитьПолучателя(ГруппаПолучатель.Текст, "Текст Сообщения политика");
            }
            else if (ответ == "Текст Сообщения")
            {
                // The short "Текст Сообщения" targets Элемент, while the short "Подложка
                // Сообщения" below targets Группа.
                ГруппаПолучатель = СтильНастройки.Элемент;
                УстановитьПолучателя(ГруппаПолучатель.Текст, "Текст Сообщения");
            }
            else if (ответ == "Подложка Сообщения пользователя")
            {
                ГруппаПолучатель = СтильНастройки.Элемент;
                УстановитьПолучателяПлитки(ГруппаПолучатель);
            }
            else if (ответ == "Подложка Сообщения политика")
            {
                ГруппаПолучатель = СтильНастройки.Группа;
                УстановитьПолучателяПлитки(ГруппаПолучатель);
            }
            else if (ответ == "Подложка Сообщения")
            {
                ГруппаПолучатель = СтильНастройки.Группа;
                УстановитьПолучателяПлитки(ГруппаПолучатель);
            }
            else if (ответ == "Цена")
            {
                УстановитьПолучателя(ГруппаПолучатель.Цена, "Цена Группы");
            }
            else if (ответ == "Фон Страницы")
            {
                УстановитьПолучателя(СтильНастройки.ФормаГлавная.ГрадиентФона, "Фон Страницы");
            }
            else if (ответ == "Фон Каталога")
            {
                УстановитьПолучателя(СтильНастройки.Каталог.ГрадиентФона, "Фон Каталога");
            }
        }

        ICommand onНастройкаМеню;
        public ICommand OnНастройкаМеню => onНастройкаМеню ?? (onНастройкаМеню = new Command(НастройкаМеню));

        /// <summary>
        /// "Цвет Иконок" sets ПолеЦвета after opening the panel, so applying the colour also
        /// recolours the menu icons through Иконки.ИзменитьЦвет.
        /// </summary>
        private async void НастройкаМеню()
        {
            var списокВариантов = new string[]
            {
                "Подложка",
                "Цвет Иконок",
                "Рамка Маркера"
            };
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Настройка меню", "Отмена", null, списокВариантов);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Подложка")
            {
                УстановитьПолучателяПлитки(СтильНастройки.Меню);
            }
            else if (ответ == "Цвет Иконок")
            {
                УстановитьПолучателя(СтильНастройки.Меню.Текст.Цвет);
                ПолеЦвета = "Цвет Иконок Меню";
            }
            else if (ответ == "Рамка Маркера")
            {
                УстановитьПолучателя(СтильНастройки.СуммаКорзины);
            }
        }

        ICommand onНастройкаОчисткаКорзины;
        public ICommand OnНастройкаОчисткаКорзины => onНастройкаОчисткаКорзины ?? (onНастройкаОчисткаКорзины = new Command(НастройкаОчисткаКорзины));

        /// <summary>
        /// The first check is a separate if, so the else-if chain below still runs for the other
        /// answers. "Цвет Иконки" sets ПолеЦвета so that apply also recolours the clear-cart icon.
        /// </summary>
        private async void НастройкаОчисткаКорзины()
        {
            var списокВариантов = new string[]
            {
                "Подложка",
                "Текст",
                "Цвет Иконки"
            };
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Настройка кнопки очистить", "Отмена", null, списокВариантов);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Подложка")
            {
                УстановитьПолучателяПлитки(СтильНастройки.КнопкаОтменить);
            }
            if (ответ == "Текст")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаОтменить.Текст, "Текст кнопки отменить");
            }
            else if (ответ == "Цвет Иконки")
            {
                УстановитьПолучателя(СтильНастройки.ИконкаОчисткаКорзины);
                ПолеЦвета = "Цвет Иконки Очистить Корзину";
            }
            else if (ответ == "Цвет Надписи Сумма в корзине")
            {
                УстановитьПолучателя(СтильНастройки.СуммаКорзины);
            }
        }

        ICommand onНастройкаКаталога;
        public ICommand OnНастройкаКаталога => onНастройкаКаталога ?? (onНастройкаКаталога = new Command(НастройкаКаталога));

        /// <summary>
        /// The parameter is not read. Every answer edits a part of ФормаКарточка directly, with
        /// "Фон" going to the gradient dialog.
        /// </summary>
        private async void НастройкаКаталога(object поле)
        {
            SQLiteBase.ClicKey();
            var списокВариантов = new string[]
            {
                "Наименование",
                "Цена",
                "Описание",
                "Фон"
            };
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Настройка", "Отмена", null, списокВариантов);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Наименование")
            {
                УстановитьПолучателя(СтильНастройки.ФормаКарточка.Текст, "Наименование");
            }
            else if (ответ == "Цена")
            {
                УстановитьПолучателя(СтильНастройки.ФормаКарточка.Цена, "Цена");
            }
            else if (ответ == "Описание")
            {
                УстановитьПолучателя(СтильНастройки.ФормаКарточка.Описание, "Описание");
            }
            else if (ответ == "Фон")
            {
                УстановитьПолучателя(СтильНастройки.ФормаКарточка.ГрадиентФона, "Фон карточки");
            }
        }

        ICommand onНастройкаСтраницаКаталога;
        public ICommand OnНастройкаСтраницаКаталога => onНастройкаСтраницаКаталога ?? (onНастройкаСтраницаКаталога = new Command(НастройкаСтраницаКаталога));

        /// <summary>
        /// Catalog page settings: background opens the gradient dialog, the title opens the text
        /// dialog, and "Кнопка Назад" opens the button dialog.
        /// </summary>
        private async void НастройкаСтраницаКаталога()
        {
            var списокВариантов = new string[]
            {
                "Фон",
                "Заголовок",
                "Кнопка Назад"
            };
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Настройка Внешнего вида каталога", "Отмена", null, списокВариантов);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Фон")
            {
                УстановитьПолучателя(СтильНастройки.Каталог.ГрадиентФона, "Фон");
            }
            else if (ответ == "Заголовок")
            {
                УстановитьПолучателя(СтильНастройки.Каталог.Текст, "Большая надпись");
            }
            else if (ответ == "Кнопка Назад")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаНазад);
            }
        }

        ICommand onНастройкаВкладки;

        public ICommand OnНастройкаВкладки => onНастройкаВкладки ?? (onНастройкаВкладки = new Command(НажатиеonНастройкаВкладки));

        /// <summary>
        /// "Общий фон" edits only the left colour of the tab gradient through the colour panel.
        /// "Высота" opens the keypad, and OK writes that height straight into the style rather than
        /// a working copy.
        /// </summary>
        private async void НажатиеonНастройкаВкладки()
        {
            var списокВариантов = new string[]
            {
                "Общий фон",
                "Текст",
                "Фон Текущей Вкладки",
                "Текст Текущей Вкладки",
                "Высота"
            };
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Настройка вкладок", "Отмена", null, списокВариантов);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Общий фон")
            {
                УстановитьПолучателя(СтильНастройки.Вкладка.ГрадиентФона.Лево);
            }
            else if (ответ == "Фон Текущей Вкладки")
            {
                УстановитьПолучателя(СтильНастройки.Вкладка.Цена.Фон);
            }
            else if (ответ == "Текст")
            {
                УстановитьПолучателя(СтильНастройки.Вкладка.Текст, "Текст Вкладки");
            }
            else if (ответ == "Текст Текущей Вкладки")
            {
                УстановитьПолучателя(СтильНастройки.Вкладка.Цена, "Текст Текущей Вкладки");
            }
            else if (ответ == "Высота")
            {
                ВводЧисла("ВкладкаВысота", (decimal)СтильНастройки.Вкладка.ВысотаПлитки);
            }
        }

        ICommand onВыборШапка;
        public ICommand OnВыборШапка => onВыборШапка ?? (onВыборШапка = new Command(ВыборШапка));

        /// <summary>
        /// Opens the button dialog for the table header or its content. The brush-related
        /// notifications are raised afterwards whatever the answer was.
        /// </summary>
        private async void ВыборШапка()
        {

            var списокВариантов = new string[]
            {
                "Шапка",
                "Содержание"
            };
            SQLiteBase.ClicKey();
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Режим отображения", "Отмена", null, списокВариантов);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Шапка")
            {
                УстановитьПолучателя(СтильНастройки.ШапкаТаблицы);
            }
            else if (ответ == "Содержание")
            {
                УстановитьПолучателя(СтильНастройки.СодержаниеТаблицы);
            }

            OnPropertyChanged("ВариантКисти");
            OnPropertyChanged("ЭтоГрадиент");
            OnPropertyChanged("ЭтоЦвет");
            OnPropertyChanged("ГрадиентТекущий");
        }

        public string ВкладкаОбщияСтраница { get; set; }

        ICommand onНажатиеОбщияСтраница;
        public ICommand OnНажатиеОбщияСтраница => onНажатиеОбщияСтраница ?? (onНажатиеОбщияСтраница = new Command(НажатиеОбщияСтраница));

        /// <summary>
        /// Selects the tab of the general settings page from the command parameter.
        /// </summary>
        private void НажатиеОбщияСтраница(object страница)
        {
            ВкладкаОбщияСтраница = страница as string;
            OnPropertyChanged("ВкладкаОбщияСтраница");
        }

        ICommand onВыборДляРедактированияОбщие;
        public ICommand OnВыборДляРедактированияОбщиеи => onВыборДляРедактированияОбщие ?? (onВыборДляРедактированияОбщие = new Command(ВыборДляРедактированияОбщие));

        /// <summary>
        /// General elements: background opens the gradient dialog, the three captions open the text
        /// dialog, and the three buttons open the button dialog.
        /// </summary>
        private async void ВыборДляРедактированияОбщие()
        {
            var списокВариантовГ = new string[]
            {
                "Фон",
                "Большая надпись",
                "Малая Надпись",
                "Описание",
                "Кнопка",
                "Кнопка Применить",
                "Кнопка Отменить"
            };
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Настройка общих элементов", "Отмена", null, списокВариантовГ);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Фон")
            {
                УстановитьПолучателя(СтильНастройки.ФормаГлавная.ГрадиентФона, "Общий фон");
            }
            else if (ответ == "Большая надпись")
            {
                УстановитьПолучателя(СтильНастройки.ФормаГлавная.Текст, "Большая надпись");
            }
            else if (ответ == "Малая Надпись")
            {
                УстановитьПолучателя(СтильНастройки.ФормаГлавная.Цена, "Малая Надпись");
            }
            else if (ответ == "Описание")
            {
                УстановитьПолучателя(СтильНастройки.ФормаГлавная.Описание, "Описание");
            }
            else if (ответ == "Кнопка")
            {
                УстановитьПолучателя(СтильНастройки.Кнопка);
            }
            else if (ответ == "Кнопка Применить")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаПрименить);
            }
            else if (ответ == "Кнопка Отменить")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаОтменить);
            }
        }

        ICommand onНастройкаКнопкиСкидка;
        public ICommand OnНастройкаКнопкиСкидка => onНастройкаКнопкиСкидка ?? (onНастройкаКнопкиСкидка = new Command(НастройкаКнопкиСкидка));

        /// <summary>
        /// Discount request settings: the button opens the button dialog, the code text opens the
        /// text dialog, and "Фон" opens the colour panel on the background of Описание.
        /// </summary>
        private async void НастройкаКнопкиСкидка()
        {
            var списокВариантовГ = new string[]
            {
                "Текст Код запроса",
                "Кнопка Запроса Кода Скидки",
                "Фон"
            };
            string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Настройка запроса кода скидки", "Отмена", null, списокВариантовГ);
            if (ответ == "Отмена")
            {
                return;
            }
            if (ответ == "Кнопка Запроса Кода Скидки")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаЗапросАкции);
            }
            else if (ответ == "Текст Код запроса")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаЗапросАкции.Цена, "Текст Код запроса");
            }
            else if (ответ == "Фон")
            {
                УстановитьПолучателя(СтильНастройки.КнопкаЗапросАкции.Описание.Фон);
            }
        }
        #endregion

        #region диалог ввода количества
        /// <summary>
        /// Keypad state: ПолеВводаКоличества names the field that OK writes to, Количество is the
        /// displayed value, and КоличествоЦелое accumulates the digits pressed.
        /// </summary>
        public string ПолеВводаКоличества { get; set; }
        private decimal количество;
        public decimal Количество
        {
            get { return количество; }
            set
            {

                SetProperty(ref количество, value);
            }
        }
        private uint количествоЦелое;
        public uint КоличествоЦелое
        {
            get { return количествоЦелое; }
            set
            {

                SetProperty(ref количествоЦелое, value);
            }
        }
        /// <summary>
        /// Opens the keypad for one field, showing its current value. Closing goes through
        /// НажатиеНаOK or НажатиеНаClose.
        /// </summary>
        private void ВводЧисла(string поле, decimal значение)
        {
            ПолеВводаКоличества = поле;
            Количество = значение;
            ПоказыватьКлавиатуру = true;
            OnPropertyChanged("Количество");
            OnPropertyChanged("ПоказыватьКлавиатуру");
        }

        /// <summary>
        /// Clears both the digit accumulator and the displayed value to 0.
        /// </summary>
        private void НажатиеНаС()
        {
            SQLiteBase.ClicKey();

            КоличествоЦелое = 0;
            Количество = 0;
        }
        /// <summary>
        /// Appends one digit in base 10. Example: 12 followed by 3 gives 12 * 10 + 3 = 123, which
        /// is also copied into Количество.
        /// </summary>
        private void НажатиеНаЦифру(uint цифра)
        {
            SQLiteBase.ClicKey();
            КоличествоЦелое = КоличествоЦелое * 10 + цифра;
            Количество = КоличествоЦелое;
        }

        public bool ПоказыватьКлавиатуру { get; set; }

        ICommand onClickKey;
        public ICommand OnClickKey => onClickKey ?? (onClickKey = new Command(НажатиеНаКнопкуЦифра));

        /// <summary>
        /// The command parameter must be a digit string such as "7"; anything uint.Parse cannot
        /// read throws here.
        /// </summary>
        private void НажатиеНаКнопкуЦифра(object цифра)
        {
            uint ц = uint.Parse(цифра as string);
            НажатиеНаЦифру(ц);
        }
        ICommand onClickС;
        public ICommand OnClickС => onClickС ?? (onClickС = new Command(НажатиеНаС));

        ICommand onClickClose;
        public ICommand OnClickClose => onClickClose ?? (onClickClose = new Command(НажатиеНаClose));

        ICommand onClickOK;
        public ICommand OnClickOK => onClickOK ?? (onClickOK = new Command(НажатиеНаOK));

        /// <summary>
        /// Writes Количество to the field named by ПолеВводаКоличества. The int casts truncate
        /// toward zero, for example 12.7 becomes 12. Button sizes go to the working button, tab
        /// height goes straight into the style, and channels go through the R, G and B setters
        /// followed by an HSV refresh. The keypad closes even for an unknown key.
        /// </summary>
        private void НажатиеНаOK()
        {
            SQLiteBase.ClicKey();
            if (ПолеВводаКоличества == "Скругление")
            {
                КнопкаТекущий.Скругление = (int)Количество;
                OnPropertyChanged("КнопкаТекущий");
            }
            else if (ПолеВводаКоличества == "Толщина")
            {
                КнопкаТекущий.ТолщинаРамки = (int)Количество;
                OnPropertyChanged("КнопкаТекущий");
            }
            else if (ПолеВводаКоличества == "Ширина")
            {
                КнопкаТекущий.ШиринаПлитки = (int)Количество;
                OnPropertyChanged("КнопкаТекущий");
            }
            else if (ПолеВводаКоличества == "Высота")
            {
                КнопкаТекущий.ВысотаПлитки = (int)Количество;
                OnPropertyChanged("КнопкаТекущий");
            }
            else if (ПолеВводаКоличества == "ВкладкаВысота")
            {
                СтильНастройки.Вкладка.ВысотаПлитки = (int)Количество;
                OnPropertyChanged("СтильНастройки");
            }
            else if (ПолеВводаКоличества == "Отступ")
            {
                КнопкаТекущий.Отступ = (int)Количество;
                OnPropertyChanged("КнопкаТекущий");
            }
            else if (ПолеВводаКоличества == "Красный")
            {
                ЦветТекущийR = (int)Количество;
                OnPropertyChanged("ЦветТекущий");
                ОбновитьПоказателиЦеныБезRGB();
            }
            else if (ПолеВводаКоличества == "Зеленый")
            {
                ЦветТекущийG = (int)Количество;
                OnPropertyChanged("ЦветТекущий");
                ОбновитьПоказателиЦеныБезRGB();
            }
            else if (ПолеВводаКоличества == "Синий")
            {
                ЦветТекущийB = (int)Количество;
                OnPropertyChanged("ЦветТекущий");
                ОбновитьПоказателиЦеныБезRGB();
            }
            ПоказыватьКлавиатуру = false;
            OnPropertyChanged("ПоказыватьКлавиатуру");
        }

        /// <summary>
        /// Closes the keypad without writing Количество anywhere.
        /// </summary>
        private void НажатиеНаClose()
        {
            SQLiteBase.ClicKey();
            ПоказыватьКлавиатуру = false;
            OnPropertyChanged("ПоказыватьКлавиатуру");
        }

        #endregion
    }
}

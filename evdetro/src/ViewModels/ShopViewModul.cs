using evdetro.Data;
using evdetro.Models;
using evdetro.Services;
using evdetro.CaldeLin.НастройкиГлавнойСтраницы;
using evdetro.Views;
using 
Шифрование0
;
using KlientDB;
using KlientDB.API;
using SaleDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using static KlientDB.API.SQLiteBase;
using ConnectSQLite = evdetro.Models.ConnectSQLite;
using ConnectParam = evdetro.Data.ConnectParam;
using SQLiteBase = evdetro.Services.SQLiteBase;
using ConstantSQLite = evdetro.Models.ConstantSQLite;
using Constant = evdetro.Data.Constant;

namespace evdetro.ViewModels
{
    public class ShopViewModul : BaseViewModel
    {

        /// <summary>
        /// Handler attached by the displaying page. ОтветНаОбновитьПартнеры invokes it on the main
        /// thread with two empty strings after replacing СписокПартнеров, and does nothing more
        /// while it is still null.
        /// </summary>
        public Событие ОбновитьЭлементы;
        /// <summary>
        /// Backing field for ВысотаСпискаСтатей, recalculated only when the article list arrives.
        /// </summary>
        private double высотаСпискаСтатей;

        private bool естьПартнеры;
        
        private string страницаМеню;
        Thread ОбновлениеСчетчиков;
        /// <summary>
        /// Created by ИнициализацияФоновая on a thread-pool thread, so it is null until that runs.
        /// Its Items become Новости in ПолученыНовсти, and НажатиеОтвет reuses it to repeat the
        /// news request.
        /// </summary>
        private НовостиWEB НовостиСвязь;
        private ObservableCollection<Новость> новости;
        /// <summary>
        /// Allocated in ИнициализацияФоновая rather than in the constructor, so it can still be
        /// null right after construction.
        /// </summary>
        public Stack<string> Родители;
        private Command onОПрограмме;
        /// <summary>
        /// Index of the news item on show; ОбновитьНовомти advances it and wraps it back to 0.
        /// </summary>
        private int позицияНовости;
        private int количествоКолонок;
        private Command onПолучитьКодСкидки;
        private Command onОткрытьПрофиль;
        private Command onОткрытьПрофильМеню;
        private Command onНазад;
        private Command onНаГлавную;
        private Command onОткрытьКорзину;
        private Command onСообщения;
        private Command onПоказыватьКодСкидки;
        private Command onПоиск;
        private Command onАктивныеЗаявки;
        private Command onСкрытьМенюПрофиля;
        private Command onИстория;
        private Command onСкрытьМенюПомощи;
        private Command onОткрытьМенюПомощи;
        /// <summary>
        /// Filled from the server answer in ПолученкодСкидки; it stays null until the first
        /// successful request.
        /// </summary>
        private string кодСкидки;
        private Command onМеню;
        private Command onМенюСтатья;
        private Command onМенюМероприятие;
        private Command onМенюПартнеры;
        private Command onНастройка;
        private Command onОткрытьСтраницу;
        private Command onОтвет;
        public ObservableCollection<Статьи> СтатьиПолитика { get; set; }

        /// <summary>
        /// Height for the article list, set by ОтветНаОбновить at 50 units per article; e.g. 7
        /// articles give 350 and an empty list gives 0.
        /// </summary>
        public double ВысотаСпискаСтатей
        {
            get
            {
                return высотаСпискаСтатей;
            }
            set
            {
                SetProperty(ref высотаСпискаСтатей, value);
            }
        }
        public ObservableCollection<Статьи> СписокСтатей { get; set; }
        public ObservableCollection<Партнеры> СписокПартнеров { get; set; }
        public ObservableCollection<evdetro.Мероприятия.Data.Мероприятия> СписокМероприятий { get; set; }
        /// <summary>
        /// The module flags in this group are fixed. ЕстьШапка, ЕстьМодульИнформации,
        /// ЕстьШапкаИИнформация, ЕстьМодуляСтатьи, ЕстьМодульОбращения and ЕстьМодульМероприятия
        /// always return true; БезШапка and ЕстьМодульТП always return false; ЕстьМодульЗадачи,
        /// ЕстьМодульНастройки and ЕстьМодульОбращенияЗадачи return ЭтоДизайн. None raises a
        /// change, so the view rereads them only if OnPropertyChanged is raised by name.
        /// </summary>
        public bool ЕстьШапка
        {
            get
            {
                return true;
            }
        }
        public bool БезШапка
        {
            get
            {
                return false ;
            }
        }
        public bool ЕстьМодульИнформации
        {
            get
            {
                return true;
            }
        }
        public bool ЕстьШапкаИИнформация
        {
            get
            {
                return true;
            }
        }
        public bool ЕстьМодуляСтатьи
        {
            get
            {
                return true;
            }
        }
        public bool ЕстьМодульОбращения
        {
            get
            {
                return true;
            }
        }
        public bool ЕстьМодульЗадачи
        {
            get
            {
                return ЭтоДизайн;
            }
        }
        public bool ЕстьМодульНастройки
        {
            get
            {
                return ЭтоДизайн;
            }
        }
        public bool ЕстьМодульТП
        {
            get
            {
                return false;
            }
        }
        public bool ЕстьМодульОбращенияЗадачи
        {
            get
            {
                return        ЭтоДизайн;
            }
        }
        public bool ЕстьМодульМероприятия
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Notifying flag kept in a backing field; unlike the stored Есть... flags further down, it
        /// is not read from settings.
        /// </summary>
        public bool ЕстьПартнеры
        {
            get { return естьПартнеры; }
            set
            {
                SetProperty(ref естьПартнеры, value);
            }
        }

        /// <summary>
        /// These two properties are exact complements: an empty ИДПодключения makes the first true,
        /// and any other value, null included, makes the second true, because string == and !=
        /// compare by value and null differs from "".
        /// </summary>
        public bool ЭтоЛичноеПриложение
        {
            get { return StartViewModel.ИДПодключения == ""; }
        }
        public bool ЭтоНеЛичноеПриложение
        {
            get { return StartViewModel.ИДПодключения != ""; }
        }
        /// <summary>
        /// Header texts are constants and never change at run time.
        /// </summary>
        public string Титул
        {
            get { return "МузТусовка"; }
        }
        public string Титул2
        {
            get { return "v104"; }
        }
        /// <summary>
        /// Each get builds a new ConstantSQLite and reads the key "НаименованиеИзбранное" with a
        /// literal second argument. Nothing caches the value, so after a save the new text shows
        /// once OnPropertyChanged("НаименованиеИзбранное") is raised, as ОтветНаПолучение does; the
        /// editable counterpart is НаименованиеИзбранное0.
        /// </summary>
        public string НаименованиеИзбранное
        {
            get
            {
                var s = new ConstantSQLite();
                return s.Получить("НаименованиеИзбранное", "О политике");
            }
        }
        /// <summary>
        /// Combines the stored flag with ЕстьМодульОбращения; since that module flag always returns
        /// true, the result is whatever ПолучитьБулево yields for "ОпцияОбращения".
        /// </summary>
        public bool ОпцияОбращения
        {
            get { return new ConstantSQLite().ПолучитьБулево("ОпцияОбращения", true) && ЕстьМодульОбращения; }
        }
        /// <summary>
        /// Like the other Опция... and Есть... getters that follow, this reads its key through a
        /// new ConstantSQLite on each access with true as the second argument. Saved changes reach
        /// the view only through the names raised in ОтветНаПолучение.
        /// </summary>
        public bool ОпцияОбсуждения
        {
            get { return new ConstantSQLite().ПолучитьБулево("ОпцияОбсуждения", true); }
        }
        public bool ОпцияНовости
        {
            get { return new ConstantSQLite().ПолучитьБулево("ОпцияНовости", true); }
        }
        public bool ОпцияИзбранное
        {
            get { return new ConstantSQLite().ПолучитьБулево("ОпцияИзбранное", true); }
        }
        public bool ЕстьПредзаказы
        {
            get { return new ConstantSQLite().ПолучитьБулево("ЕстьПредзаказы", true); }
        }
        public bool ЕстьМероприятия
        {
            get { return new ConstantSQLite().ПолучитьБулево("ЕстьМероприятия", true); }
        }
        public bool ЕстьБилеты
        {
            get { return new ConstantSQLite().ПолучитьБулево("ЕстьБилеты", true); }
        }
        /// <summary>
        /// The Наименование... getters follow the same pattern with a string literal as the second
        /// argument of Получить. Each one has a matching OnPropertyChanged in ОтветНаПолучение, and
        /// a new one must be added there too.
        /// </summary>
        public string НаименованиеПредзаказы
        {
            get
            {
                var s = new ConstantSQLite();
                return s.Получить("НаименованиеПредзаказы", "Предзаказы");
            }
        }
        public string НаименованиеОбращения
        {
            get
            {
                var s = new ConstantSQLite();
                return s.Получить("НаименованиеОбращения", "Ваши вопросы");
            }
        }
        public string НаименованиеОбсуждения
        {
            get
            {
                var s = new ConstantSQLite();
                return s.Получить("НаименованиеОбсуждения", "Обсуждения");
            }
        }
        public string НаименованиеМероприятия
        {
            get
            {
                var s = new ConstantSQLite();
                return s.Получить("НаименованиеМероприятия", "Мероприятия");
            }
        }
        public string НаименованиеБилеты
        {
            get
            {
                var s = new ConstantSQLite();
                return s.Получить("НаименованиеБилеты", "Билеты");
            }
        }
        /// <summary>
        /// Editable counterparts for the general-settings editor. СохранитьОбщиеНастройки writes
        /// them under the keys the read-only getters use; e.g. ОпцииОбращение goes to
        /// "ОпцияОбращения" and НаименованиеИзбранное0 to "НаименованиеИзбранное". They are plain
        /// auto properties and raise no change themselves.
        /// </summary>
        public string НаименованиеИзбранное0 { get; set; }
        /// <summary>
        /// Also refreshed from the store by ОтветНаПолучение after every save.
        /// </summary>
        public string НаименованиеАудитории { get; set; }
        public bool ОпцииОбращение { get; set; }
        public bool ОпцииОбсуждение { get; set; }
        public bool ОпцииНовость { get; set; }
        public bool ОпцииИзбранное { get; set; }
        /// <summary>
        /// Editable values saved by СохранитьОбщиеНастройки under "ЕстьСтатьяГлавная1" and
        /// "ЕстьСтатьяГлавная2"; the properties ending in 10 and 20 read those same keys back with
        /// false as the second argument.
        /// </summary>
        public bool ЕстьСтатьяГлавная1 { get; set; }
        public bool ЕстьСтатьяГлавная2 { get; set; }
        public bool ЕстьСтатьяГлавная10
        {
            get { return new ConstantSQLite().ПолучитьБулево("ЕстьСтатьяГлавная1", false); }
        }
        public bool ЕстьСтатьяГлавная20
        {
            get { return new ConstantSQLite().ПолучитьБулево("ЕстьСтатьяГлавная2", false); }
        }
        /// <summary>
        /// Texts saved under "ПредставлениеСтатьяГлавная1" and "ПредставлениеСтатьяГлавная2";
        /// ПредставлениеСтатьяГлавная10 and ПредставлениеСтатьяГлавная20 read them back.
        /// </summary>
        public string ПредставлениеСтатьяГлавная1 { get; set; }
        public string ПредставлениеСтатьяГлавная2 { get; set; }
        public string ПредставлениеСтатьяГлавная10
        {
            get
            {
                var s = new ConstantSQLite();
                return s.Получить("ПредставлениеСтатьяГлавная1", "");
            }
        }
        public string ПредставлениеСтатьяГлавная20
        {
            get
            {
                var s = new ConstantSQLite();
                return s.Получить("ПредставлениеСтатьяГлавная2", "");
            }
        }
        /// <summary>
        /// Ids of the chosen articles, set by РиветВыборГлавнойСтатьи1 and
        /// РиветВыборГлавнойСтатьи2. They are written to the store only when the general settings
        /// are saved; until then a choice lives in memory only.
        /// </summary>
        public string ИДСтатьяГлавная1 { get; set; }
        public string ИДСтатьяГлавная2 { get; set; }
        public string НаименованиеСтатьяГлавная1 { get; set; }
        public string НаименованиеСтатьяГлавная2 { get; set; }
        /// <summary>
        /// Copied from the static Models.Стиль.РежимПросмотра in ИнициализацияФоновая, which then
        /// resets that static to false. A later instance sees true only if the static is set again
        /// before its own initialization runs.
        /// </summary>
        public bool РежимПросмотра { get; set; }
        /// <summary>
        /// РежимНастройкиОбщие is set true when the settings popup opens and false by the hide and
        /// save actions. The hide and save paths raise the change; the popup path does not.
        /// </summary>
        public bool РежимНастройкиОбщие { get; set; }
        public bool РежимНастройки { get; set; }
        /// <summary>
        /// Shows the profile menu. ОткрытьПрофильМеню sets it true; СкрытьМенюПрофиля and the first
        /// step of НаУровеньВыше set it false. Being an auto property, every assignment is followed
        /// by an explicit OnPropertyChanged.
        /// </summary>
        public bool МенюКабинета { get; set; }
        /// <summary>
        /// An empty string means no menu page is open, and Выход and the "Скрыть меню" action clear
        /// it. Other actions set a page name such as "Меню опросов" or "МенюЗадачи". The
        /// constructor sets "" explicitly, and Выход treats any other value, null included, as an
        /// open menu.
        /// </summary>
        public string СтраницаМеню
        {
            get { return страницаМеню; }
            set
            {
                SetProperty(ref страницаМеню, value);
            }
        }
        /// <summary>
        /// Starts null, is created in ИнициализацияФоновая, then is replaced by НовостиСвязь.Items
        /// on every news answer.
        /// </summary>
        public ObservableCollection<Новость> Новости
        {
            get { return новости; }
            set
            {
                SetProperty(ref новости, value);
            }
        }
        /// <summary>
        /// Like every command in this class, it is created on first read through ??= and cached in
        /// its field, so the view keeps getting the same Command instance.
        /// </summary>
        public ICommand OnОПрограмме => onОПрограмме ??= new Command(ОПрограмме);
        private void ОПрограмме()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                LoginPage p = new LoginPage();
                Navigation.PushAsync(p);
            });
        }
        /// <summary>
        /// Counter texts filled from the stored "НовостиКоличество" and "ИзбранноеКоличество" by
        /// ИнициализацияФоновая and СбросОжидания.
        /// </summary>
        public string КоличествоНовостей { get; set; }
        public string КоличествоИзбранное { get; set; }
        /// <summary>
        /// Only НаГлавную sets it, to false; НаУровеньВыше raises its change without changing it.
        /// </summary>
        public bool ЭтоНеГлавнияСтраница { get; set; }
        public int ПозицияНовости
        {
            get { return позицияНовости; }
            set
            {
                SetProperty(ref позицияНовости, value);
            }
        }
        /// <summary>
        /// Setting the column count also sets the three flags, with at most one of them true. The
        /// values 1, 2 and 3 select КоличествоКолонок1, КоличествоКолонок2 and КоличествоКолонок3,
        /// while 0, 4 or a negative value leave all three false. The flags are plain auto
        /// properties, so their changes are raised by name at the end.
        /// </summary>
        public int КоличествоКолонок
        {
            get { return количествоКолонок; }
            set
            {
                SetProperty(ref количествоКолонок, value);
                // All flags are cleared first so a previous choice does not stay true; e.g. going
                // from 3 to 2 leaves only КоличествоКолонок2 set.
                КоличествоКолонок1 = false;
                КоличествоКолонок2 = false;
                КоличествоКолонок3 = false;
                if (количествоКолонок == 1)
                    КоличествоКолонок1 = true;
                if (количествоКолонок == 2)
                    КоличествоКолонок2 = true;
                if (количествоКолонок == 3)
                    КоличествоКолонок3 = true;
                OnPropertyChanged("КоличествоКолонок1");
                OnPropertyChanged("КоличествоКолонок2");
                OnPropertyChanged("КоличествоКолонок3");
            }
        }
        /// <summary>
        /// Initialized from СтильДанные in ИнициализацияФоновая, toggled by ПоказыватьКодСкидки and
        /// cleared by НаУровеньВыше.
        /// </summary>
        public bool ЗапросКодаАкцииНаГлавной { get; set; }
        public bool КоличествоКолонок1 { get; set; }
        public bool КоличествоКолонок2 { get; set; }
        public bool КоличествоКолонок3 { get; set; }
        public bool ВидимостьРекомендуем { get; set; }
        public bool ВидимостьНовости { get; set; }
        public bool ВидимостьКаталог { get; set; }
        public bool ВидимостьКонпкаСкидка { get; set; }

        /// <summary>
        /// Commands bound by the view, each built on first read and cached. OnНазад runs
        /// НаУровеньВыше and OnОткрытьКорзину runs ОткрытьКорзнину, so command and handler names do
        /// not always match.
        /// </summary>
        public ICommand OnПолучитьКодСкидки => onПолучитьКодСкидки ??= new Command(ПолучитьКодСкидки);
        public ICommand OnОткрытьПрофиль => onОткрытьПрофиль ??= new Command(ОткрытьПрофиль);
        public ICommand OnОткрытьПрофильМеню => onОткрытьПрофильМеню ??= new Command(ОткрытьПрофильМеню);
        public ICommand OnНазад => onНазад ??= new Command(НаУровеньВыше);
        public ICommand OnНаГлавную => onНаГлавную ??= new Command(НаГлавную);
        public ICommand OnОткрытьКорзину => onОткрытьКорзину ??= new Command(ОткрытьКорзнину);
        public ICommand OnОткрытьСообщения => onСообщения ??= new Command(ОткрытьСообщения);
        public ICommand OnПоказыватьКодСкидки => onПоказыватьКодСкидки ??= new Command(ПоказыватьКодСкидки);
        public ICommand OnПоиск => onПоиск ??= new Command(Поиск);
        public ICommand OnАктивныеЗаявки => onАктивныеЗаявки ??= new Command(НажатиеНаАктивныеЗаявки);
        public ICommand OnСкрытьМенюПрофиля => onСкрытьМенюПрофиля ??= new Command(СкрытьМенюПрофиля);
        public ICommand OnИстория => onИстория ??= new Command(НажатиеИстория);
        public ICommand OnСкрытьМенюПомощи => onСкрытьМенюПомощи ??= new Command(СкрытьМенюПомощь);
        public ICommand OnОткрытьМенюПомощи => onОткрытьМенюПомощи ??= new Command(ОткрытьМенюПомощи);

        /// <summary>
        /// Help menu visibility is a plain auto property, so both handlers raise "Менюпомощь" by
        /// name.
        /// </summary>
        private void ОткрытьМенюПомощи()
        {
            Менюпомощь = true;
            OnPropertyChanged("Менюпомощь");
        }
        private void СкрытьМенюПомощь()
        {
            Менюпомощь = false;
            OnPropertyChanged("Менюпомощь");
        }
        private void НажатиеИстория()
        {
        }
        /// <summary>
        /// SQLiteBase.ClicKey is called at the start of most user actions in this class, before any
        /// state changes.
        /// </summary>
        private void СкрытьМенюПрофиля()
        {
            SQLiteBase.ClicKey();
            МенюКабинета = false;
            OnPropertyChanged("МенюКабинета");
        }
        private void НажатиеНаАктивныеЗаявки()
        {
        }
        private void Поиск()
        {
        }
        /// <summary>
        /// Hides the base member with new, so binding through this type reaches this Выход; the
        /// cached field onВыход is declared outside this class.
        /// </summary>
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        /// <summary>
        /// Each press undoes one layer at a time. A busy state is cleared first, then an open menu
        /// page is closed, and only in the personal app (empty ИДПодключения) is confirmation
        /// asked. E.g. with IsBusy false and СтраницаМеню set to "Настройки", the first press
        /// clears the menu and a second press shows the question. With a non-empty ИДПодключения
        /// the final step does nothing.
        /// </summary>
        public async void Выход()
        {
            SQLiteBase.ClicKey();
            if (IsBusy)
            {
                IsBusy = false;
                return;
            }
            if (СтраницаМеню != "")
            {
                СтраницаМеню = "";
                return;
            }
            if (StartViewModel.ИДПодключения == "")
            {
                if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Вопрос", "Выйти из сервиса?", "Да", "Нет"))
                {
                    try
                    {
                        // Stops ОбновитьСчеткики0; the flag is static, so every instance's polling
                        // loop sees it.
                        СчетчикСтоп = true;
                    }
                    catch
                    {
                    }
                    // A survey kept by ОтветНаОпросВыход is shown once in place of leaving. It is
                    // cleared here, so the next confirmed exit goes on to the navigation step.
                    if (ОпросНаВыходе != null)
                    {
                        ОткрытьОпрос(ОпросНаВыходе, true);
                        ОпросНаВыходе = null;
                        return;
                    }
                    // Checked again because the ID may have changed while the awaited alert was
                    // open.
                    if (StartViewModel.ИДПодключения == "")
                    {
                        OnВозвратНаГлавную("", "");
                        StartViewModel.СчетчикПотока = 1000;
                        await Navigation.PopAsync();
                    }
                }
            }
        }
        /// <summary>
        /// Toggles the prompt and requests a code in both directions, so hiding the prompt also
        /// starts a server request.
        /// </summary>
        private void ПоказыватьКодСкидки()
        {
            ЗапросКодаАкцииНаГлавной = !ЗапросКодаАкцииНаГлавной;
            OnPropertyChanged("ЗапросКодаАкцииНаГлавной");
            ПолучитьКодСкидки();
        }
        /// <summary>
        /// Opens the messages page: in design mode the list page, otherwise MessagePage with an
        /// immediate Обновить. IsBusy guards against a second push while the first is pending. It
        /// is cleared by СбросОжидания when the child raises ВозвратНаГлавную, or by Выход and
        /// НаУровеньВыше; until then every guarded opener returns early.
        /// </summary>
        private void ОткрытьСообщения()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            if (Models.Стиль.РежимДизайна)
            {
                // The casts use as, so a page whose BindingContext is of another type yields null
                // and the handler subscription throws NullReferenceException.
                СписокОбратившихсяИзибирателейPage p = new evdetro.Views.СписокОбратившихсяИзибирателейPage();
                (p.BindingContext as СписокОбратившихсяИзбирателейViewModul).ВозвратНаГлавную += СбросОжидания;
                Navigation.PushAsync(p);
            }
            else
            {
                MessagePage p = new evdetro.Views.MessagePage();
                (p.BindingContext as MessageViewModel).ВозвратНаГлавную += СбросОжидания;
                (p.BindingContext as MessageViewModel).Обновить();
                Navigation.PushAsync(p);
            }
        }
        /// <summary>
        /// Same guarded pattern as ОткрытьСообщения; the article list is told to Обновить before it
        /// is pushed.
        /// </summary>
        private void ОткрытьСтатьи()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            СписокСтатейPage p = new evdetro.Views.СписокСтатейPage();
            (p.BindingContext as СписокСтатейViewModel).ВозвратНаГлавную += СбросОжидания;
            (p.BindingContext as СписокСтатейViewModel).Обновить();
            Navigation.PushAsync(p);
        }
        /// <summary>
        /// ОткрытьОбсуждения, ОткрытьОбсужденияПолитик, ОткрытьНовости and ОткрытьИзбранное follow
        /// the guarded pattern without calling Обновить before the push.
        /// </summary>
        private void ОткрытьОбсуждения()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            СписокОбсужденийPage p = new evdetro.Views.СписокОбсужденийPage();
            (p.BindingContext as СписокОбсужденийViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }
        private void ОткрытьОбсужденияПолитик()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            СписокОбсужденийПолитикPage p = new evdetro.Views.СписокОбсужденийПолитикPage();
            (p.BindingContext as СписокОбсужденийПолитикViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }
        private void ОткрытьНовости()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            НовостиPage p = new evdetro.Views.НовостиPage();
            (p.BindingContext as НовостиViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }
        private void ОткрытьИзбранное()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            ИзбранноеPage p = new evdetro.Views.ИзбранноеPage();
            (p.BindingContext as ИзбранноеViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }
        /// <summary>
        /// Shared return handler for child pages. It asks СтатьиWEB for the news count, then reads
        /// the stored "НовостиКоличество" and "ИзбранноеКоличество" through the main database and
        /// raises both counters before clearing IsBusy. The reads follow
        /// ПолучитьКоличествоНовостиТХТ directly, so they show whatever that call has stored by the
        /// time it returns. Both string parameters are ignored.
        /// </summary>
        private void СбросОжидания(string ответ, string ошибка)
        {
            СтатьиWEB ss = new СтатьиWEB();
            ss.ПолучитьКоличествоНовостиТХТ();
            var s = new ConstantSQLite(DataBase.database);
            // The (string)null cast picks the string overload of Получить, with null as its second
            // argument.
            КоличествоНовостей = s.Получить("НовостиКоличество", (string)null);
            КоличествоИзбранное = s.Получить("ИзбранноеКоличество", (string)null);
            OnPropertyChanged("КоличествоНовостей");
            OnPropertyChanged("КоличествоИзбранное");
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }
        private void ОткрытьКорзнину()
        {
        }
        /// <summary>
        /// Returns to the main view state and clears IsBusy without raising a change for it, unlike
        /// СбросОжидания.
        /// </summary>
        private void НаГлавную()
        {
            SQLiteBase.ClicKey();
            ЭтоНеГлавнияСтраница = false;
            OnPropertyChanged("ЭтоНеГлавнияСтраница");
            IsBusy = false;
        }
        /// <summary>
        /// Each call closes one layer in order: first the profile menu, then the discount code
        /// prompt. Only when neither is open does it clear IsBusy and raise ЭтоНеГлавнияСтраница.
        /// E.g. with both open, the first call closes the menu and a second call closes the prompt.
        /// </summary>
        public void НаУровеньВыше()
        {
            SQLiteBase.ClicKey();
            if (МенюКабинета)
            {
                МенюКабинета = false;
                OnPropertyChanged("МенюКабинета");
                return;
            }
            if (ЗапросКодаАкцииНаГлавной)
            {
                ЗапросКодаАкцииНаГлавной = false;
                OnPropertyChanged("ЗапросКодаАкцииНаГлавной");
                return;
            }
            IsBusy = false;
            OnPropertyChanged("ЭтоНеГлавнияСтраница");
        }
        /// <summary>
        /// Opens the profile page with the guarded pattern; "Профиль" in НажатиеМеню also routes
        /// here.
        /// </summary>
        private void ОткрытьПрофиль()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            ПрофильPage p = new evdetro.Views.ПрофильPage();
            (p.BindingContext as ПрофильViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }
        /// <summary>
        /// Opens the profile menu; it closes through СкрытьМенюПрофиля or НаУровеньВыше.
        /// </summary>
        private void ОткрытьПрофильМеню()
        {
            SQLiteBase.ClicKey();
            МенюКабинета = true;
            OnPropertyChanged("МенюКабинета");
        }
        /// <summary>
        /// Each request uses a new ConstantSQLite with its own subscription, so handlers do not
        /// pile up on a shared instance. The answer arrives in ПолученкодСкидки.
        /// </summary>
        private void ПолучитьКодСкидки()
        {
            SQLiteBase.ClicKey();
            var s = new ConstantSQLite(DataBase.database);
            s.Ответ += ПолученкодСкидки;
            s.ПолучитьКодСкидки();
        }
        public string КодСкидки
        {
            get { return кодСкидки; }
            set
            {
                SetProperty(ref кодСкидки, value);
            }
        }
        /// <summary>
        /// Any ошибка other than "" is shown in an alert queued to the main thread and leaves
        /// КодСкидки unchanged; null counts as an error too, since null differs from "". On success
        /// the answer replaces the code through SetProperty.
        /// </summary>
        private void ПолученкодСкидки(string ответ, string ошибка)
        {
            if (ошибка != "")
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Ошибка", ошибка, "Закрыть");
                });
                return;
            }
            КодСкидки = ответ;
        }

        public string ТорговаяМарка { get; set; }
        public string Должность { get; set; }
        public string Девиз { get; set; }

        /// <summary>
        /// First link of the startup chain: replaces СписокСтатей with a new collection built from
        /// ответ, sizes the list, then requests events with the same main-page filter. ошибка is
        /// not checked, and a null ответ makes the ObservableCollection constructor throw
        /// ArgumentNullException. IsBusy, set by the constructor, is cleared here, before events
        /// and partners have arrived.
        /// </summary>
        public void ОтветНаОбновить(List<Статьи> ответ, string ошибка, string ДатаОбновленияТХТ)
        {
            // A new collection replaces the instance the view may have bound at construction.
            // СписокСтатей is an auto property and raises no change, so the view sees the new list
            // only when it reads the property again.
            СписокСтатей = new ObservableCollection<Статьи>(ответ);
            ВысотаСпискаСтатей = СписокСтатей.Count * 50;

            // The filter string is built as "ГлавнаяСтраница=Да" and passed as the second argument
            // of UpDate, the same in all three links.
            var zz = new СправочникиWEB<Мероприятия.Data.Мероприятия>();
            zz.ОтветСписок += ОтветНаОбновитьМероприятия;
            string s = "";
            s += $"ГлавнаяСтраница=Да";
            zz.UpDate("", s, "");
            IsBusy = false;
        }

        /// <summary>
        /// Second link, virtual so a subclass can change it. It replaces СписокМероприятий and asks
        /// for partners, whose answer ends the chain.
        /// </summary>
        public virtual void ОтветНаОбновитьМероприятия(List<evdetro.Мероприятия.Data.Мероприятия> ответ, string ошибка, string ДатаОбновленияТХТ)
        {
            СписокМероприятий = new ObservableCollection<Мероприятия.Data.Мероприятия>(ответ);

            var zz = new СправочникиWEB<Партнеры>();
            zz.ОтветСписок += ОтветНаОбновитьПартнеры;
            string s = "";
            s += $"ГлавнаяСтраница=Да";
            zz.UpDate("", s, "");
        }
        /// <summary>
        /// Last link: replaces СписокПартнеров and notifies the page. ОбновитьЭлементы is read once
        /// inside the lock and again inside the main-thread lambda, and the invocation runs after
        /// the lock is released. Exceptions from scheduling are caught and dropped; an exception
        /// thrown later by the handler on the main thread is outside this try.
        /// </summary>
        public virtual void ОтветНаОбновитьПартнеры(List<Партнеры> ответ, string ошибка, string ДатаОбновленияТХТ)
        {
            // Until ShopPage has taken ОбновитьЭлементы, the page builds the tiles itself when it
            // takes it; the lock lets exactly one of the two build them.
            lock (this)
            {
                СписокПартнеров = new ObservableCollection<Партнеры>(ответ);
                if (ОбновитьЭлементы == null) return;
            }
            try
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ОбновитьЭлементы.Invoke("", "");
                });
            }
            catch (Exception ex)
            {

                
            }
           
        }
        /// <summary>
        /// The order of steps matters. IsBusy goes true, and the article and event collections
        /// exist before the article request starts, so the view binds to empty lists rather than
        /// null. The background initialization and the polling loop run on the thread pool
        /// alongside the rest of the constructor, so members they set, such as Новости and
        /// Родители, may still be null when it returns.
        /// </summary>
        public ShopViewModul()
        {
            IsBusy = true;
             СписокСтатей = new ObservableCollection<Статьи>();
            СписокМероприятий = new ObservableCollection<evdetro.Мероприятия.Data.Мероприятия>();
            var zz = new СправочникиWEB<Статьи>();
            zz.ОтветСписок += ОтветНаОбновить;
            string s = "";
            s += $"ГлавнаяСтраница=Да";
            zz.UpDate("", s, "");
            СтатьиПолитика = new ObservableCollection<Статьи>();

            // Holds the logo being edited. ОтветНаПолучение and "ОткрытьНастройки" copy
            // СтильДанные.ЛоготипTXT into it, and "СохранитьНасстройки" writes it back.
            КартинкаВыбора = new Data.Картинка();

            Task.Run(() => { ИнициализацияФоновая(); });
            // Any BaseViewModel sending "UpdateKartochka" through MessagingCenter makes this
            // instance refresh its sums on the thread pool; the subscription is registered with
            // this instance as subscriber.
            MessagingCenter.Subscribe<BaseViewModel>(this, "UpdateKartochka", (sender) =>
            {
                ОбновитьФорму();
            });
            MessagingCenter.Subscribe<BaseViewModel, string>(this, "UpdatePictury", async (sender, данные) => {
            });


            // One loop per instance, running until the static СчетчикСтоп is set; it blocks its
            // thread-pool thread with Thread.Sleep between checks.
            Task.Run(() => { ОбновитьСчеткики0(); });

            var s1 = new ConstantSQLite(DataBase.database);
            // Created in every mode, but subscribed and started only outside design mode.
            var t = new ConnectSQLite();
            // In design mode the license check never starts, and with it neither do the key and
            // survey requests that its callback makes.
            if (!Models.Стиль.РежимДизайна)
            {
                t.Ответ += ОтветНаПроверуЛицензии;
            t.ПроверкаЛицензииЭтап1();

        }

       
            СтраницаМеню = "";
            ТорговаяМарка = СтильДанные.ТорговаяМарка;
            Должность = СтильДанные.Должность;
            // Falls back to a fixed slogan when СтильДанные.Слоган is null or empty.
            Девиз = string.IsNullOrEmpty(СтильДанные.Слоган) ? "Сделаем мир лучше" : СтильДанные.Слоган;
        }

        

        /// <summary>
        /// Continues only when ошибка is "" or the specific connection-failure message; any other
        /// error, or null, stops here. The stored "КлючШ" then decides. If it is null or "", stage
        /// 1 of the key request starts. Otherwise stage 2 starts only when "КлючШ1" differs from
        /// it, and the survey is fetched, on this branch only, when ответ is "Этап 2" and ЭтоДизайн
        /// is false. E.g. with both keys equal and ответ "Этап 2", no key request is made but the
        /// survey is still requested.
        /// </summary>
        private void ОтветНаПроверуЛицензии(string ответ, string ошибка)
        {
            if (ошибка != "" && ошибка != "Невозможно соединиться с удаленным сервером")
                return;
            var s1 = new ConstantSQLite(DataBase.database);
            
            ConnectSQLite f = new ConnectSQLite();

                string datashKey = s1.Получить("КлючШ", (string)null);
                if (datashKey == "" || datashKey == null)
                {
                    f.Ответ += ОтветКлюсШ ;
                    f.ПолучитьКлючШЭтап1();
                       


                }
                else
                {
                    var datashKey1 = s1.Получить("КлючШ1", (string)null);
                    var f1 = new ConnectSQLite();
                    f1.Ответ += ОтветКлюсШ0;
                    if (datashKey1 != datashKey)
                    {

                        f1.ПолучитьКлючШЭтап2();
                    }
                
                if (ответ == "Этап 2" && !ЭтоДизайн)
                    {
                        ОпросWEB z = new ОпросWEB();
                        z.ОтветОпрос += ОтветНаОпрос;
                        z.ПолучитьАктивныйОпрос("0", "0", "");
                    }
                }
            


        }
        /// <summary>
        /// Only a non-null survey is handled, and on the main thread. A survey whose ИД equals the
        /// static ОпросViewModel.ИДПоследнегоОпроса is skipped, in every instance. A new one is
        /// recorded there and opened with page-closing enabled, and a second active-survey request
        /// is sent with the arguments "0" and "100"; its answer is kept as the exit survey.
        /// </summary>
        private void ОтветНаОпрос(Опрос опрос, string ошибка)
        {
            if (опрос != null)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (ОпросViewModel.ИДПоследнегоОпроса != опрос.ИД)
                    {
                        ОпросViewModel.ИДПоследнегоОпроса = опрос.ИД;
                        ОткрытьОпрос(опрос, true);
                        ОпросWEB z = new ОпросWEB();
                        z.ОтветОпрос += ОтветНаОпросВыход;
                        z.ПолучитьАктивныйОпрос("0", "100", "");
                    }
                });
            }
        }

        public bool ЕстьОшибка { get; set; }
        /// <summary>
        /// Starts a three-step chain on DataBase0: fetch connection parameters for
        /// StartViewModel.ИДПодключения, save the service ID, then fetch its style. IsBusy goes
        /// true at the start and is cleared only on the error path.
        /// </summary>
        void ПодключениеСервисаИД()
        {
            IsBusy = true;
            var t = new ConnectSQLite(DataBase0.database);
            t.Ответ += ОтветНаПодключениеСервиса;
            t.ПолучитьПараметрыСоединенияПоИД(StartViewModel.ИДПодключения);
        }
        public ConnectParam ТекущийСервис { get; set; }
        /// <summary>
        /// An error ("" means none) sets ЕстьОшибка and a text that starts with "ОШИБКА" and a line
        /// break, and ends the chain. Otherwise message is parsed into ТекущийСервис, whose Id is
        /// saved.
        /// </summary>
        private void ОтветНаПодключениеСервиса(string message, string error)
        {
            if (error != "")
            {
                ЕстьОшибка = true;
                ТекстОшибки = "ОШИБКА\n" + error;
                IsBusy = false;
                return;
            }
            ТекущийСервис = new ConnectParam(DataBase0.database, message);

            СохранитьИДСервиса(ТекущийСервис.Id);
        }

       

        /// <summary>
        /// Clears the base's dataBase and the static service style, writes the same ID under both
        /// "ИДТекущегоПодключения" and "ИДТекущейБазы", and asks for the style of ТекущийСервис.
        /// ТекущийСервис must already be set, as ОтветНаПодключениеСервиса ensures.
        /// </summary>
        private  void СохранитьИДСервиса(string ИД)
        {
            dataBase = null;
            Models.Стиль.СтильСервиса = null;
            var z = new ConstantSQLite(DataBase0.database);
            z.SaveItem("ИДТекущегоПодключения", ИД);
            z.SaveItem("ИДТекущейБазы", ИД);
            var t = new ConnectSQLite(DataBase0.database);
            t.Ответ += ОтветСтильПодключения;
            t.ПолучитьСтильПодключения(ТекущийСервис);
        }
        /// <summary>
        /// Unpacks the style data with Темы&lt;Data.Картинка&gt;.РаспаковатьДанные and hands it,
        /// with ТекущийСервис, to a new ПодтверждениеViewModel; error is not checked.
        /// </summary>
        private  void  ОтветСтильПодключения(string message, string error)
        {
            string s = Темы<Data.Картинка>.РаспаковатьДанные(message);
            ПодтверждениеViewModel zz = new ПодтверждениеViewModel();
            zz.Инициализировать(ТекущийСервис, s);
            IsBusy = true;
            MainThread.BeginInvokeOnMainThread(() =>
            {
            });
        }

        /// <summary>
        /// A survey with a null ИД is ignored, and the page is pushed modally. With
        /// ЗакрыватьСтраницу the answer event calls ЗакытьПослеОпроса, which pops the top page of
        /// the regular navigation stack, not the modal survey page. Both callers in this class pass
        /// true.
        /// </summary>
        private void ОткрытьОпрос(Опрос опрос, bool ЗакрыватьСтраницу)
        {
            if (опрос.ИД == null)
                return;
            ОпросPage p = new evdetro.Views.ОпросPage();
            (p.BindingContext as ОпросViewModel).Item = опрос;
            if (ЗакрыватьСтраницу)
                (p.BindingContext as ОпросViewModel).СобытиеОтвет += ЗакытьПослеОпроса;
            Navigation.PushModalAsync(p);

        }
        /// <summary>
        /// Ignores both arguments and queues the pop to the main thread.
        /// </summary>
        void ЗакытьПослеОпроса(string ответ, string ошибка)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                this.Navigation.PopAsync();
            });
        }
        public Опрос ОпросНаВыходе{ get; set; }
        /// <summary>
        /// Keeps the survey only when it has an ИД; Выход shows the kept one before leaving.
        /// </summary>
        private void ОтветНаОпросВыход(Опрос опрос, string ошибка)
        {
            if (опрос.ИД != null)
                ОпросНаВыходе = опрос;
        }
 

      
        public void ОтветКлюсШ(string ИмяСобытия, string Значение)
        {
        }
        public void ОтветКлюсШ0(string ИмяСобытия, string Значение)
        {
        }
        private void ОбновитьСчеткики()
        {
            
        }
        /// <summary>
        /// Static, so shared by every instance and every polling loop.
        /// </summary>
        public static int СчетчикМаркеров { get; set; }
        public static bool СчетчикСтоп { get; set; }
        /// <summary>
        /// The very first pass fetches at once, because 1000 - 0 is above 60. СчетчикSQ is 0 at
        /// every comparison, so the test reduces to the shared counter leaving the range -60..60,
        /// and after each fetch the loop waits until code elsewhere moves that counter outside it.
        /// Exceptions from the fetch steps are swallowed so the loop keeps running, and СчетчикСтоп
        /// is checked between steps so a stop takes effect after the current step.
        /// </summary>
        private void ОбновитьСчеткики0()
        {
            СчетчикСтоп = false;
            KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений = 1000;
            int СчетчикSQ = 0;
            while (true)
            {
                if (СчетчикСтоп)
                    break;

                if (KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений -
                    СчетчикSQ > 60 || KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений -
                    СчетчикSQ < -60)
                {
                    // Each fetch starts the minute again from 0, so a screen's 1000 always asks for the next one.
                    СчетчикSQ = KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений = 0;
                    if (СчетчикСтоп)
                        break;
                    try
                    {
                        // The steps run in order: the count, then sending deferred messages, then
                        // updating messages, then requesting statuses.
                        ОбновитьКоличествоСообщений();
                        // Raised after ОбновитьКоличествоСообщений has stored the new total in
                        // количествоСообщений; the getter formats it.
                        OnPropertyChanged("КоличествоСообщений");
                        СообщенияWEB ss = new СообщенияWEB();
                        ss.ОтправитьОтложенныеСообщения();
                        if (СчетчикСтоп)
                            break;
                        ss.ОбновитьСообщения(null, true);
                        if (СчетчикСтоп)
                            break;
                        ss.ЗапросСтатусыСообщений(true);
                        if (СчетчикСтоп)
                            break;
                    }
                    catch
                    {


                    }
                }
                Thread.Sleep(1000);

            }
        }


        /// <summary>
        /// Runs on a thread-pool thread. Outside view mode it makes sure the static service style
        /// exists and initializes it; outside design mode it also loads the theme text stored under
        /// "ДанныеТемы". It then sets Title, starts the news request and reads the news and
        /// favourites counts the same way СбросОжидания does.
        /// </summary>
        private void ИнициализацияФоновая()
        {

            КоличествоАктивныхЗаявок = "";
            КоличествоАкций = "";
            РежимПросмотра = Models.Стиль.РежимПросмотра;
            Родители = new Stack<string>();
            ConstantSQLite s = new ConstantSQLite(DataBase.database);
            if (!РежимПросмотра)
            {

                if (Models.Стиль.СтильСервиса == null)
                    Models.Стиль.СтильСервиса = new Стиль();
                Models.Стиль.СтильСервиса.Инициализировать();
                if (!ЭтоДизайн)
                    Models.Стиль.СтильСервиса.ЗагрузитьTXT(s.Получить("ДанныеТемы", (string)null));
            }
            // In settings mode a fixed suffix is appended to the connection title.
            if (Models.Стиль.РежимНастройки)
                Title = СтильДанные.ПодключениеЗаголовокНадпись + " : Внешний вид";
            else
                Title = СтильДанные.ПодключениеЗаголовокНадпись;

            OnPropertyChanged("СтильДанные");
            Новости = new ObservableCollection<Новость>();


            обновитьВидимость();
            НовостиСвязь = new НовостиWEB();
            // The view-mode value is handed to the news request, and the static is reset before
            // UPDate runs, so the reset happens whatever the request's outcome.
            НовостиСвязь.РежимПросмотра = РежимПросмотра;
            НовостиСвязь.Ответ += ПолученыНовсти;
            Models.Стиль.РежимПросмотра = false;
            НовостиСвязь.UPDate();


            
            ОбновитьСуммы();

            // Only the initial value comes from the style; later toggles stay in memory.
            ЗапросКодаАкцииНаГлавной = СтильДанные.ЗапросКодаАкцииНаГлавной;


            СтатьиWEB ss = new СтатьиWEB();
            ss.ПолучитьКоличествоНовостиТХТ();
            КоличествоНовостей = s.Получить("НовостиКоличество", (string)null);
            
                КоличествоИзбранное = s.Получить("ИзбранноеКоличество", (string)null);


         
            OnPropertyChanged("КоличествоНовостей");
            OnPropertyChanged("КоличествоИзбранное");


        }

        /// <summary>
        /// Reached through the "UpdateKartochka" message; runs ОбновитьСуммы on the thread pool.
        /// </summary>
        private void ОбновитьФорму()
        {
            Task.Run(() => { ОбновитьСуммы(); });
        }

        private void ОбновитьСуммы()
        {
        }
        public decimal СуммаКорзины { get; set; }

        /// <summary>
        /// Empty text for a zero total, otherwise the decimal's own ToString, which keeps its scale
        /// and uses the current culture; e.g. 12.50m gives "12.50" where the separator is a dot.
        /// СуммаКорзины raises no change, so this text is reread only when the view reads it again.
        /// </summary>
        public string СуммаКорзиныТХТ
        {
            get
            {
                if (СуммаКорзины == 0)
                {
                    return "";
                }
                else
                    return СуммаКорзины.ToString() ;
            }
        }


        /// <summary>
        /// Ignores both arguments: any answer stores "Да" under "НеПервыВход", after which
        /// ПервыйВход returns false.
        /// </summary>
        public void ПолученОтветПрофиль(string message, string error)
        {
            var z = new ConstantSQLite(DataBase.database);

              z.SaveItem("НеПервыВход", "Да");
            OnPropertyChanged("ПервыйВход");
        }

        /// <summary>
        /// Shared callback for both save actions and the settings popup; it ignores the result and
        /// always reloads the main settings from the server.
        /// </summary>
        void ОтветСохранения (string ответ, string ошибка)
        {
            ЗапроНаОбновление();

        }
        void ЗапроНаОбновление()
        {

            ConstantSQLite ww = new ConstantSQLite();
            ww.Ответ += ОтветНаПолучение;
           ww.ПолучитьОсновныеНастройки();
        }

        /// <summary>
        /// A non-empty Ошибка leaves everything as it was, and so does null, since null differs
        /// from "". On success it rereads НаименованиеАудитории, copies the current logo into
        /// КартинкаВыбора and leaves header editing. It then raises every store-backed property by
        /// name so their getters read the store again; a new store-backed property has to be added
        /// to this list.
        /// </summary>
        private void ОтветНаПолучение(string Ответ, string Ошибка)
        {
            if (Ошибка != "")
                return;
                var ss = new ConstantSQLite();
                НаименованиеАудитории = ss.Получить("НаименованиеАудитории", "");
                OnPropertyChanged("СтильДанные");
            КартинкаВыбора.КартинкаТХТ = СтильДанные.ЛоготипTXT;
                OnPropertyChanged("КартинкаВыбора");
                РедактированиеШапки = false;
                OnPropertyChanged("РедактированиеШапки");
                OnPropertyChanged("ТорговаяМарка");
                OnPropertyChanged("Должность");
                OnPropertyChanged("Девиз");
                OnPropertyChanged("ОпцияОбращения");
                OnPropertyChanged("ОпцияОбсуждения");
                OnPropertyChanged("ОпцияНовости");
                OnPropertyChanged("ОпцияИзбранное");
                OnPropertyChanged("НаименованиеИзбранное");

                OnPropertyChanged("ПредставлениеСтатьяГлавная10");
                OnPropertyChanged("ЕстьСтатьяГлавная10");
            OnPropertyChanged("ПредставлениеСтатьяГлавная20");
            OnPropertyChanged("ЕстьСтатьяГлавная20");

            OnPropertyChanged("ЕстьПредзаказы");
            OnPropertyChanged("ЕстьМероприятия");
            OnPropertyChanged("ЕстьБилеты");
            OnPropertyChanged("НаименованиеБилеты");
            OnPropertyChanged("НаименованиеПредзаказы");
            OnPropertyChanged("НаименованиеОбращения");
            OnPropertyChanged("НаименованиеОбсуждения");
            OnPropertyChanged("НаименованиеМероприятия");
        }



        /// <summary>
        /// Each preview gets a fresh GUID as its ID; the second argument is true outside design
        /// mode.
        /// </summary>
        private void ПросмотрЛоготипа()
        {
            КартинкаViewModel.ПоказатьКартинку(new Data.Картинка() { ID = Guid.NewGuid().ToString(), КартинкаТХТ = СтильДанные.ЛоготипTXT }, !ЭтоДизайн);
        }


        /// <summary>
        /// Opens the article list for picking the first main-page article. The pick arrives in
        /// РиветВыборГлавнойСтатьи1, and the return clears IsBusy through СбросОжидания.
        /// ВыборГлавнойСтатьи2 differs only in its callback.
        /// </summary>
        private void ВыборГлавнойСтатьи1()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            СписокСтатейPage p1 = new СписокСтатейPage();
            (p1.BindingContext as СписокСтатейViewModel).OnВыборСтатьи += РиветВыборГлавнойСтатьи1;
            (p1.BindingContext as СписокСтатейViewModel).ВозвратНаГлавную += СбросОжидания;
            (p1.BindingContext as СписокСтатейViewModel).Обновить();

            Navigation.PushAsync(p1);
        }
        /// <summary>
        /// A null article leaves the previous choice. Otherwise name and ID are kept in memory, and
        /// only the name change is raised. Nothing is written to the store until
        /// "СохранитьОбщиеНастройки".
        /// </summary>
        void РиветВыборГлавнойСтатьи1(Статьи статья, string ошибка)
        {
            if (статья != null)
            {
                НаименованиеСтатьяГлавная1 = статья.Наименование;

                ИДСтатьяГлавная1 = статья.Id;
                OnPropertyChanged("НаименованиеСтатьяГлавная1");
            }
        }
        private void ВыборГлавнойСтатьи2()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            СписокСтатейPage p1 = new СписокСтатейPage();
            (p1.BindingContext as СписокСтатейViewModel).OnВыборСтатьи += РиветВыборГлавнойСтатьи2;
            (p1.BindingContext as СписокСтатейViewModel).ВозвратНаГлавную += СбросОжидания;
            (p1.BindingContext as СписокСтатейViewModel).Обновить();
            Navigation.PushAsync(p1);
        }
       
        void РиветВыборГлавнойСтатьи2(Статьи статья, string ошибка)
        {
            if (статья != null)
            {
                НаименованиеСтатьяГлавная2 = статья.Наименование;

                ИДСтатьяГлавная2 = статья.Id;
                OnPropertyChanged("НаименованиеСтатьяГлавная2");
            }
        }




        /// <summary>
        /// The parameter is compared through as string, so a non-string or an unknown text runs no
        /// branch. Branches differ in their guards. Page openers such as "Виды оплат" and "Места"
        /// return early while IsBusy and then set it. "Контрагенты", "Заявки", "Возвраты", "Долги",
        /// "Обмен" and "Партнеры" push without touching IsBusy, though their СбросОжидания
        /// subscription still clears it on return.
        /// </summary>
        public ICommand OnМеню => onМеню ??= new Command<object>(НажатиеМеню);
        private async void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Виды оплат")
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                ВидыОплатPage p1 = new evdetro.Views.ВидыОплатPage();
                (p1.BindingContext as ВидыОплатViewModel).ВозвратНаГлавную += СбросОжидания;
                (p1.BindingContext as ВидыОплатViewModel).ВидыОплат = "";
                await Navigation.PushAsync(p1);
              
            }
            else if (параметр as string == "Места")
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                var p = new evdetro.Views.СписокМестаPage();
                (p.BindingContext as evdetro.Мероприятия.ViewModel.МестаСписокViewModel).ВозвратНаГлавную += СбросОжидания;

                await Navigation.PushAsync(p);

            }
            else if (параметр as string == "СписокМероприятий")
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                var p = new Мероприятия.View.СписокМероприятийPage();
                (p.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                (p.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).ПередОткрытием();
                await Navigation.PushAsync(p);

            }
            else if (параметр as string == "Статистика")
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                СтатистикаГлавнаяPage ss = new СтатистикаГлавнаяPage();
                (ss.BindingContext as evdetro.ViewModels.СтатистикаViewModel).ВозвратНаГлавную += СбросОжидания;
                (ss.BindingContext as evdetro.ViewModels.СтатистикаViewModel).Обновить();
                await Navigation.PushAsync(ss);


            }
            else if (параметр as string == "ВыборСтатьи1")
            {
                ВыборГлавнойСтатьи1();

            }
            else if (параметр as string == "ВыборСтатьи2")
            {
                ВыборГлавнойСтатьи2();

            }
            else if (параметр as string == "ОткрытьНастройки")
            {
                // In design mode header editing opens with a copy of the current logo; otherwise
                // the logo is only previewed.
                if (ЭтоДизайн)
                {
                    КартинкаВыбора.КартинкаТХТ = СтильДанные.ЛоготипTXT;
                    OnPropertyChanged("КартинкаВыбора");
                    РедактированиеШапки = true;
                    OnPropertyChanged("РедактированиеШапки");
                }
                else

                    ПросмотрЛоготипа();
            }
            else if (параметр as string == "РежимОбщиеНастройки")
            {
                // The popup is awaited, so СтраницаМеню is cleared only after it closes. Its save
                // reports through ОтветСохранения, which reloads the settings.
                РежимНастройкиОбщие = true;
                НастройкаГлавнойСтраницыPOP p1 = new evdetro.CaldeLin.НастройкиГлавнойСтраницы.НастройкаГлавнойСтраницыPOP();
                ((p1.BindingContext) as BaseViewModel).ВозвратНаГлавную += ОтветСохранения;
                await Navigation.ShowPopupAsync(p1);
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
            }
            else if (параметр as string == "СкрытьРежимНастройкиОбщие")
            {
                РежимНастройкиОбщие = false;
                OnPropertyChanged("РежимНастройкиОбщие");
            }
            else if (параметр as string == "Меню опросов")
            {
                СтраницаМеню = "Меню опросов";
                OnPropertyChanged("СтраницаМеню");
            }
            else if (параметр as string == "Скрыть меню")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
            }

            else if (параметр as string == "СохранитьОбщиеНастройки")
            {

                // Builds the settings list from the editable properties, pairing each with the key
                // its read-only getter uses, and saves it with the header texts and the current
                // logo. ОтветСохранения then reloads, so the getters show the stored values.
                РежимНастройкиОбщие = false;
                OnPropertyChanged("РежимНастройкиОбщие");
                List<Constant> s1 = new List<Constant>();


                s1.Add(new Constant() { Id = "ОпцияОбращения", ValueBool = ОпцииОбращение });
                s1.Add(new Constant() { Id = "ОпцияОбсуждения", ValueBool = ОпцииОбсуждение });
                s1.Add(new Constant() { Id = "ОпцияНовости", ValueBool = ОпцииНовость });
                s1.Add(new Constant() { Id = "ОпцияИзбранное", ValueBool = ОпцииИзбранное });
                s1.Add(new Constant() { Id = "НаименованиеИзбранное", Value = НаименованиеИзбранное0 });
                s1.Add(new Constant() { Id = "НаименованиеАудитории", Value = НаименованиеАудитории });

                s1.Add(new Constant() { Id = "ПредставлениеСтатьяГлавная1", Value = ПредставлениеСтатьяГлавная1 });
                s1.Add(new Constant() { Id = "ПредставлениеСтатьяГлавная2", Value = ПредставлениеСтатьяГлавная2 });
                s1.Add(new Constant() { Id = "ИДСтатьяГлавная1", Value = ИДСтатьяГлавная1 });
                s1.Add(new Constant() { Id = "ИДСтатьяГлавная2", Value = ИДСтатьяГлавная2 });
                s1.Add(new Constant() { Id = "НаименованиеСтатьяГлавная1", Value = НаименованиеСтатьяГлавная1 });
                s1.Add(new Constant() { Id = "НаименованиеСтатьяГлавная2", Value = НаименованиеСтатьяГлавная2 });
                s1.Add(new Constant() { Id = "ЕстьСтатьяГлавная1", ValueBool = ЕстьСтатьяГлавная1 });
                s1.Add(new Constant() { Id = "ЕстьСтатьяГлавная2", ValueBool = ЕстьСтатьяГлавная2 });


                ConstantSQLite zz = new ConstantSQLite();
                zz.Ответ += ОтветСохранения;
                zz.УстановитьОсновныеНастройки(ТорговаяМарка, Должность, Девиз, СтильДанные.ЛоготипTXT, s1);

            }
            else if (параметр as string == "СохранитьНасстройки")
            {
                // The picked logo and slogan are copied into СтильДанные before the save, and the
                // constants list is empty, so only the main settings are sent.
                СтильДанные.ЛоготипTXT = КартинкаВыбора.КартинкаТХТ;
                СтильДанные.ПодключениеОписаниеНадпись = Девиз;
                List<Constant> s1 = new List<Constant>();
                ConstantSQLite zz = new ConstantSQLite();
                zz.Ответ += ОтветСохранения;

                zz.УстановитьОсновныеНастройки(ТорговаяМарка, Должность, Девиз, КартинкаВыбора.КартинкаТХТ,s1);

            }
            else if (параметр as string == "Изменить псевдоним")
            {
                // The alias is stored locally under "ФИО" before the profile update is requested;
                // ПолученОтветПрофиль then marks the first login as done.
                SQLiteBase.ClicKey();

                var s = new ConstantSQLite(DataBase.database);

                s.SaveItem("ФИО", ФИО);

                s.Ответ += ПолученОтветПрофиль;
            
              
                s.УстановитьПрофиль();

            }

            else if (параметр as string == "Выбор логотипа")
            {
                НажатиеВыборКартинки();

            }
            else if (параметр as string == "Просмотр логотипа")
            {
                ПросмотрЛоготипа();

            }
            else if (параметр as string == "СкрытьРежимШапки")
            {

                РедактированиеШапки = false;
                OnPropertyChanged("РедактированиеШапки");
            }
            else if (параметр as string == "Профиль")
            {
                ОткрытьПрофиль();
            }
            else if (параметр as string == "ВашиВопросы")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                ОткрытьСообщения();
            }
            else if (параметр as string == "Обсуждения")
            {
                // In design mode the public discussions menu page is shown instead of opening the
                // list.
                if (ЭтоДизайн)
                    СтраницаМеню = "Публичные обсуждения";
                else
                    ОткрытьОбсуждения();

            }
            else if (параметр as string == "Настройки")
            {
                // Set through the notifying setter only; no extra raise follows here.
                СтраницаМеню = "Настройки";

            }

            else if (параметр as string == "СписокСтатей")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                ОткрытьСтатьи();
            }
            else if (параметр as string == "СписокЛицензий")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                ОткрытьЛицензии();
            }
            else if (параметр as string == "СписокЗапросовЛицензий")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                ОткрытьЗапросовЛицензий();
            }
            else if (параметр as string == "СписокПользователей")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                ОткрытьПользователей();
            }
            else if (параметр as string == "СписокВидовОпросов")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                ОткрытьВидыОпросов();
            }
            else if (параметр as string == "СписокОпросов")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                ОткрытьОпрос();
            }
            else if (параметр as string == "ОбсужденияПолитик")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                if (ЭтоДизайн)
                    ОткрытьОбсужденияПолитик();
                else
                    ОткрытьОбсуждения();
            }
            else if (параметр as string == "Задачи")
            {
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                ОткрытьЗадачи();
            }
            else if (параметр as string == "История Задачи")
            {
                // Opens the history page before clearing the menu, while "Задачи" clears the menu
                // first. Both open СписокЗадачPage and differ in ТолькоИстория.
                ОткрытьЗадачииИстория();
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
            }

            else if (параметр as string == "Открыть опции")
            {
                // Guarded like the other openers, and the menu page is cleared before the options
                // page is pushed.
                if (IsBusy)
                    return;
                IsBusy = true;
                СтраницаМеню = "";
                OnPropertyChanged("СтраницаМеню");
                ОпцииPage p2 = new evdetro.Views.ОпцииPage();
                (p2.BindingContext as ОпцииViewModel).ВозвратНаГлавную += СбросОжидания;

                Navigation.PushAsync(p2);
            }

            else if (параметр as string == "МенюЗадачи")
            {
                СтраницаМеню = "МенюЗадачи";
                OnPropertyChanged("СтраницаМеню");
            }

            else if (параметр as string == "Новости")
            {
                // Opens news and raises СтраницаМеню without changing it.
                ОткрытьНовости();
                OnPropertyChanged("СтраницаМеню");
            }

            else if (параметр as string == "Избранное")
            {
                ОткрытьИзбранное();
                OnPropertyChanged("СтраницаМеню");
            }

            else if (параметр as string == "Контрагенты")
            {
                var n = new evdetro.SaleModul.View.КонтрагентыPage();

                (n.BindingContext as evdetro.SaleModul.ViewModel.КонтрагентыViewModel).ВозвратНаГлавную += СбросОжидания;
              
                
                await Navigation.PushAsync(n);

            }
            else if (параметр as string == "Заявки")
            {
                // "Заявки" and "Возвраты" open the same journal page and differ only in its first
                // constructor argument, 0 or 1.
                var n = new evdetro.SaleModul.View.ЖурналЗаявокPage(0,null);

                (n.BindingContext as evdetro.SaleModul.ViewModel.ЖурналЗаявокViewModel).ВозвратНаГлавную += СбросОжидания;
                
                await Navigation.PushAsync(n);

            }
            else if (параметр as string == "Возвраты")
            {
                var n = new evdetro.SaleModul.View.ЖурналЗаявокPage(1, null);

                (n.BindingContext as evdetro.SaleModul.ViewModel.ЖурналЗаявокViewModel).ВозвратНаГлавную += СбросОжидания;

                await Navigation.PushAsync(n);

            }
            else if (параметр as string == "Долги")
            {
                // The report model is told to Обновить before the push.
                var n = new evdetro.SaleModul.View.OtchetPage();

                (n.BindingContext as evdetro.SaleModul.ViewModel.OtchetViewModel).ВозвратНаГлавную += СбросОжидания;
                
                (n.BindingContext as evdetro.SaleModul.ViewModel.OtchetViewModel).Обновить();
                await Navigation.PushAsync(n);

            }
            else if (параметр as string == "Обмен")
            {
                var n = new evdetro.SaleModul.View.ОбменPage();

                (n.BindingContext as evdetro.SaleModul.ViewModel.ОбменViewModel).ВозвратНаГлавную += СбросОжидания;
                await Navigation.PushAsync(n);

            }
            else if (параметр as string == "СписокБилетов")
            {
               
                // Ticket list: guarded, and started with ОбновитьДанныеСтарт before the push.
                if (IsBusy)
                    return;
                IsBusy = true;
                var n = new evdetro.Мероприятия.View.БилетыСписокОбщийPage();

                (n.BindingContext as evdetro.Мероприятия.ViewModel.БилетыСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                
                (n.BindingContext as evdetro.Мероприятия.ViewModel.БилетыСписокViewModel).ОбновитьДанныеСтарт();
                await Navigation.PushAsync(n);

            }
            else if (параметр as string == "Требуемые предзаказы")
            {
                // Reuses the events list page with grouping off and the request parameters
                // "ТолькоЛичные=Да", both set before ПередОткрытием is called.
                if (IsBusy)
                    return;
                IsBusy = true;
                var n = new evdetro.Мероприятия.View.СписокМероприятийPage();
                (n.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).БезГруппировок = true;
                (n.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).ПараметрыЗапроса = "ТолькоЛичные=Да";

                (n.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                (n.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).ПередОткрытием();
               
                await Navigation.PushAsync(n);

            }
            else if (параметр as string == "Партнеры")
            {
                var n = new evdetro.SaleModul.View.ПартинерыСписокPage();

                (n.BindingContext as evdetro.SaleModul.ViewModel.ПартнерыСписокViewModel).ВозвратНаГлавную += СбросОжидания;

                await Navigation.PushAsync(n);

            }


        }

        /// <summary>
        /// Opens the card for the given event, passing СбросОжидания as its return callback; a
        /// non-event object arrives as null through the as cast.
        /// </summary>
        public void ТребуемыеПредзаказы(object объект, string ошибка)
        {
            evdetro.Мероприятия.View.КарточкаМероприятияИзбирательPage.Открыть(объект as evdetro.Мероприятия.Data.Мероприятия, СбросОжидания);
        }

        public evdetro.Data.Картинка КартинкаВыбора { get; set; }
        /// <summary>
        /// Cancel, a closed sheet or any other answer does nothing. "Файл" goes to the file picker.
        /// "Фото" takes a picture with the argument 800 and stores the returned text as the logo
        /// being edited.
        /// </summary>
        private async void НажатиеВыборКартинки()
        {

            var skMsgResult = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Выберите действие", "Отмена", null, "Файл","Фото");
            if (skMsgResult == "Файл")
            {
                ВыборКартинки();

            }
            if (skMsgResult == "Фото")
            {

                var t = await evdetro.Models.Стиль.СнятьФото(800);
                ДобавитьКартинку(t);
                
            }

        }
        /// <summary>
        /// Only the edited copy changes; СтильДанные.ЛоготипTXT is updated when
        /// "СохранитьНасстройки" runs.
        /// </summary>
        private void ДобавитьКартинку (string s)
        {
            КартинкаВыбора.КартинкаТХТ = s;
            OnPropertyChanged("КартинкаВыбора");

        }
        /// <summary>
        /// Builds a per-platform type filter: the Android entry lists MIME types, the UWP entry
        /// file patterns and the iOS entry plain type names. Other platforms get no entry.
        /// </summary>
        private async void ВыборКартинки()
        {
                  var customFileType =
     new Xamarin.Essentials.FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                   {
                            {Xamarin.Essentials.DevicePlatform.iOS,new[] { "jpeg", "png"} },
                            {Xamarin.Essentials.DevicePlatform.Android, new[] { "image/jpeg", "image/png" } },
                            {Xamarin.Essentials.DevicePlatform.UWP, new[] { "*.jpg", "*.jpeg", "*.png" } }

                    });
                    var options = new Xamarin.Essentials.PickOptions
                    {

                        PickerTitle = "Wählen Sie eine oder mehrere Dateien aus",
                        FileTypes = customFileType
                    };
                await PickAndShow(options);
        }


        /// <summary>
        /// A picked file is accepted by its name ending, ignoring case (jpg, png, bmp or jpeg),
        /// then packed with Стиль.УпаковатьКартинку at 600 and shown. bmp is accepted here even
        /// though no picker filter lists it. E.g. "Logo.PNG" is added, while "logo.gif" is returned
        /// but not added. Any exception is caught and gives null.
        /// </summary>
        private async Task<Xamarin.Essentials.FileResult> PickAndShow(Xamarin.Essentials.PickOptions options)
        {
            try
            {
                var result = await Xamarin.Essentials.FilePicker.PickAsync(options);
                if (result != null)
                {
                        if (result.FileName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) ||
                            result.FileName.EndsWith("png", StringComparison.OrdinalIgnoreCase) ||
                            result.FileName.EndsWith("bmp", StringComparison.OrdinalIgnoreCase) ||
                            result.FileName.EndsWith("jpeg", StringComparison.OrdinalIgnoreCase))
                        {
                        ДобавитьКартинку(Стиль.УпаковатьКартинку(await result.OpenReadAsync(),600));
                    }

                }

                return result;
            }
            catch (Exception ex)
            {
                // The user canceled or something went wrong
            }

            return null;
        }

        /// <summary>
        /// Header edit mode: opened by "ОткрытьНастройки" in design mode, closed by
        /// "СкрытьРежимШапки" and after each settings reload.
        /// </summary>
        public  bool РедактированиеШапки { get; set; }
        /// <summary>
        /// Same page as ОткрытьЗадачииИстория, with ТолькоИстория false.
        /// </summary>
        private void ОткрытьЗадачи()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            СписокЗадачPage p = new evdetro.Views.СписокЗадачPage();
            (p.BindingContext as СписокЗадачViewModel).ТолькоИстория = false;
            (p.BindingContext as СписокЗадачViewModel).ВозвратНаГлавную += СбросОжидания;

            Navigation.PushAsync(p);
        }
        private void ОткрытьЗадачииИстория()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            СписокЗадачPage p = new evdetro.Views.СписокЗадачPage();
            (p.BindingContext as СписокЗадачViewModel).ТолькоИстория = true;
            (p.BindingContext as СписокЗадачViewModel).ВозвратНаГлавную += СбросОжидания;

            Navigation.PushAsync(p);
        }
        private void ОткрытьВидыОпросов()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            СписокВидовОпросовPage p = new evdetro.Views.СписокВидовОпросовPage();
            (p.BindingContext as СписокВидовОпросов).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }

        /// <summary>
        /// Overload without parameters: opens the survey list, unlike ОткрытьОпрос(Опрос, bool),
        /// which shows a single survey.
        /// </summary>
        private void ОткрытьОпрос()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            СписокОпросовPage p = new evdetro.Views.СписокОпросовPage();
            (p.BindingContext as СписокОпросовViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }

        /// <summary>
        /// Unlike the other openers it does not check IsBusy before setting it, so it opens even
        /// while busy.
        /// </summary>
        private void ОткрытьПользователей()
        {
            IsBusy = true;
            СписокПользователейPage p = new evdetro.Views.СписокПользователейPage(false);
            (p.BindingContext as СписокПользователейViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }
        /// <summary>
        /// Guarded opener that also calls SQLiteBase.ClicKey before building the page.
        /// </summary>
        private void ОткрытьЗапросовЛицензий()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            ЗвпросыЛицензийPage p = new ЗвпросыЛицензийPage();
            (p.BindingContext as ЗапросыЛицензийViewModul).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }

        /// <summary>
        /// Same guarded pattern as ОткрытьЗапросовЛицензий, for the license list.
        /// </summary>
        private void ОткрытьЛицензии()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            SQLiteBase.ClicKey();
            ЛицензииPage p = new ЛицензииPage();
            (p.BindingContext as ЛицензииViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(p);
        }
        /// <summary>
        /// Advances the shown news item and wraps at the end: with 3 items the index goes 0, 1, 2,
        /// 0. With a null list it does nothing; with an empty list the wrap test never matches, so
        /// the index just grows. It returns true in every case.
        /// </summary>
        private bool ОбновитьНовомти()
        {
            if (Новости == null)
                return true;

            if ((ПозицияНовости + 1) == Новости.Count)
                ПозицияНовости = 0;
            else
                ПозицияНовости++;

            return true;

        }
        /// <summary>
        /// The error is passed to ВывестиОшибку with the label "Новости", and the items are taken
        /// whatever the error.
        /// </summary>
        private void ПолученыНовсти(string ответ, string ошибка)
        {
            ВывестиОшибку(ошибка, "Новости");
            Новости = НовостиСвязь.Items;
            OnPropertyChanged("Новости");
            обновитьВидимость();
        }
        /// <summary>
        /// Raises the three visibility names so the view rereads them after news arrive.
        /// </summary>
        private void обновитьВидимость()
        {
            OnPropertyChanged("ВидимостьКаталог");
            OnPropertyChanged("ВидимостьНовости");
            OnPropertyChanged("ВидимостьРекомендуем");



        }

        private void ОбновитьКартинки0()
        {
        }

    private void ОбновитьКартинки()
    {
        }

        private void ПолученаНоменклатура(string ответ, string ошибка)
        {
        }
        public string  КоличествоАктивныхЗаявок{ get; set; }
        public string КоличествоОбсуждений
        {
            get
            {
                int k = 0;
                if (k == 0)
                    return "";
                else
                    return k.ToString();
            }
        }
        int количествоСообщений;
        /// <summary>
        /// Formats the count stored by ОбновитьКоличествоСообщений, with zero shown as an empty
        /// string; e.g. 0 gives "" and 15 gives "15".
        /// </summary>
        public string КоличествоСообщений
        {
            get
            {
                if (количествоСообщений == 0)
                    return "";
                else
                    return количествоСообщений.ToString();
            }
        }
        /// <summary>
        /// Adds two figures: the new-message count, taken only outside design mode, and a total
        /// that comes from the license statistics in design mode and from the server count
        /// otherwise. A text that int.Parse rejects leaves the total at 0; e.g. 3 new and "12" give
        /// 15, while 3 new and a non-numeric reply give 3. The result is stored without a change
        /// event; the polling loop raises "КоличествоСообщений" afterwards.
        /// </summary>
        public void ОбновитьКоличествоСообщений()
        {
            var ss = new СообщенияWEB();

            int ЧислоНовых = 0;
            if (StartViewModel.РежимДизайна == false)
                 ЧислоНовых = ss.СписокНовыхКоличество("");

            int КоличествоВсего=0;
            try
            {
                string способ = "";
                if (StartViewModel.РежимДизайна)
                    способ = new ЛицензииWEB().СтатистикаПоОбращениям();
                else
                    способ = ss.ПолучитьКоличествоСообщений();


                КоличествоВсего = int.Parse(способ);
            }
            catch 
            {

                
            }
            ЧислоНовых += КоличествоВсего;
            количествоСообщений = ЧислоНовых;

        }

        public string КоличествоАкций { get; set; }


        

        /// <summary>
        /// Reads the stored request count and raises it together with the message counter.
        /// </summary>
        private void ПолучитьКоличествоЗаявок(string ответ, string ошибка)
        {
            var ss = new ConstantSQLite(DataBase.database);
            КоличествоАктивныхЗаявок = ss.Получить("КоличествоАктивныхЗаявок", (string)null);

            OnPropertyChanged("КоличествоАктивныхЗаявок");
            OnPropertyChanged("КоличествоСообщений");
        }



     
        private void ОбновитьКартинки(string ответ, string ошибка)
        {
        }
        public ICommand OnМенюСтатья => onМенюСтатья ??= new Command<object>(МенюСтатья);
        /// <summary>
        /// A group opens the article list with the group as both owner and current group, refreshed
        /// before the push; a single article opens read-only. IsBusy is set without a guard and
        /// cleared by СбросОжидания. A parameter that is not Статьи makes the ЭтоГруппа access
        /// throw NullReferenceException.
        /// </summary>
        private void МенюСтатья(object данные)
        {
            IsBusy = true;

            if ((данные as Статьи).ЭтоГруппа)
            {
                evdetro.Views.СписокСтатейИзбирательPage p = new evdetro.Views.СписокСтатейИзбирательPage();
                (p.BindingContext as СписокСтатейViewModel).ГруппаВладелец = данные as Статьи;
                (p.BindingContext as СписокСтатейViewModel).ТекущаяГруппа = данные as Статьи;
                (p.BindingContext as СписокСтатейViewModel).ВозвратНаГлавную += СбросОжидания;
                (p.BindingContext as СписокСтатейViewModel).Обновить();
                Navigation.PushAsync(p);
            }
            else
            {

                evdetro.Views.СтатьяPage p = new evdetro.Views.СтатьяPage();
                (p.BindingContext as СтатьяViewModel).ТолькоПросмотр = true;
                (p.BindingContext as СтатьяViewModel).Item = данные as evdetro.Data.Статьи;
                (p.BindingContext as СтатьяViewModel).ВозвратНаГлавную += СбросОжидания;

                Navigation.PushAsync(p);
            }


        }

        public ICommand OnМенюМероприятие => onМенюМероприятие ??= new Command<object>(МенюСМероприятие);
        /// <summary>
        /// Same split as МенюСтатья, for events: a group opens the events list, and a single event
        /// opens its card read-only.
        /// </summary>
        private void МенюСМероприятие(object данные)
        {
            IsBusy = true;

            if ((данные as evdetro.Мероприятия.Data.Мероприятия).ЭтоГруппа)
            {
                evdetro.Мероприятия.View.СписокМероприятийPage p = new Мероприятия.View.СписокМероприятийPage();
                (p.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).ГруппаВладелец = данные as evdetro.Мероприятия.Data.Мероприятия;
                (p.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).ТекущаяГруппа = данные as evdetro.Мероприятия.Data.Мероприятия;
                (p.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                (p.BindingContext as evdetro.Мероприятия.ViewModel.МероприятияСписокViewModel).Обновить();
                Navigation.PushAsync(p);
            }
            else
            {

                evdetro.Мероприятия.View.КарточкаМероприятияPage p = new evdetro.Мероприятия.View.КарточкаМероприятияPage();
                (p.BindingContext as evdetro.Мероприятия.ViewModel.КарточкаМероприятияViewModel).ТолькоПросмотр = true;
                (p.BindingContext as evdetro.Мероприятия.ViewModel.КарточкаМероприятияViewModel).Item = данные as evdetro.Мероприятия.Data.Мероприятия;
                (p.BindingContext as evdetro.Мероприятия.ViewModel.КарточкаМероприятияViewModel).ВозвратНаГлавную += СбросОжидания;

                Navigation.PushAsync(p);



            }


        }


        public ICommand OnМенюПартнеры => onМенюПартнеры ??= new Command<object>(МенюПартнеры);
        /// <summary>
        /// Same split as МенюСтатья, for partners: a group opens the partner list, and a single
        /// partner opens its card read-only.
        /// </summary>
        private void МенюПартнеры(object данные)
        {
            IsBusy = true;

            if ((данные as evdetro.Data.Партнеры).ЭтоГруппа)
            {
                
                    evdetro.SaleModul.View.ПартинерыСписокPage p = new evdetro.SaleModul.View.ПартинерыСписокPage();
                    (p.BindingContext as evdetro.SaleModul.ViewModel.ПартнерыСписокViewModel).ГруппаВладелец = данные as evdetro.Data.Партнеры;
                    (p.BindingContext as evdetro.SaleModul.ViewModel.ПартнерыСписокViewModel).ТекущаяГруппа = данные as evdetro.Data.Партнеры;
                    (p.BindingContext as evdetro.SaleModul.ViewModel.ПартнерыСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                (p.BindingContext as evdetro.SaleModul.ViewModel.ПартнерыСписокViewModel).Обновить();
                Navigation.PushAsync(p);
            }
            else
            {

                evdetro.SaleModul.View.ПартнерыКарточкаИзбирательPage p = new evdetro.SaleModul.View.ПартнерыКарточкаИзбирательPage();
                (p.BindingContext as evdetro.SaleModul.ViewModel.ПартнерыКарточкаViewModel).ТолькоПросмотр = true;
                (p.BindingContext as evdetro.SaleModul.ViewModel.ПартнерыКарточкаViewModel).Item = данные as evdetro.Data.Партнеры;
                (p.BindingContext as evdetro.SaleModul.ViewModel.ПартнерыКарточкаViewModel).ВозвратНаГлавную += СбросОжидания;

                Navigation.PushAsync(p);



            }


        }


        public ICommand OnНастройка => onНастройка ??= new Command(НастройкаНажатие);
        /// <summary>
        /// Opens the appearance settings without an IsBusy guard and without a return handler.
        /// </summary>
        private void НастройкаНажатие()
        {
            SQLiteBase.ClicKey();
            var z = new НастройкиВнешнегоВидаPage();
            Navigation.PushAsync(z);
        }
        public ICommand OnОткрытьСтраницу => onОткрытьСтраницу ??= new Command<object>(ОткрытьСтраницу);
        private void ОткрытьСтраницу(object страница)
        {
           
        }
        public bool Менюпомощь { get; set; }
        public ICommand OnОтвет => onОтвет ??= new Command<object>(НажатиеОтвет);
        /// <summary>
        /// Any answer hides the question. "Да" also sets IsBusy and, unless ВидОшибки is
        /// "Номенклатура", repeats the news request through НовостиСвязь, which must already exist.
        /// </summary>
        private void НажатиеОтвет(object ответ)
        {
            
            if (ответ as string == "Да")
            {
                ПоказыватьВопрос = false;
                OnPropertyChanged("ПоказыватьВопрос");

                IsBusy = true;
                if (ВидОшибки != "Номенклатура")
                    НовостиСвязь.UPDate();

            }
            ПоказыватьВопрос = false;
            OnPropertyChanged("ПоказыватьВопрос");
        }
    

        /// <summary>
        /// A null value is stored as "", so after any assignment ПервыйВход's empty check sees ""
        /// rather than null.
        /// </summary>
        public string ФИО
        {
            get { return фио; }
            set
            {
                if (value == null)
                    value = "";
                SetProperty(ref фио, value);
            }
        }
        string фио;

        /// <summary>
        /// Returns false in design mode, or once "НеПервыВход" is "Да". Otherwise the getter fills
        /// an empty ФИО from the stored "ФИО" before returning true, so reading it has a side
        /// effect.
        /// </summary>
        public bool ПервыйВход
        {
            get
            {
                if (Models.Стиль.РежимДизайна)
                    return false;
                var s = new ConstantSQLite();
                if (s.Получить("НеПервыВход", (string)null) == "Да")
                    return false;
                if (ФИО == "" || ФИО == null)
                    ФИО = s.Получить("ФИО", (string)null);
                return true;
            }
        }
       public Статьи ТекущаяСтатья { get; set; }
        private Статьи выбраннаяСтатья;
            /// <summary>
            /// Setting a non-null article clears Выделен on the previous one, marks the new one and
            /// keeps it in ТекущаяСтатья. It then resets the backing field to null, so the getter
            /// returns null after every selection, and no change is raised in that branch. Setting
            /// null stores it and raises the change.
            /// </summary>
            public Статьи ВыбраннаяСтатья
        {           
            get
        {
          

            return выбраннаяСтатья;
          
        }
        set
        {
                if (value != null)
                {
                    if (ТекущаяСтатья!=null)
                    ТекущаяСтатья.Выделен = false;
                    ТекущаяСтатья = value;

                    выбраннаяСтатья = value;
                    выбраннаяСтатья.Выделен = true;
                    выбраннаяСтатья = null;
                }
                else
                {
                    выбраннаяСтатья = value;
            OnPropertyChanged("ВыбраннаяСтатья");
                }

        }
            }
    }
}

/*
 * Shows Сообщение items, either as the active list or, when ТолькоИстория is set, as an archive
 * between ДатаНачала and ДатаКонца, together with per-status and per-person counters and filter
 * flags. Обновить sends the last date string an answer returned, and ОтветНаОбновить merges the
 * answer into Список by Id and then recounts every counter over the whole list. The filter flags
 * live in static fields of Сообщение, so every instance shares them. Toggling a flag re-evaluates
 * item visibility on a background task. Cards open through ОткрытьКарточку or the "Создать" menu,
 * and their return requests a refresh through СчетчикОбновления.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB;
using KlientDB.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ConstantSQLite = evdetro.Models.ConstantSQLite;

namespace evdetro.ViewModels
{
    public class СписокЗадачViewModel : BaseViewModelСписок
    {
        public Thread ОбновлениеДанные;
        public Стиль СтильДанные
        {
            get { return (Стиль.СтильСервиса); }
        }
    
        #region свойства

        /// <summary>
        /// Uses the same select-then-clear pattern as a list tap. A non-null value unmarks the
        /// previous item, opens its card and marks it; the nested null assignment clears the field
        /// and raises the change, so the list selection resets.
        /// </summary>
        public Сообщение ВыбранныйСотрудник
        {

            get
            {
                return выбранныйСотрудник;
            }
            set
            {
                if (value != null)
                {
                    if (ТекущийЭлемент != null)
                    {
                        ТекущийЭлемент.Выделен = false;
                    }
                    ТекущийЭлемент = value;
                    ОткрытьКарточку();
                    выбранныйСотрудник = value;
                    ВыбранныйСотрудник.Выделен = true;
                    ВыбранныйСотрудник = null;
                    return;
                }
                выбранныйСотрудник = value;
                OnPropertyChanged("ВыбранныйСотрудник");

            }
        }

        /// <summary>
        /// Opens a КарточкаЗадачиPage for ТекущийЭлемент and passes ОснованиеЗадачи along, setting
        /// ОткрытоИзКарточкм when ОснованиеЗадачи is not null. IsBusy stays set until the card
        /// calls ВозвратНаФорму.
        /// </summary>
        internal void ОткрытьКарточку()
        {
            IsBusy = true;
            КарточкаЗадачиPage nCard = new КарточкаЗадачиPage();
            if(ОснованиеЗадачи != null)
            {
                (nCard.BindingContext as КарточкаЗадачиViewModel).ОткрытоИзКарточкм = true;
            }
            (nCard.BindingContext as КарточкаЗадачиViewModel).ОснованиеСообщения = ТекущийЭлемент;
            (nCard.BindingContext as КарточкаЗадачиViewModel).ОснованиеЗадачи = ОснованиеЗадачи;
            (nCard.BindingContext as КарточкаЗадачиViewModel).ВозвратНаГлавную += ВозвратНаФорму;
            Navigation.PushAsync(nCard);
        }
        /// <summary>
        /// Card return handler. It sets СчетчикОбновления to 4000, the same value the "Обновить"
        /// menu uses to request a refresh, and clears busy.
        /// </summary>
        private void ВозвратНаФорму (string ответ, string ошибка)
        {
            СчетчикОбновления = 4000;
            IsBusy = false;
        }

        public bool ЕстьОснование { get { return ОснованиеЗадачи != null; } }

        private Сообщение выбранныйСотрудник;

        private Сообщение основаниеЗадачи;

        /// <summary>
        /// Setting this also notifies ЕстьОснование, because that property is computed from this
        /// one. In active mode, Обновить passes it to СообщенияЗадачи.
        /// </summary>
        public Сообщение ОснованиеЗадачи
        {
            get { return основаниеЗадачи; }
            set { основаниеЗадачи = value;
                OnPropertyChanged("ЕстьОснование");
                OnPropertyChanged("ОснованиеЗадачи");
            }
        }

        public Сообщение ТекущийЭлемент { get; set; }

        public bool РежимОжидания { get; set; }

        private bool толькоИстория;
        /// <summary>
        /// Switching modes retitles the page and starts ОбновитьДанные on a background task. The
        /// constructor starts no load of its own.
        /// </summary>
        public bool ТолькоИстория
        {
            get { return толькоИстория; }
            set {  толькоИстория = value;
                if (толькоИстория)
                {
                    Title = "Задачи : История";
                }
                else
                {
                    Title = "Активные задачи";
                }
                OnPropertyChanged("ТолькоИстория");
                Task.Run(() => ОбновитьДанные()); }
        }
        public ObservableCollection<Сообщение> Список { get; set; }

        private DateTime датаНачала;
        private DateTime датаКонца;

        #endregion

        #region конструктор

        /// <summary>
        /// Clears all eight static filter flags of Сообщение, which resets them for anything else
        /// that reads those statics. The archive range defaults to one day before now until one day
        /// after: if now is 12:00 on day 10, the range runs from 12:00 on day 9 to 12:00 on day 11.
        /// </summary>
        public СписокЗадачViewModel()
        {
            ПроцедураОбновить = Обновить;
            Сообщение.ФлагЗадачиВам = false;
            Сообщение.ФлагЗадачиОтВас = false;
            Сообщение.ФлагНовые = false;
            Сообщение.ФлагРабочие = false;
            Сообщение.ФлагУточнить = false;
            Сообщение.ФлагВыполненые = false;
            Сообщение.ФлагНаДоработку = false;
            Сообщение.ФлагЗакрытые = false;
            датаНачала = DateTime.Now.AddDays(-1);
            датаКонца = DateTime.Now.AddDays(1);
            РежимОжидания = true;
            OnPropertyChanged("РежимОжидания");
            Список = new ObservableCollection<Сообщение>();
            IsBusy = true;
            
        }
        /// <summary>
        /// Holds the last non-empty date string from an answer and sends it with the next request;
        /// null means none yet. Changing either range bound resets it to null.
        /// </summary>
        private string ДатаОбновленияТХТ { get; set; }
        /// <summary>
        /// In history mode it calls the archive request with the date range; otherwise it calls the
        /// active request with ОснованиеЗадачи. Both requests carry ДатаОбновленияТХТ and answer
        /// into ОтветНаОбновить.
        /// </summary>
        public void Обновить()
        {
            СообщенияWEB Запрос = new СообщенияWEB();
            Запрос.ОтветСообщенияСДатой += ОтветНаОбновить;
            if (ТолькоИстория)
            {
                Запрос.СообщенияЗадачиАрхив(ДатаНачала, ДатаКонца, null, "", "", ДатаОбновленияТХТ);
            }
            else
            {
           Запрос.СообщенияЗадачи(ОснованиеЗадачи, null, "", "", ДатаОбновленияТХТ);
            }
        }

        /// <summary>
        /// Changing a range bound drops the remembered date and clears Список, so the next answer
        /// fills the list afresh, and then requests a refresh through the counter.
        /// </summary>
        public DateTime ДатаНачала { get { return датаНачала;} set { датаНачала = value; ДатаОбновленияТХТ = null; Список.Clear(); СчетчикОбновления = 4000; } }
        public DateTime ДатаКонца { get { return датаКонца; } set { датаКонца = value; ДатаОбновленияТХТ = null; Список.Clear(); СчетчикОбновления = 4000; } }

        public int КоличествоНовыеЗадачи { get; set; }
        public int КоличествоВРаботе { get; set; }
        public int КоличествоВГотовые { get; set; }
        public int КоличествоЗакрытые { get; set; }
        public int КоличествоВУточнение { get; set; }
        public int КоличествоТребуетсяДоработка { get; set; }
        public int КоличествоВам { get; set; }
        public int КоличествоОтВас { get; set; }
        /// <summary>
        /// Computed from Список on each read; ОтветНаОбновить raises its change notification
        /// explicitly.
        /// </summary>
        public int КоличествоВсе
        {
            get
            {
                return Список.Count;
            }
        }


        /// <summary>
        /// Adds one item to the counters. Адекватность picks at most one status counter: 0 goes to
        /// КоличествоНовыеЗадачи, 1 to КоличествоВРаботе, 2 to КоличествоВУточнение, 3 to
        /// КоличествоВГотовые, 4 or 10 to КоличествоЗакрытые, and 5 to
        /// КоличествоТребуетсяДоработка; any other value counts in none. Separately, author and
        /// executor are compared with the current user's Наименование, so an item the user both
        /// wrote and executes counts in both КоличествоОтВас and КоличествоВам.
        /// </summary>
        private void ДобавитьСтатистику(Сообщение сб)
        {
            if(сб.Адекватность == 0)
            {
                КоличествоНовыеЗадачи++;
            }
            if (сб.Адекватность == 3)
            {
                КоличествоВГотовые++;
            }
            if (сб.Адекватность == 1)
            {
                КоличествоВРаботе++;
            }
            if (сб.Адекватность == 2)
            {
                КоличествоВУточнение++;
            }
            if (сб.Адекватность == 10 || сб.Адекватность == 4)
            {
                КоличествоЗакрытые++;
            }
            if (сб.Адекватность == 5)
            {
                КоличествоТребуетсяДоработка++;
            }
            if (сб.АвторТХТ == MainViewModel.Пользователь.Наименование)
            {
                КоличествоОтВас++;
            }
            if (сб.Исполнитель == MainViewModel.Пользователь.Наименование)
            {
                КоличествоВам++;
            }
        }
        /// <summary>
        /// Mirrors ДобавитьСтатистику exactly. Calling it before a change and ДобавитьСтатистику
        /// after moves an item between counters: an item going from Адекватность 1 to 3 lowers
        /// КоличествоВРаботе by one and raises КоличествоВГотовые by one.
        /// </summary>
        private void ВычестьСтатистику(Сообщение сб)
        {
            if (сб.Адекватность == 0)
            {
                КоличествоНовыеЗадачи--;
            }
            if (сб.Адекватность == 3)
            {
                КоличествоВГотовые--;
            }
            if (сб.Адекватность == 1)
            {
                КоличествоВРаботе--;
            }
            if (сб.Адекватность == 2)
            {
                КоличествоВУточнение--;
            }
            if (сб.Адекватность == 10 || сб.Адекватность == 4)
            {
                КоличествоЗакрытые--;
            }
            if (сб.Адекватность == 5)
            {
                КоличествоТребуетсяДоработка--;
            }
            if (сб.АвторТХТ == MainViewModel.Пользователь.Наименование)
            {
                КоличествоОтВас--;
            }
            if (сб.Исполнитель == MainViewModel.Пользователь.Наименование)
            {
                КоличествоВам--;
            }
        }
        /// <summary>
        /// Merges an answer into Список, and a non-empty date string is remembered for the next
        /// request. An empty list is replaced by the whole answer. Otherwise each answered item is
        /// matched by Id: a match gets its Ответ and СтатусМодерации copied in place and its status
        /// picture refreshed, and an unmatched item is inserted at the top. Example: Список [A, B]
        /// with answer [B', C] gives [C, A, B], with B updated.
        /// </summary>
        public void ОтветНаОбновить(List<Сообщение> ответ, string дата, string ошибка)
        {

            if (дата != "")
            {
            ДатаОбновленияТХТ = дата;
            }
            if (Список.Count > 0)
            {
                OnPropertyChanged("Список");
            }
            
            ConstantSQLite константы = new ConstantSQLite();
            if (Список==null || Список.Count==0)
            {
                Список = new ObservableCollection<Сообщение>(ответ);
            }
            else
            if(ответ.Count > 0)
            {
                foreach (var Документ in ответ)
                {
                    bool Нашли = false;
                    foreach (var ДокументС in Список)
                    {
                        if(Документ.Id == ДокументС.Id)
                        {
                            Нашли = true;
                            ВычестьСтатистику(ДокументС);
                            ДокументС.Ответ = Документ.Ответ;
                            ДокументС.СтатусМодерации = Документ.СтатусМодерации;
                            ДобавитьСтатистику(ДокументС);
                            ДокументС.ОбновитьКартинкуСтатуса();
                            break;
                        }
                    }
                    if (!Нашли)
                    {
                       Список.Insert(0, Документ);
                        ДобавитьСтатистику(Документ);
                    }
                }
            }
            // The counters are then zeroed and rebuilt over the whole list, so after an answer
            // they match Список whatever the per-item adjustments above did.
            КоличествоНовыеЗадачи = 0;
            КоличествоВГотовые = 0;
            КоличествоЗакрытые = 0;
            КоличествоВРаботе = 0;
            КоличествоВУточнение = 0;
            КоличествоТребуетсяДоработка = 0;
            КоличествоВам = 0;
            КоличествоОтВас = 0;
            foreach (var Документ in Список)
            {
                ДобавитьСтатистику(Документ);
            }

            OnPropertyChanged("КоличествоНовыеЗадачи");
            OnPropertyChanged("КоличествоВГотовые");
            OnPropertyChanged("КоличествоЗакрытые");
            OnPropertyChanged("КоличествоВРаботе");
            OnPropertyChanged("КоличествоВУточнение");
            OnPropertyChanged("КоличествоТребуетсяДоработка");
            OnPropertyChanged("КоличествоВам");
            OnPropertyChanged("КоличествоОтВас");
            OnPropertyChanged("КоличествоВсе");
            OnPropertyChanged("Список");
            IsBusy = false;
           
        }

       /// <summary>
       /// Linear search by Id that returns the first match, or null when none matches.
       /// </summary>
       private Сообщение ПолучитьСообщение(ObservableCollection<Сообщение> списокДанных, string id)
        {
            foreach (var Документ in списокДанных )
            {
                if (Документ.Id == id)
                {
                    return Документ;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Sets busy and re-evaluates each item's visibility on a background task; busy is cleared
        /// when the pass ends.
        /// </summary>
        private void ОбновитьВидимостьСписка()
        {
            IsBusy = true;
            Task.Run(() => ОбновитьВидимостьСпискаФоново());
        }
        private void ОбновитьВидимостьСпискаФоново()
        {

            foreach (var Документ in Список )
            {
                Документ.ОбновитьВидимостьЗадача();
            }
           
            IsBusy = false;
        }

        #endregion

        #region Команды

        private Command onМеню;
        public ICommand OnМеню
        {
            get
            {
                return onМеню ?? (onМеню = new Command(НажатиеМеню));
            }
        }

        /// <summary>
        /// Dispatches on the button's string parameter. "Создать" opens a new card wired like
        /// ОткрытьКарточку, and "Обновить" requests a refresh through the counter. Each flag name
        /// toggles that filter and re-runs visibility. "Все" clears only the two person filters,
        /// ФлагЗадачиВам and ФлагЗадачиОтВас, and leaves the status filters unchanged.
        /// </summary>
        private void НажатиеМеню(object параметр)
        {

            if (параметр as string == "Создать")
            {
                IsBusy = true;
                КарточкаЗадачиPage nCard = new КарточкаЗадачиPage();
                (nCard.BindingContext as КарточкаЗадачиViewModel).ЭтоНовый = true;
                if (ОснованиеЗадачи != null)
                {
                    (nCard.BindingContext as КарточкаЗадачиViewModel).ОткрытоИзКарточкм = true;
                }
                (nCard.BindingContext as КарточкаЗадачиViewModel).ВозвратНаГлавную += ВозвратНаФорму;
                (nCard.BindingContext as КарточкаЗадачиViewModel).ОснованиеЗадачи = ОснованиеЗадачи;
                Navigation.PushAsync(nCard);

            }
            else if (параметр as string == "Обновить")
            {
                СчетчикОбновления = 4000;
                РежимОжидания = true;
                OnPropertyChanged("РежимОжидания");
            }
            else if (параметр as string == "ФлагНовые")
            {
                ФлагНовые = !ФлагНовые;
                ОбновитьВидимостьСписка();
            }
            else if (параметр as string == "ФлагРабочие")
            {
                ФлагРабочие = !ФлагРабочие;
                ОбновитьВидимостьСписка();
            }
            else if (параметр as string == "ФлагУточнить")
            {
                ФлагУточнить = !ФлагУточнить;
                ОбновитьВидимостьСписка();
            }
            else if (параметр as string == "ФлагВыполненые")
            {
                ФлагВыполненые = !ФлагВыполненые;
                ОбновитьВидимостьСписка();
            }
            else if (параметр as string == "ФлагНаДоработку")
            {
                ФлагНаДоработку = !ФлагНаДоработку;
                ОбновитьВидимостьСписка();
            }
            else if (параметр as string == "ФлагЗакрытые")
            {
                ФлагЗакрытые = !ФлагЗакрытые;
                ОбновитьВидимостьСписка();
            }
            else if (параметр as string == "Задачи Вам")
            {
                ФлагЗадачиВам = !ФлагЗадачиВам;
                ОбновитьВидимостьСписка();
            }
            else if (параметр as string == "Ваши задачи")
            {
                ФлагЗадачиОтВас = !ФлагЗадачиОтВас;
                ОбновитьВидимостьСписка();
            }
            else if (параметр as string == "Все")
            {
                 ФлагЗадачиВам = false;
                 ФлагЗадачиОтВас = false;
                 
                 ОбновитьВидимостьСписка();
              
            }
        }

       
        /// <summary>
        /// Each flag property is a view over a static field of Сообщение, so its value is shared
        /// across instances and outlives this view model; the setter notifies only this view
        /// model's bindings.
        /// </summary>
        public bool ФлагНовые { get { return Сообщение.ФлагНовые; } set { Сообщение.ФлагНовые = value; OnPropertyChanged("ФлагНовые"); } }
        public bool ФлагРабочие { get { return Сообщение.ФлагРабочие; } set { Сообщение.ФлагРабочие = value; OnPropertyChanged("ФлагРабочие"); } }
        public bool ФлагУточнить { get { return Сообщение.ФлагУточнить; } set { Сообщение.ФлагУточнить = value; OnPropertyChanged("ФлагУточнить"); } }
        public bool ФлагВыполненые { get { return Сообщение.ФлагВыполненые; } set { Сообщение.ФлагВыполненые = value; OnPropertyChanged("ФлагВыполненые"); } }
        public bool ФлагНаДоработку { get { return Сообщение.ФлагНаДоработку; } set { Сообщение.ФлагНаДоработку = value; OnPropertyChanged("ФлагНаДоработку"); } }
        public bool ФлагЗакрытые { get { return Сообщение.ФлагЗакрытые; } set { Сообщение.ФлагЗакрытые = value; OnPropertyChanged("ФлагЗакрытые"); } }
        public bool ФлагЗадачиВам { get { return Сообщение.ФлагЗадачиВам; } set { Сообщение.ФлагЗадачиВам = value; OnPropertyChanged("ФлагЗадачиВам"); } }
        public bool ФлагЗадачиОтВас { get { return Сообщение.ФлагЗадачиОтВас; } set { Сообщение.ФлагЗадачиОтВас = value; OnPropertyChanged("ФлагЗадачиОтВас"); } }

        #endregion
    }

}

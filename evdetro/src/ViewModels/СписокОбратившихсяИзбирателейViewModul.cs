/*
 * Holds the Лицензии records for this screen and keeps them in step with the answers from the
 * server. The constructor hands Обновить to the base as ПроцедураОбновить and starts
 * ОбновитьДанные on the thread pool. Обновить asks a new ЛицензииWEB for one page, and the answers
 * arrive in ОтветНаОбновить and ОтветИндексы. СписокДанных keeps every record received, while the
 * bound Список is either a copy of it or, after a filter toggle, the subset whose
 * ПоказыватьВСписке is true. Page choice, some menu commands and a return from the opened page all
 * set СчетчикОбновления to 1000000.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.ViewModels;
using evdetro.Views;
using KlientDB.API;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Страница = KlientDB.Страница;

namespace evdetro.ViewModels
{
    /// <summary>
    /// СписокДанных and Список hold the same Лицензии instances, so fields written in
    /// ОтветНаОбновить change the objects Список already contains without the collection being
    /// rebuilt.
    /// </summary>
    public class СписокОбратившихсяИзбирателейViewModul : BaseViewModelСписок
    {

        // команды
        private Command onМеню;

        // используется для возобновления формы со старыми данными
        public List<Лицензии> СписокДанных { get; set; }

        // формирование режимов отображения списка

        public ListView SSList { get; set; }
        public Стиль СтильДанные  // стили стали статическими
            {
            get { return Стиль.СтильСервиса; }
            }

        // отбор по ссылкам

        private string иДОбъекта;

       
        public string ИДОбъекта
        {
            get
            {
                return иДОбъекта;
            }
            set
            {
                SetProperty(ref иДОбъекта, value);
            }
        }
        public Лицензии ВыбранноеСообщение { get; set; }
        public Thread Поток0 { get; set; }
        /// <summary>
        /// The collections are created before the background load is queued, because
        /// ОтветНаОбновить inserts into СписокДанных and Список. The empty strings for ТекстОтбора,
        /// ДатаОбновленияТХТ and ВариантОтчета are what the first Обновить sends.
        /// </summary>
        public СписокОбратившихсяИзбирателейViewModul()
        {
            ПроцедураОбновить = Обновить;
            this.Список = new ObservableCollection<Лицензии>();
            СписокДанных = new List<Лицензии>();
            СписокСтраниц = new ObservableCollection<Страница>();
            РазмерСтраницы = 2000;
            РежимОжидания = true;
            ТекстОтбора = "";
            ДатаОбновленияТХТ = "";
            ВариантОтчета = "";

            // ОбновитьДанные runs off the calling thread, so the constructor returns before any
            // answer arrives; IsBusy is raised right after the task is queued.
            Task.Run(() => ОбновитьДанные());
            IsBusy = true;
        }

        private Лицензии selectedMessage;
        public Лицензии SelectedMessage
            {
            get => selectedMessage;
            set
            {
                SetProperty(ref selectedMessage, value);
                // обращения
                if (selectedMessage != null)
                    {
                    IsBusy = true;
                    ВыбранноеСообщение = selectedMessage;
                    // The opened page's BindingContext is expected to be a
                    // СписокОбращенийИзбирателяViewModel. Assigning its Item starts that model's
                    // own load. СбросОжидания is subscribed to its ВозвратНаГлавную so that this
                    // screen leaves its busy state when that page reports back.
                    ОбсужденияИзбирателяPage page = new ОбсужденияИзбирателяPage();

                    (page.BindingContext as СписокОбращенийИзбирателяViewModel).Item = ВыбранноеСообщение;
                    (page.BindingContext as СписокОбращенийИзбирателяViewModel).ВозвратНаГлавную += СбросОжидания;
                    Navigation.PushAsync(page);
                    // Clearing the backing field and raising both notifications resets the bound
                    // selection, so the tapped row does not stay selected and choosing it again
                    // passes through this setter once more.
                    selectedMessage = null;
                    OnPropertyChanged(nameof(ВыбранноеСообщение));
                    OnPropertyChanged(nameof(SelectedMessage));
                    }
            }
        }

        /// <summary>
        /// Matches the (ответ, ошибка) shape of ВозвратНаГлавную and ignores both arguments. It
        /// sets the same counter value as the menu reload and clears the IsBusy that
        /// SelectedMessage raised when the page was opened.
        /// </summary>
        private void СбросОжидания(string ответ, string ошибка)
            {
            СчетчикОбновления = 1000000;
            IsBusy = false;
            OnPropertyChanged(nameof(IsBusy));
            }

        public int КоличествоСписка { get; set; }
        public int РазмерСтраницы { get; set; }

        public Лицензии ТекущийЭлемент { get; set; }
        public bool РежимОжидания { get; set; }

        public ObservableCollection<Страница> СписокСтраниц { get; set; }

        public ObservableCollection<Лицензии> Список { get; set; }

        public int КоличествоЗакрытых { get; set; }
        public int КоличествоВРаботе { get; set; }
        public int КоличествоНовые { get; set; }

        private Страница текущаяСтраница;
        public Страница ТекущаяСтраница
            {
            get
                {
                return текущаяСтраница;
                }
            set
                {
                // Only a non-null page sets the counter. The menu reload and ОбновитьВариантОтчета
                // assign null here, so the next request goes without a page, and those callers set
                // the counter themselves.
                текущаяСтраница = value;
                if (ТекущаяСтраница != null)
                    {
                    СчетчикОбновления = 1000000;
                    }
                }
            }

        public string ТекстОтбора { get; set; }

        private string ДатаОбновленияТХТ { get; set; }
        /// <summary>
        /// Without a signed-in MainViewModel.Пользователь nothing is requested and the wait state
        /// stays as it is. Each call makes its own ЛицензииWEB and subscribes the handlers to it,
        /// so handlers never pile up on one shared service object. ДатаОбновленияТХТ is the date
        /// stored from the previous answer, or "" before the first one.
        /// </summary>
        public void Обновить()
            {
            if (MainViewModel.Пользователь == null)
                {
                return;
                }

            OnPropertyChanged(nameof(РежимОжидания));

            ЛицензииWEB sMessageService = new ЛицензииWEB();

            sMessageService.ОтветЛицензииСДатой += ОтветНаОбновить; ;
            sMessageService.СобытиеИндексы += ОтветИндексы;
            sMessageService.ОбратившиесяИзбиратели(ТекущаяСтраница, ВариантОтчета, ТекстОтбора, ДатаОбновленияТХТ);
            }
        /// <summary>
        /// Swaps in a whole new page collection and raises the notification, since the property
        /// itself is replaced rather than modified; ошибка is ignored.
        /// </summary>
        public void ОтветИндексы(List<Страница> ответ, string ошибка)
            {
            СписокСтраниц = new ObservableCollection<Страница>(ответ);
            OnPropertyChanged(nameof(СписокСтраниц));
            }

        public string ОбращенияНовые
        {
            get { return "0"; }
        }

        public string ОбращенияВРаботе
        {
            get { return "0"; }
        }

        public string ОбращенияАрхив
        {
            get { return "0"; }
        }

        /// <summary>
        /// //должна быть установлена переменная СписокДанных
        /// </summary>
        public void ПереместитьЛицензиюВНачалоСписка(Лицензии лицензия)
            {
            // Matches records by Id, not by reference. An unknown record goes to index 0 of both
            // lists. A known record at index 3 of СписокДанных and index 2 of Список goes through
            // RemoveAt(3), Insert(0) and then Move(2, 0). IndexOf returns -1 when filtering left
            // the record out of Список and 0 when it is already first; neither case moves
            // anything.
            Data.Лицензии l = СписокДанных.Find(p => p.Id == лицензия.Id);
            if (l == null) // Значит в списке нет такого элемента
                {
                СписокДанных.Insert(0, лицензия);
                Список.Insert(0, лицензия);
                return;
                }
            int pos = СписокДанных.IndexOf(l);
            СписокДанных.RemoveAt(pos);
            СписокДанных.Insert(0, l);
            pos = Список.IndexOf(l);
            if (pos > 0)
                {
                Список.Move(pos, 0);
                }
            }

        //Основные функции

        public static int Счетчик = 0;

        /// <summary>
        /// When СписокДанных is null or empty it takes the answer, and the three counters are
        /// recounted. Otherwise each answer record is moved to the front in answer order, so an
        /// answer [A, B] leaves B first and A second, and the counters are adjusted by state
        /// changes instead of recounted.
        /// </summary>
        public void ОтветНаОбновить(List<Лицензии> ответ, string дата, string ошибка)
            {
            // Stored first, so the next Обновить sends this date.
            ДатаОбновленияТХТ = дата;

            Счетчик = 0;
            if ((СписокДанных == null) || (СписокДанных.Count == 0))
                {
                // СписокДанных becomes the very list object passed as ответ, while Список gets its
                // own collection over the same records.
                СписокДанных = ответ;
                Список = new ObservableCollection<Лицензии>(СписокДанных);
                // Counts the records whose field is above zero: Архив values 0, 2 and 1 give
                // КоличествоЗакрытых = 2.
                КоличествоЗакрытых = ответ.Where(i => i.Архив > 0).Count();
                КоличествоВРаботе = ответ.Where(i => i.ВРаботе > 0).Count();
                КоличествоНовые = ответ.Where(i => i.Новые > 0).Count();
                OnPropertyChanged(nameof(Список));
                }
            else
                {
                foreach (Лицензии л in ответ)
                    {
                    ПереместитьЛицензиюВНачалоСписка(л);
                    // After the move, index 0 holds the stored instance rather than the one just
                    // received, so fields are copied onto the object the view already shows. A
                    // record new to the list was inserted itself; it is compared with a blank one,
                    // so its states count.
                    Лицензии bufЛицензии = ReferenceEquals(СписокДанных[0], л) ? new Лицензии() : СписокДанных[0];
                    bufЛицензии.АдекватностьДа = л.АдекватностьДа;
                    bufЛицензии.АдекватностьНет = л.АдекватностьНет;
                    // A counter moves only when a value goes from zero to non-zero or back. Stored
                    // Архив 0 with received 3 adds one, stored 2 with received 0 subtracts one,
                    // and stored 2 with received 3 changes nothing. The old value has to be
                    // compared before it is overwritten below.
                    if ((bufЛицензии.Архив == 0) && (л.Архив != 0))
                        {
                        КоличествоЗакрытых++;
                        }

                    if ((bufЛицензии.Архив != 0) && (л.Архив == 0))
                        {
                        КоличествоЗакрытых--;
                        }

                    bufЛицензии.Архив = л.Архив;

                    if ((bufЛицензии.ВРаботе == 0) && (л.ВРаботе != 0))
                        {
                        КоличествоВРаботе++;
                        }

                    if ((bufЛицензии.ВРаботе != 0) && (л.ВРаботе == 0))
                        {
                        КоличествоВРаботе--;
                        }

                    bufЛицензии.ВРаботе = л.ВРаботе;

                    if ((bufЛицензии.Новые == 0) && (л.Новые != 0))
                        {
                        КоличествоНовые++;
                        }

                    if ((bufЛицензии.Новые != 0) && (л.Новые == 0))
                        {
                        КоличествоНовые--;
                        }

                    bufЛицензии.Новые = л.Новые;
                    bufЛицензии.ДатаСвязи = л.ДатаСвязи;
                    bufЛицензии.ЕстьВложения = л.ЕстьВложения;

                    }
                }

            // The wait flags are cleared only here, after the answer has been merged; then every
            // counter and flag bound to the view is notified.
            IsBusy = false;
            РежимОжидания = false;

            OnPropertyChanged(nameof(КоличествоЗакрытых));
            OnPropertyChanged(nameof(КоличествоВРаботе));
            OnPropertyChanged(nameof(КоличествоНовые));

            OnPropertyChanged(nameof(ОбращенияНовые));
            OnPropertyChanged(nameof(РежимОжидания));
            OnPropertyChanged(nameof(ОбращенияВРаботе));
            OnPropertyChanged(nameof(ОбращенияАрхив));
            OnPropertyChanged(nameof(РежимОжидания));
            }

        // фильтры
        public bool ФильтрЗакрытые
        {
            // The three filters are static members of Лицензии, so their state is shared by all
            // instances of this view model rather than held per screen.
            get { return Лицензии.ФильтрАрхив; }
            set { Лицензии.ФильтрАрхив = value; }
        }

        public bool ФильтрВРаботе
        {
            get { return Лицензии.ФильтрВРаботе; }
            set { Лицензии.ФильтрВРаботе = value; }
        }

        public bool ФильтрНовыеОбращения
        {
            get { return Лицензии.ФильтрНовые; }
            set { Лицензии.ФильтрНовые = value; }
        }

        void ОбновитьВидимостьСписка()
            {
            // Rebuilds Список from the full СписокДанных, keeping records whose ПоказыватьВСписке
            // is true. A new collection is assigned and notified, so the view rebinds instead of
            // receiving item changes.
            Список = new ObservableCollection<Лицензии>(СписокДанных.Where(p => p.ПоказыватьВСписке).ToList());
            OnPropertyChanged(nameof(Список));
            }

        public string ВариантОтчета { get; set; }
        public ICommand OnМеню => onМеню ?? (onМеню = new Command(НажатиеМеню));

        /// <summary>
        /// The parameter is compared as a string, and a non-string or unknown value matches no
        /// branch and does nothing. "Обновить" drops the chosen page before setting the counter.
        /// Filter toggles flip the shared flag and re-filter the held records without a server
        /// request. The report keys all go through ОбновитьВариантОтчета.
        /// </summary>
        private void НажатиеМеню(object параметр)
            {
            if (параметр as string == "Обновить")
                {
                РежимОжидания = true;
                ТекущаяСтраница = null;
                OnPropertyChanged(nameof(РежимОжидания));
                СчетчикОбновления = 1000000;
                }
            else
            if (параметр as string == "ФильтрЗакрытые")
                {
                ФильтрЗакрытые = !ФильтрЗакрытые;
                OnPropertyChanged(nameof(ФильтрЗакрытые));
                ОбновитьВидимостьСписка();
                }
            else
            if (параметр as string == "ФильтрВРаботе")
                {
                ФильтрВРаботе = !ФильтрВРаботе;
                OnPropertyChanged(nameof(ФильтрВРаботе));
                ОбновитьВидимостьСписка();
                }
            else
            if (параметр as string == "ФильтрНовыеОбращения")
                {
                ФильтрНовыеОбращения = !ФильтрНовыеОбращения;
                OnPropertyChanged(nameof(ФильтрНовыеОбращения));
                ОбновитьВидимостьСписка();
                }
            else
            if (параметр as string=="Блок")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Блок0")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Действующие")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Архив")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Новые")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Активных0")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Активных1")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Активных3")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Активных7")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Активных14")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Активных30")
                {
                ОбновитьВариантОтчета(параметр as string);
                }
            else
            if (параметр as string == "Сбросить Отбор")
                {
                // After this, the next Обновить sends an empty ТекстОтбора.
                ТекстОтбора = "";
                OnPropertyChanged(nameof(ТекстОтбора));
                }
            }

        /// <summary>
        /// Choosing the variant that is already active clears it, so the same menu item switches a
        /// variant on and off. Any change drops the chosen page and the held list, so the reload
        /// answer becomes the whole list.
        /// </summary>
        private void ОбновитьВариантОтчета(string Вариант)
            {
            ТекущаяСтраница = null;
            СписокДанных.Clear();
            // With ВариантОтчета "Архив", choosing "Архив" gives "" and choosing "Новые" gives
            // "Новые".
            if (ВариантОтчета == Вариант)
                {
                ВариантОтчета = "";
                }
            else
                {
                ВариантОтчета = Вариант;
                }
            OnPropertyChanged(nameof(ВариантОтчета));
            РежимОжидания = true;
            OnPropertyChanged(nameof(РежимОжидания));
            СчетчикОбновления = 1000000;
            }

        }
}

/*
 * Drives one voter-appeal conversation: a parent message (ОснованиеСообщения) belonging to a
 * contractor (Item), its replies in СписокСообщенийПереписка, a form for sending a new message
 * with pictures, and archive actions on the parent. Setting Item fills the СообщениеПоручение
 * carrier and starts a background load. Setting ОснованиеСообщения reads, then overwrites, a
 * stored visit date that decides which replies are marked new. Обновить requests replies since the
 * previous response's date, and ОтветНаОбновить merges them by Id. Menu strings routed through
 * НажатиеМеню switch modes, set archive fields, archive the parent or open related pages.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Шифрование0;
using Xamarin.Forms;
using ConstantSQLite = evdetro.Models.ConstantSQLite;
using ConnectSQLite = evdetro.Models.ConnectSQLite;

namespace evdetro.ViewModels
{
    public class ОбращениеИзбирателяViewModel : BaseViewModelОбъект
    {
        public bool ОткрытоИзКарточкм { get; set; }

        internal Thread ПотокОбновить;

        /// <summary>
        /// Cut-off for marking replies new: a reply dated after it gets Новый set. If no stored
        /// date parses, it keeps its previous value, DateTime.MinValue on a fresh instance, and
        /// then every reply counts as new.
        /// </summary>
        public DateTime ДатаПоследненгоСеанса { get; set; }

        public ListView SSList { get; set; }
        Лицензии item;
        /// <summary>
        /// Setting null only stores it and raises the two notifications. A non-null value marks the
        /// model busy, points the carrier at the contractor with type "Поручение", sets
        /// СчетчикОбновления and starts a background load.
        /// </summary>
        public Лицензии Item { get { return item; } set { item = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("Основание");
                if (value != null)
                {
                    OnPropertyChanged("ОткрытоИзКарточкм");
                    IsBusy = true;
                    СообщениеПоручение.ИДКонтрагента = Item.Id;
                    СообщениеПоручение.ТипСообщения = "Поручение";
                    СчетчикОбновления = 40000;
                    ОбновитьФоново();
                }
            } }

        public bool РежимМеню { get; set; }

        public Стиль СтильДанные
        {
            get { return Стиль.СтильСервиса; }
        }

        string иДОбъекта;
        public string ИДОбъекта { get { return иДОбъекта; } set { SetProperty(ref иДОбъекта, value); try { } catch { } }
        }

        public Сообщение Основание
        {
            get { return ОснованиеСообщения; }
        }

        /// <summary>
        /// Chooses the tile style from the parent message. With an empty or null type it is Элемент
        /// when the current user is the author or executor, otherwise Группа. "Входящие" gives
        /// Группа, any other type gives Элемент, and no parent gives Элемент.
        /// </summary>
        public СтильПлитка СтильПлитки
        {
            get
            {
                if (основаниеСообщения != null)
                {
                    if (основаниеСообщения.ТипСообщения == "" || основаниеСообщения.ТипСообщения == null)
                    {
                        if (основаниеСообщения.АвторТХТ == MainViewModel.Пользователь.Наименование)
                            return Стиль.СтильСервиса.Элемент;
                        if (основаниеСообщения.Исполнитель == MainViewModel.Пользователь.Наименование)
                            return Стиль.СтильСервиса.Элемент;
                        return Стиль.СтильСервиса.Группа;
                    }
                    else if (основаниеСообщения.ТипСообщения == "Входящие")
                        return Стиль.СтильСервиса.Группа;
                    else
                        return Стиль.СтильСервиса.Элемент;
                }
                return Стиль.СтильСервиса.Элемент;
            }
        }
        Сообщение основаниеСообщения;
        /// <summary>
        /// Setting null only clears the field with no notifications. A non-null parent sets
        /// ИДКарточки, loads the visit cut-off, copies Id, adequacy and action into the carrier
        /// used by archive requests, and reloads the pictures.
        /// </summary>
        public Сообщение ОснованиеСообщения
        {
            get { return основаниеСообщения; }
            set
            {
                основаниеСообщения = value;
                if (основаниеСообщения != null)
                {
                    ИДКарточки = основаниеСообщения.Id;
                    OnPropertyChanged("СтильПлитки");
                    ConstantSQLite мс = new ConstantSQLite();
                    // The previous visit's date is read before it is overwritten below. Swapping
                    // the two steps would put the cut-off at the current time, so replies dated
                    // earlier would not be marked new.
                    string дата = мс.GetItem("date" + основаниеСообщения.Id);
                    try
                    {
                        ДатаПоследненгоСеанса = DateTime.Parse(дата);
                    }
                    catch { }
                    СообщениеПоручение.ИДОбъекта = основаниеСообщения.Id;
                    СообщениеПоручение.ТипСообщения = "Поручение";
                    СообщениеПоручение.Адекватность = основаниеСообщения.Адекватность;
                    СообщениеПоручение.Действие = основаниеСообщения.Действие;
                    // Stores this visit's time as the next cut-off, keyed by the parent Id. It is
                    // written with DateTime.Now.ToString and read back with DateTime.Parse, both
                    // in the current culture.
                    мс.SaveItem("date" + основаниеСообщения.Id, DateTime.Now.ToString());
                    OnPropertyChanged("Основание");
                    ВостановитьКартинки();
                }
            }
        }

        string типОбъекта;
        public string ТипОбъекта { get { return типОбъекта; } set { SetProperty(ref типОбъекта, value); } }

        string наименованиеОбъекта;
        public string НаименованиеОбъекта { get { return наименованиеОбъекта; } set { SetProperty(ref наименованиеОбъекта, value); } }

        public bool ПоказатьМеню { get; set; }

        public Сообщение ВыбранноеСообщение { get; set; }
        Сообщение selectedMessage0;

        public ОбращениеИзбирателяViewModel()
        {
            

            СписокКартинок = new ObservableCollection<Картинка>();
            СообщенияWEB см = new СообщенияWEB();
            СписокСообщений = new List<Сообщение>();
            СписокСообщенийПереписка = new ObservableCollection<Сообщение>();
            ИДОбъекта = "";
            НаименованиеОбъекта = "";
            ТипОбъекта = "";
            РежимНовогоВопроса = "Вопрос";
            СообщениеПоручение = new Сообщение();


            ПроцедураОтправить = НажатьОтправить0;
            ПроцедураОбновить = Обновить;
        }

        private async void ОткрытьМедиа()
        {
            await ВыбранноеСообщение.ПросмотрМедиа();
        }

        /// <summary>
        /// Tap handler. The tapped message is kept in ВыбранноеСообщение and the selection is
        /// cleared so the same row can be tapped again. For type "Поручения", a null picture list
        /// opens the task card, a non-empty list shows the menu, and an empty list opens media. Any
        /// other type opens media directly.
        /// </summary>
        public Сообщение SelectedMessage0
        {
            get { return selectedMessage0; }
            set
            {
                SetProperty(ref selectedMessage0, value);
                if (SelectedMessage0 != null)
                {
                    ВыбранноеСообщение = SelectedMessage0;
                    OnPropertyChanged("ВыбранноеСообщение");
                    selectedMessage0 = null;
                    OnPropertyChanged("SelectedMessage0");
                    if (ВыбранноеСообщение.ТипСообщения == "Поручения")
                    {
                        if (ВыбранноеСообщение.СписокКартинок == null)
                        {
                            ОткрытьКарточкуЗадачи();
                            return;
                        }
                        else if(ВыбранноеСообщение.СписокКартинок.Count!=0)
                        {
                            ПоказатьМеню = true;
                            OnPropertyChanged("ПоказатьМеню");
                            return;
                        }
                        else
                        {
                            ОткрытьМедиа();
                            return;
                        }
                        
                    }
                    ОткрытьМедиа();
                }
            }
        }
        Command onМеню;
        public ICommand OnМеню
        {
            get
            {
                if (onМеню == null)
                {
                    onМеню = new Command(НажатиеМеню);
                }
                return onМеню;
            }
        }
        
        /// <summary>
        /// Dispatches on the parameter string. A parameter matching no branch does nothing.
        /// </summary>
        private async void НажатиеМеню(object параметр)
        {
            if ((параметр as string) == "Вопрос")
            {
                РежимНовогоВопроса = "Ввод";
                OnPropertyChanged("РежимНовогоВопроса");
            }
            else if ((параметр as string) == "Просмотр")
            {
                // Removes the highlight, shows the selected picture, then clears the selection.
                selectedКартинка.Выделен = false;
                OnPropertyChanged("SelectedКартинка");
                КартинкаViewModel.ПоказатьКартинку(selectedКартинка, false);
                SelectedКартинка = null;
                OnPropertyChanged("SelectedКартинка");
            }
            else if ((параметр as string) == "ОткрытьИзибирателя")
            {
                IsBusy = true;
                КарточкаИзбирателяPage стр = new КарточкаИзбирателяPage();
                (стр.BindingContext as КарточкаИзбирателяViewModel).Item = Item;
                (стр.BindingContext as КарточкаИзбирателяViewModel).ИДItem = Item.Id;
                (стр.BindingContext as КарточкаИзбирателяViewModel).ВозвратНаГлавную += СбросОжидания;
                Navigation.PushAsync(стр);
            }
            else if ((параметр as string) == "СписокЗадач")
            {
                IsBusy = true;
                СписокЗадачPage стр = new СписокЗадачPage();
                (стр.BindingContext as СписокЗадачViewModel).ОснованиеЗадачи = ОснованиеСообщения;
                (стр.BindingContext as СписокЗадачViewModel).ВозвратНаГлавную += СбросОжидания;
                (стр.BindingContext as СписокЗадачViewModel).ТолькоИстория = false;
                await Navigation.PushAsync(стр);
            }
            else if ((параметр as string) == "Удалить")
            {
                СписокКартинок.Remove(selectedКартинка);
                OnPropertyChanged("СписокКартинок");
            }
            else if ((параметр as string) == "ВыборАдекватности")
            {
                // Адекватно stores 1 and Неадекватно stores -1. A dismissed sheet returns a value
                // matching neither branch, so adequacy is unchanged, though the change is still
                // raised.
                string[] strings = {  "Адекватно","Неадекватно"};
                string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Выберите Адекватность", "Отмена", null, strings);
                if (ответ == "Отмена")
                    return;
                if (ответ == "Адекватно")
                {
                    СообщениеПоручение.Адекватность = 1;
                }
                else if (ответ == "Неадекватно")
                {
                    СообщениеПоручение.Адекватность = -1;
                }
                OnPropertyChanged("СообщениеПоручение");
            }
            else if ((параметр as string) == "ВыборПричину")
            {
                // Each of the three choices is stored as its own text in Действие. Any other
                // result apart from Отмена leaves Действие unchanged.
                string[] strings = { "Дан исчерпывающий ответ", "Ответ не требуется", "Некорректный вопрос" };
                string ответ = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Выберите важность обсуждения", "Отмена", null, strings);
                if (ответ == "Отмена")
                    return;
                if (ответ == "Дан исчерпывающий ответ")
                {
                    СообщениеПоручение.Действие = ответ;
                }
                else if (ответ == "Ответ не требуется")
                {
                    СообщениеПоручение.Действие = ответ;
                }
                else if (ответ == "Некорректный вопрос")
                {
                    СообщениеПоручение.Действие = ответ;
                }
                OnPropertyChanged("СообщениеПоручение");
            }
            else if ((параметр as string) == "РежимДействия")
            {
                РежимДействия = true;
                OnPropertyChanged("РежимДействия");
            }
            else if ((параметр as string) == "ЗакрытьРежимДействия")
            {
                РежимДействия = false;
                OnPropertyChanged("РежимДействия");
            }
            else if ((параметр as string) == "ОтправитАрхив")
            {
                // Toggles the parent's archive state: an archived parent is returned from the
                // archive, otherwise it is sent there. The outcome is applied in
                // ОтветРезультатАрхива.
                СообщенияWEB см = new СообщенияWEB();
                см.Ответ += ОтветРезультатАрхива;
                if(Основание.Архив)
                    см.ВернутьИзАрхива(СообщениеПоручение, false);
                else
                    см.ОтправитьВАрхив(СообщениеПоручение, false);
            }
            else if ((параметр as string) == "СкрытьМеню")
            {

                ПоказатьМеню = false;
                OnPropertyChanged("ПоказатьМеню");
            }
            else if ((параметр as string) == "ПросмотрКартинки")
            {
                ПоказатьКартинки();

            }
            else if ((параметр as string) == "ОткрытьЗадачу")
            {
                ОткрытьКарточкуЗадачи();
            }
        }

        /// <summary>
        /// Exactly one picture opens directly. Any other count, including zero, switches to the
        /// gallery mode that Выход closes first.
        /// </summary>
        private void ПоказатьКартинки()
        {
            if (ВыбранноеСообщение.СписокКартинок.Count == 1)
            {
                КартинкаViewModel.ПоказатьКартинку(ВыбранноеСообщение.СписокКартинок[0], false);
            }
            else
            {
                ПросматриватьКартинок = true;
                OnPropertyChanged("ПросматриватьКартинок");
            }
        }
        public static int Счетчик;
        /// <summary>
        /// Pushes the task card for ВыбранноеСообщение. Its return event is forwarded to this
        /// model's own OnВозвратНаГлавную rather than to СбросОжидания.
        /// </summary>
        internal void ОткрытьКарточкуЗадачи()
        {
            IsBusy = true;
            КарточкаЗадачиPage стр = new КарточкаЗадачиPage();
            (стр.BindingContext as КарточкаЗадачиViewModel).ОснованиеСообщения = ВыбранноеСообщение;

            (стр.BindingContext as КарточкаЗадачиViewModel).ВозвратНаГлавную += OnВозвратНаГлавную;
            Счетчик = 0;
            Navigation.PushAsync(стр);
        }

        /// <summary>
        /// "без ошибок" marks the parent archived, and "возврат в работу" returns it to work. Both
        /// copy the chosen adequacy and action onto the parent. Any other reply leaves the parent
        /// untouched, but the action mode is still closed and the carrier's text and executor are
        /// cleared.
        /// </summary>
        private void ОтветРезультатАрхива(string ответ, string ошибка)
        {
            if (ответ == "без ошибок")
            {
                ОснованиеСообщения.Архив = true;
                ОснованиеСообщения.Новый = false;
                ОснованиеСообщения.ВРаботе = false;
                ОснованиеСообщения.Адекватность = СообщениеПоручение.Адекватность;
                ОснованиеСообщения.Действие = СообщениеПоручение.Действие;
                OnPropertyChanged("ОснованиеСообщения");
            }
            else if (ответ == "возврат в работу")
            {
                ОснованиеСообщения.Архив = false;
                ОснованиеСообщения.Новый = false;
                ОснованиеСообщения.ВРаботе = true;
                ОснованиеСообщения.Адекватность = СообщениеПоручение.Адекватность;
                ОснованиеСообщения.Действие = СообщениеПоручение.Действие;
                OnPropertyChanged("ОснованиеСообщения");
            }
            РежимДействия = false;
            OnPropertyChanged("РежимДействия");
            СообщениеПоручение.Содержание = "";
            СообщениеПоручение.ИДИсполнитель = "";
            СообщениеПоручение.Исполнитель = "";
            OnPropertyChanged("СписокКартинок");
            OnPropertyChanged("СообщениеПоручение");
            OnPropertyChanged("Основание");
            // These are the same counter values this class sets after a page change and after
            // merging replies.
            СчетчикОбновления = 100000;
            ConnectSQLite.СчеттчикКоличествоСообщений = 1000;
        }

        Command onСброситьФильтр;
        public ICommand OnСброситьФильтр
        {
            get
            {
                if (onСброситьФильтр == null)
                {
                    onСброситьФильтр = new Command(СброситьФильтр);
                }
                return onСброситьФильтр;
            }
        }

        /// <summary>
        /// Clears the object filter fields set while a question is being written.
        /// </summary>
        private void СброситьФильтр()
        {
            ИДОбъекта = "";
            НаименованиеОбъекта = "";
            ТипОбъекта = "";
            OnPropertyChanged("НаименованиеОбъекта");
        }

        public int СчетчикМаркеров { get; set; }

        public Thread Поток0 { get; set; }

        /// <summary>
        /// Runs the base ОбновитьДанные on a thread-pool task, so the caller does not wait for it.
        /// </summary>
        public void ОбновитьФоново()
        {
            Task.Run(() =>
            {
                ОбновитьДанные();
            });
            
        }
        private DateTime ДатаОтсечки { get; set; }

        /// <summary>
        /// Marks each unread message as read and saves it through SaveItem. Already-read messages
        /// are skipped, so repeated calls send nothing new.
        /// </summary>
        private void ОбновитьСтатусы()
        {
            СообщенияWEB см = new СообщенияWEB();
            foreach (var с in СписокСообщенийПереписка)
            {
                if (!с.Прочитан)
                {
                    с.Прочитан = true;
                    см.SaveItem(с);
                }
            }
        }
        KlientDB.Страница текущаяСтраница;
        /// <summary>
        /// A non-null page sets СчетчикОбновления. A null page is only stored.
        /// </summary>
        public KlientDB.Страница ТекущаяСтраница
        {
            get { return текущаяСтраница; }
            set
            {
                текущаяСтраница = value;
                if (ТекущаяСтраница != null)
                {
                    СчетчикОбновления = 100000;
                }
            }
        }
        string текстОтбора;
        public string ТекстОтбора
        {
            get { return текстОтбора; }
            set
            {
                текстОтбора = value;
                OnPropertyChanged("ТекстОтбора");
            }
        }
        public string  ВариантОтчета { get; set; }
        /// <summary>
        /// Does nothing except clear IsBusy when there is no parent. With a parent, it resets
        /// СчетчикОбновления and returns early if Item or the current user is null. Otherwise it
        /// asks for the contractor's messages under this parent for the current page, report
        /// variant and filter text. Replies go to ОтветНаОбновить, and the page index goes to
        /// ОтветИндексы.
        /// </summary>
        public void Обновить()
        {
            if (ОснованиеСообщения != null)
            {
                СчетчикОбновления = 0;
                СообщенияWEB см = new СообщенияWEB();
                string отчет = ВариантОтчета;
                if (Item == null)
                    return;
                if (MainViewModel.Пользователь == null)
                    return;
                if (ОснованиеСообщения == null)
                    return;
                СообщенияWEB см0 = new СообщенияWEB();
                см0.ОтветСообщенияСДатой += ОтветНаОбновить;
                см0.СобытиеИндексы += ОтветИндексы;
                // ДатаОбновленияТХТ is null until the first response, so the first request has no
                // start date.
                см0.СообщенияИзбирателя(Item,ТекущаяСтраница,отчет,ТекстОтбора, ОснованиеСообщения.Id,ДатаОбновленияТХТ);
            }
            else
                IsBusy = false;
        }
        public ObservableCollection<KlientDB.Страница> СписокСтраницПодчиненных { get; set; }
        public ObservableCollection<KlientDB.Страница> СписокСтраниц { get; set; }

        string ДатаОбновленияТХТ { get; set; }

        /// <summary>
        /// Replaces the page list on each response rather than merging it.
        /// </summary>
        public void ОтветИндексы(List<KlientDB.Страница> ответ,string ошибка)
        {
            СписокСтраниц = new ObservableCollection<KlientDB.Страница>(ответ);
            OnPropertyChanged("СписокСтраниц");
        }

        /// <summary>
        /// Despite the name, a message already in the list, matched by Id, stays where it is. Only
        /// an unknown Id is inserted at index 0.
        /// </summary>
        public void ПереместитьСообщениеВНачалоСписка(Сообщение лицензия)
        {
            int счетчик = 0;
            foreach (var с in СписокСообщенийПереписка)
            {
                if (лицензия.Id == с.Id)
                    return;
                счетчик++;
            }
            СписокСообщенийПереписка.Insert(0, лицензия);
        }
        /// <summary>
        /// The returned date becomes the start of the next request and is persisted under
        /// "ДатаСвязи" plus the contractor Id. On the first load the list is built from the reply
        /// with the parent appended. Later replies are inserted at the top when their Id is
        /// unknown. Any non-empty later reply raises OnВозвратНаГлавную.
        /// </summary>
        public void ОтветНаОбновить(List<Сообщение> ответ,string дата, string ошибка)
        {
            ДатаОбновленияТХТ = дата;
            Счетчик = 0;
            ConstantSQLite мс = new ConstantSQLite();
            if (ДатаОбновленияТХТ != null)
            {
                мс.SaveItem("ДатаСвязи"+ Item.Id, ДатаОбновленияТХТ);
            }


            foreach (var м in ответ)
            {
                // With a cut-off of 10:00, a reply dated 10:05 becomes new and one dated 09:55
                // does not.
                м.Новый = ДатаПоследненгоСеанса < м.Дата;
            }
            if (СписокСообщенийПереписка == null || СписокСообщенийПереписка.Count == 0)
            {
                СписокСообщенийПереписка = new ObservableCollection<Сообщение>(ответ);
                // The parent is added after the replies, so it sits at the end of the thread.
                СписокСообщенийПереписка.Add(ОснованиеСообщения);
            }
            else
            {
                foreach (var а in ответ)
                {
                    а.Новый = ДатаПоследненгоСеанса < а.Дата;
                    ПереместитьСообщениеВНачалоСписка(а);
                    // Copies the attachment flag and link date to the message in the list with the
                    // same Id.
                    var с = СписокСообщенийПереписка.First(x => x.Id == а.Id);
                    с.НовыеВложения = а.НовыеВложения;
                    с.ДатаСвязи = а.ДатаСвязи;
                }
                if(ответ.Count>0)
                    OnВозвратНаГлавную("", "");
            }
            // When the parent has new attachments, their status is reported, and WEB_Ответ clears
            // the flag and raises the return event.
            if (ОснованиеСообщения.НовыеВложения)
            {
                СообщенияWEB см = new СообщенияWEB();
                см.ОтправитьСтатусыНовых(ОснованиеСообщения.Id);
                см.Ответ += WEB_Ответ;

            }

            OnPropertyChanged("Item");
            ConnectSQLite.СчеттчикКоличествоСообщений = 1000;
            IsBusy = false;

        }
        void WEB_Ответ(string message, string error)
        {
            ОснованиеСообщения.НовыеВложения = false;
            OnВозвратНаГлавную("", "");
        }

        public void Добавить0Фоново()
        {
            Task.Run(() =>
            {
                Добавить0();
            });
        }

        public void Удалить0Фоново()
        {
            Task.Run(() =>
            {
                Удалить0();
            });
        }
        Сообщение буфер;
        /// <summary>
        /// Adds and removes one placeholder message. буфер holds only the latest one, so after two
        /// adds, the second remove finds nothing to remove and the first placeholder stays.
        /// </summary>
        public void Добавить0()
        {
            буфер = new Сообщение();
            СписокСообщений.Add(буфер);
            OnPropertyChanged("СписокСообщений");
        }
        public void Удалить0()
        {
            СписокСообщений.Remove(буфер);
            OnPropertyChanged("СписокСообщений");
        }
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        /// <summary>
        /// Back works in layers: an open gallery is closed first, then an active object filter is
        /// cleared with the form back in question mode. Only after both is the base exit run.
        /// </summary>
        public new void Выход()
        {
            if (ПросматриватьКартинок)
            {
                ПросматриватьКартинок = false;
                OnPropertyChanged("ПросматриватьКартинок");
                return;
            }
            else if (ИДОбъекта != "" && ИДОбъекта != null)
            {
                ИДОбъекта = "";
                РежимНовогоВопроса = "Вопрос";
                OnPropertyChanged("РежимНовогоВопроса");
                СчетчикОбновления = 4000;
                return;
            }
            else base.Выход();
        }

        string ИД;
        /// <summary>
        /// Builds an outgoing message from the form content, the object filter and the picture
        /// list. With a parent, the message is linked to it. It also gets the parent as
        /// ОснованиеОтвета when the parent has an article Id and Получить returns null for the
        /// parent Id.
        /// </summary>
        private void НажатьОтправить0()
        {
            IsBusy = true;
            СообщенияWEB см = new СообщенияWEB();
            Сообщение сообщение = new Сообщение();
            сообщение.Содержание = Содержание;
            сообщение.ТипСообщения = "Исходящие";
            сообщение.ТипОбъекта = ТипОбъекта;
            сообщение.НаименованиеОбъекта = НаименованиеОбъекта;
            if (ОснованиеСообщения != null)
            {
                сообщение.ИДОбъекта = ОснованиеСообщения.Id;
                if (ОснованиеСообщения.ИДСтатья != null && ОснованиеСообщения.ИДСтатья != "" && см.Получить(ОснованиеСообщения.Id) == null)
                    сообщение.ОснованиеОтвета = ОснованиеСообщения;
            }
            else
            {
                сообщение.ИДОбъекта = "";
                // With no parent message the outgoing message becomes the parent. Only the field is
                // set (the setter would reload the form's pictures before they are copied below), so
                // the archive carrier is pointed at it here.
                основаниеСообщения = сообщение;
                СообщениеПоручение.ИДОбъекта = сообщение.Id;
            }
            сообщение.ИДКонтрагента = Item.Id;
            сообщение.Картинки = "";
            ИД = сообщение.Id;

            // The pictures are copied into a new list before the form is cleared below, so the
            // message keeps them.
            сообщение.СписокКартинок = new List<Картинка>(СписокКартинок);
            сообщение.УпаковатьКартинкиСоздатель(сообщение.СписокКартинок);
            СообщениеНаОтправку = сообщение;
            см.Ответ += ПолучитьРезультатОтправки;

            // The form is cleared before sending; if sending fails, ВостановлениеДанныхСообщения
            // restores it in the callback.
            СбросДанныхСообщения();
            см.Отправить0(сообщение);
            
        }
        
        /// <summary>
        /// Only an empty error counts as success; a null error takes the failure branch. On
        /// success, a reply that parses as a Guid becomes the message Id, otherwise the client-side
        /// Id is kept. On failure, the form is restored and a provisional parent created by this
        /// send is undone. Both paths then reset СчетчикОбновления and IsBusy.
        /// </summary>
        private async void ПолучитьРезультатОтправки(string ответ, string ошибка)
        {


            if (ошибка == "")
            {
                try
                {
                    Guid ит = Guid.Parse(ответ);
                    СообщениеНаОтправку.Id = ответ;
                }
                catch
                {
                }

                await ЗавершениеОтправки();
            }
            else 
            {
                ВостановлениеДанныхСообщения();
                if (основаниеСообщения == СообщениеНаОтправку) { основаниеСообщения = null; СообщениеПоручение.ИДОбъекта = ""; }
            }
            СчетчикОбновления = 0;
            IsBusy = false;
        }

        /// <summary>
        /// Return handler for the voter card and task list pages. It clears IsBusy and re-raises
        /// Item so bindings pick up changes made there.
        /// </summary>
        void СбросОжидания(string ответ, string ошибка)
        {
            IsBusy = false;
            OnPropertyChanged("Item");
        }

        public string РежимНовогоВопроса { get; set; }
        public bool РежимДействия { get; set; }

        public Сообщение СообщениеПоручение { get; set; }




    }
}

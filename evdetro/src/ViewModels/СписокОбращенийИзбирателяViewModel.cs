/*
 * Shows the Сообщение list for one Лицензии record, optionally narrowed to one object taken from a
 * chosen message. Setting Item, as the opening screen does, queues ОбновитьДанные, and Обновить is
 * handed to the base as ПроцедураОбновить. Обновить requests a page from a new СообщенияWEB; when
 * ИДОбъекта is set, it also reads the stored correspondence for that object and marks it read.
 * ОтветНаОбновить merges answers by keeping existing message instances in place and putting new
 * ones at the top. Pages opened from taps and the menu call СбросОжидания on return, and the
 * question commands set or clear ИДОбъекта, ТипОбъекта and НаименованиеОбъекта together.
 */
using evdetro.Models;
using evdetro.Data;
using evdetro.Views;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Windows.Input;
using KlientDB.API;
using Шифрование0;
using System.Threading.Tasks;
using ConstantSQLite = evdetro.Models.ConstantSQLite;
using Страница = KlientDB.Страница;


namespace evdetro.ViewModels
{
    /// <summary>
    /// Two lists are kept: СписокСообщений is the bound list merged from server answers, and
    /// СписокСообщенийПереписка is the correspondence for the chosen ИДОбъекта, read through
    /// СообщенияWEB.GetItems.
    /// </summary>
    public class СписокОбращенийИзбирателяViewModel : BaseViewModelСписок
        {

        private Лицензии item;
        public ListView SSList { get; set; }


            /// <summary>
        /// Используется для начального открытия виевмели
        /// </summary>
        public Лицензии Item
            {
            get => item;
            // Any assignment, even null, sets СчетчикОбновления to 10000. Only a non-null record
            // marks the view busy and queues ОбновитьДанные on the thread pool, so the setter
            // returns before any data arrives.
            set
            {
                item = value;
                OnPropertyChanged(nameof(Item));
                СчетчикОбновления = 10000;
                if (value != null)
                    {
                    IsBusy = true;
                    Title = "Обращения";
                    Task.Run(() => ОбновитьДанные());
                    }
                }
            }

        public ObservableCollection<Data.Сообщение> СписокСообщений { get; set; }

        Картинка selectedКартинка0;
        /// <summary>
        /// Нажатие на картинку выбранного сообщения показывает ее, выбор сбрасывается (как в BaseViewModelОбъект).
        /// </summary>
        public Картинка SelectedКартинка0
        {
            get => selectedКартинка0;
            set
            {
                SetProperty(ref selectedКартинка0, value);
                if (value == null) return;
                КартинкаViewModel.ПоказатьКартинку(value);
                SetProperty(ref selectedКартинка0, null);
            }
        }

        private System.DateTime ДатаОтсечки { get; set; }

        /// <summary>
        /// Marks each unread message of the correspondence list as read and saves it through one
        /// СообщенияWEB, with one SaveItem per changed message; messages already read are not
        /// saved. Callers assign СписокСообщенийПереписка before calling this.
        /// </summary>
        private void ОбновитьСтатусы()
            {
            СообщенияWEB sMessageWEB = new СообщенияWEB();
            foreach (Сообщение sms in СписокСообщенийПереписка)
                {
                if (sms.Прочитан == false)
                    {
                    sms.Прочитан = true;
                    sMessageWEB.SaveItem(sms);
                    }
                }
            }

        private Страница текущаяСтраница;
        public Страница ТекущаяСтраница
            {
            get
                {
                return текущаяСтраница;
                }
            set
                {
                // A non-null page sets the counter to 100000; null leaves the counter unchanged.
                текущаяСтраница = value;
                if (ТекущаяСтраница != null)
                    {
                    СчетчикОбновления = 100000;
                    }
                }
            }

        private string текстОтбора;

        public string ТекстОтбора
        {
            get
            {
                return текстОтбора;
            }
            set
            {
                текстОтбора = value;
                OnPropertyChanged(nameof(ТекстОтбора));
            }
        }

        public string ВариантОтчета { get; set; }

        /// <summary>
        /// Both branches return without Item or a signed-in user, before the notification at the
        /// end. With ИДОбъекта equal to "" the request goes without an object; otherwise the object
        /// id is sent as well and the local correspondence for it is refreshed.
        /// </summary>
        public void Обновить()
            {


            if (ИДОбъекта == "")
                {
                if (this.Item == null) return;
                if (MainViewModel.Пользователь == null) return;
                СообщенияWEB sMessageService = new СообщенияWEB();

                sMessageService.ОтветСообщенияСДатой += ОтветНаОбновить;
                sMessageService.СобытиеИндексы += ОтветИндексы;
                sMessageService.СообщенияИзбирателя(this.Item, ТекущаяСтраница, ВариантОтчета, ТекстОтбора, "", ДатаОбновленияТХТ);
                }
            else
                {
                string bufВариант = ВариантОтчета;
                if (this.Item == null) return;
                if (MainViewModel.Пользователь == null) return;
                СообщенияWEB sMessageService = new СообщенияWEB();

                sMessageService.ОтветСообщенияСДатой += ОтветНаОбновить;
                sMessageService.СобытиеИндексы += ОтветИндексы;
                sMessageService.СообщенияИзбирателя(this.Item, ТекущаяСтраница, bufВариант, ТекстОтбора, ИДОбъекта, ДатаОбновленияТХТ);
                if (СписокСообщенийПереписка == null)
                    {
                    СписокСообщенийПереписка = new List<Сообщение>();
                    }

                СообщенияWEB sMessageWEB = new СообщенияWEB();
                // The stored correspondence is read synchronously on every call. It replaces the
                // held list only when the held list is empty or the read one is longer: holding 5
                // and reading 7 replaces the list and marks the unread ones as read, while reading
                // 5 or 4 keeps the held list untouched.
                List<Сообщение> списокСообщенийПереписка = new List<Сообщение>( sMessageWEB.GetItems(ИДОбъекта));
                if (СписокСообщенийПереписка.Count != 0)
                    {

                    if (списокСообщенийПереписка.Count - СписокСообщенийПереписка.Count > 0)
                        {
                        СписокСообщенийПереписка = new List<Сообщение>(списокСообщенийПереписка);
                        ОбновитьСтатусы();
                        }

                    }
                else {
                    СписокСообщенийПереписка = new List<Сообщение>(списокСообщенийПереписка);
                    ОбновитьСтатусы();
                    }

                }

            // Reached after either branch, and notifies even when the list was not replaced.
            OnPropertyChanged(nameof(СписокСообщенийПереписка));
            }

        private string ДатаОбновленияТХТ { get; set; }

        public ObservableCollection<Страница> СписокСтраниц { get; set; }

        /// <summary>
        /// Replaces the page index collection as a whole; the error text is not looked at.
        /// </summary>
        public void ОтветИндексы(List<Страница> ответ, string ошибка)
            {
            СписокСтраниц = new ObservableCollection<Страница>(ответ);
            OnPropertyChanged(nameof(СписокСтраниц));
            }

        // Основные функции

        public Data.Сообщение ПереместитьСообщениеВНачалоСписка(Data.Сообщение лицензия)
            {
            // Looks up the message by Id in СписокСообщений. A match is returned where it stands
            // and is not moved; only an unknown message is inserted at index 0 and returned. The
            // caller writes fields onto whichever instance comes back.
            int pos = 0;
            foreach (var ss in СписокСообщений)
                {
                if (лицензия.Id == ss.Id)
                    {
                    return ss;
                    }
                pos++;
                }
            СписокСообщений.Insert(0, лицензия);
            return лицензия;
            }

        /// <summary>
        /// A null or empty held list is replaced by the answer as it is. Otherwise the answer is
        /// walked from its last element to its first, so new messages keep answer order at the top:
        /// for new ids [X, Y, Z], Z is inserted first, then Y, then X, giving X, Y, Z ahead of the
        /// older messages. Known messages stay where they are and receive the fresh fields.
        /// </summary>
        public void ОтветНаОбновить(List<Data.Сообщение> ответ, string дата, string ошибка)
        {
            ДатаОбновленияТХТ = дата;
            СчетчикОбновления = 0;
            СообщенияWEB sMessageService = new СообщенияWEB();
            if ((СписокСообщений == null) || (СписокСообщений.Count == 0))
                {
                СписокСообщений = new ObservableCollection<Data.Сообщение>(ответ);
                }
            else
                {
                for (int i=0;i< ответ.Count;i++)
                    {
                    Data.Сообщение s = ответ[ответ.Count-1-i];
                    Data.Сообщение bufObraz = ПереместитьСообщениеВНачалоСписка(s);

                    bufObraz.НовыеВложения = s.НовыеВложения;
                    bufObraz.ДатаСвязи = s.ДатаСвязи;
                    bufObraz.ВРаботе = s.ВРаботе;
                    bufObraz.Новый = s.Новый;
                    bufObraz.Архив = s.Архив;

                    // Runs on every merged instance after its fields are written, including one
                    // that was just inserted.
                    bufObraz.ОбновитьКартинкуОбращения();
                    }
                }
            // IsBusy is cleared only after merging and notifying; the Item notification makes
            // bindings on the record read it again.
            OnPropertyChanged(nameof(СписокСообщений));
            OnPropertyChanged(nameof(Item));
            IsBusy = false;
            }

        /// <summary>
        /// The Фоново variants queue Добавить0 and Удалить0 on the main thread and return at once,
        /// so a background caller never changes СписокСообщений directly.
        /// </summary>
        public void Добавить0Фоново()
            {
            MainThread.BeginInvokeOnMainThread(() => Добавить0());
            }

        public void Удалить0Фоново()
            {
            MainThread.BeginInvokeOnMainThread(() => Удалить0());
            }

        /// <summary>
        /// Holds only the blank message added last by Добавить0, so adds and removes have to be
        /// paired. Two Добавить0 calls followed by one Удалить0 remove only the second blank and
        /// leave the first in the list.
        /// </summary>
        Сообщение буфер;
        public void Добавить0()
        {
            буфер = new Data.Сообщение();
            СписокСообщений.Add(буфер);
            OnPropertyChanged(nameof(СписокСообщений));
        }

        public void Удалить0()
        {
            СписокСообщений.Remove(буфер);
            OnPropertyChanged(nameof(СписокСообщений));
            }

        /// <summary>
        /// Back acts in stages, one per press. Open picture viewing is closed first. Next, an
        /// object filter in ИДОбъекта is cleared, РежимНовогоВопроса is reset to "Вопрос" and the
        /// counter is set to 4000. Only when neither applies does base.Выход run, so with pictures
        /// open and a filter set, leaving takes three presses.
        /// </summary>
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        public void Выход()
        {

            if (ПросматриватьКартинок==true)
                {
                ПросматриватьКартинок = false;
                OnPropertyChanged(nameof(ПросматриватьКартинок));
                return;
                }
            if ((ИДОбъекта != "")&&(ИДОбъекта != null))
                {
                ИДОбъекта = "";
                РежимНовогоВопроса = "Вопрос";
                OnPropertyChanged(nameof(РежимНовогоВопроса));
                СчетчикОбновления = 4000;
                return;
                }
            base.Выход();
            }

        /// <summary>
        /// Nothing is cached here: every get reads the key "СодержаниеСообщение" from a new
        /// ConstantSQLite, and every set writes it, with null stored as "". No change notification
        /// is raised.
        /// </summary>
        public string Содержание
        {
            get
            {
                ConstantSQLite bConstant = new ConstantSQLite();
                return bConstant.Получить("СодержаниеСообщение");

            }
            set
            {
                ConstantSQLite констSQLite = new ConstantSQLite();
                string bufvalue = value;
                if (bufvalue == null)
                {
                    bufvalue = "";
                }
                констSQLite.SaveItem("СодержаниеСообщение", bufvalue);
            }
        }


        /// <summary>
        /// Uses the same storage pattern under the key "КартинкиИД", again turning null into "".
        /// </summary>
        public string КартинкиИД
        {
            get
            {
                ConstantSQLite bConstant = new ConstantSQLite();
                return bConstant.Получить("КартинкиИД");
            }
            set
            {
                ConstantSQLite bConstant = new ConstantSQLite();
                string бufKartinki = value;
                if (бufKartinki == null)
                {
                    бufKartinki = "";
                }
                bConstant.SaveItem("КартинкиИД", бufKartinki);
            }
        }

        /// <summary>
        /// Joins picture IDs with commas, with no trailing comma: IDs 4, 9 and 12 give "4,9,12",
        /// and a null or empty СписокКартинок stores "". Only СписокКартинок is notified
        /// afterwards.
        /// </summary>
        private void ИнициализироватьКартинки()
        {

            string bufХранКартинки = "";
            string bufРазделитель = "";
            if (СписокКартинок != null)
            {
                foreach (Data.Картинка картинка in СписокКартинок)
                {
                    bufХранКартинки = bufХранКартинки + bufРазделитель + картинка.ID.ToString();
                    bufРазделитель = ",";
                }
            }
            КартинкиИД = bufХранКартинки;
            OnPropertyChanged(nameof(СписокКартинок));
        }

        public ObservableCollection<Data.Картинка> СписокКартинок { get; set; }
        ICommand onМеню;

        /// <summary>
        /// The constructor starts no load and waits for Item to be set. ИДОбъекта starts as "",
        /// which picks Обновить's branch without an object, and РежимНовогоВопроса starts as
        /// "Вопрос", the same value Выход restores.
        /// </summary>
        public СписокОбращенийИзбирателяViewModel()
            {
            ПроцедураОбновить = Обновить;
            СписокКартинок = new ObservableCollection<Картинка>();
            СообщенияWEB sMessageService = new СообщенияWEB();
            СписокСообщений = new ObservableCollection<Data.Сообщение>();
            СписокСообщенийПереписка = new List<Сообщение>();
            ИДОбъекта = "";
            НаименованиеОбъекта = "";
            ТипОбъекта = "";
            РежимНовогоВопроса = "Вопрос";
            OnPropertyChanged(nameof(СписокСообщений));
            OnPropertyChanged(nameof(ИДОбъекта));
            }
        public ObservableCollection<Страница> СписокСтраницПодчиненных { get; set; }

            public Сообщение ВыбранноеСообщение { get; set; }

        private Data.Сообщение selectedMessage;

        public List<Data.Сообщение> cписокСообщенийПереписка;
        public List<Data.Сообщение> СписокСообщенийПереписка
            {
            get => cписокСообщенийПереписка;
            set => SetProperty(ref cписокСообщенийПереписка, value);
            }

        public Data.Сообщение SelectedMessage
            {
            get => selectedMessage;
            set
                {
                SetProperty(ref selectedMessage, value);
                // обращения
                if (selectedMessage != null)
                    {
                    // While IsBusy is set, a tap opens nothing and only clears the selection
                    // below. Otherwise the question text is built from the message's ТипОбъекта
                    // and НаименованиеОбъекта. ОбращениеИзбирателяPage is then created on the main
                    // thread, with the message as ОснованиеСообщения and this screen's Item; its
                    // return clears IsBusy through СбросОжидания.
                    if (IsBusy == false)
                        {
                        IsBusy = true;
                        ТекстВопроса = "Отобрать сообщения по " + selectedMessage.ТипОбъекта + ": " + selectedMessage.НаименованиеОбъекта + "?";
                        ВыбранноеСообщение = selectedMessage;
                        MainThread.BeginInvokeOnMainThread(() =>
                        {

                            ОбращениеИзбирателяPage page = new ОбращениеИзбирателяPage();
                            (page.BindingContext as ОбращениеИзбирателяViewModel).ОснованиеСообщения = ВыбранноеСообщение;
                            (page.BindingContext as ОбращениеИзбирателяViewModel).Item = Item;

                            (page.BindingContext as ОбращениеИзбирателяViewModel).ВозвратНаГлавную += СбросОжидания;
                            Navigation.PushAsync(page);
                            });
                        }

                    OnPropertyChanged(nameof(РежимНовогоВопроса));
                    OnPropertyChanged(nameof(Основание));
                    // The backing field is cleared without SetProperty, and the notifications that
                    // follow drop the bound selection. ВыбранноеСообщение keeps the tapped
                    // message, which ПрименитьВопрос reads later.
                    selectedMessage = null;
                    OnPropertyChanged(nameof(ВыбранноеСообщение));
                    OnPropertyChanged(nameof(SelectedMessage));
                    }
            }
        }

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

        /// <summary>
        /// Read anew through СообщенияWEB.GetItem0 on every get while ИДОбъекта is set; "" or null
        /// gives null without a lookup.
        /// </summary>
        public Сообщение Основание
        {
            get
            {
                if (ИДОбъекта == "") return null;
                if (ИДОбъекта == null) return null;
                else return new СообщенияWEB().GetItem0(ИДОбъекта);
            }
        }

        private string типОбъекта;

        public string ТипОбъекта
        {
            get { return типОбъекта; }
            set
            {
                SetProperty(ref типОбъекта, value);
            }
        }

        private string наименованиеОбъекта;

        public string НаименованиеОбъекта
        {
            get
            {
                return наименованиеОбъекта;
            }
            set
            {
                SetProperty(ref наименованиеОбъекта, value);
            }
        }

        /// <summary>
        /// Handler for ВозвратНаГлавную on every page opened from here. It sets the counter to
        /// 4000, notifies Item and clears the busy state; both arguments are ignored.
        /// </summary>
        private void СбросОжидания(string ответ, string ошибка)
        {

            СчетчикОбновления = 4000;
            OnPropertyChanged(nameof(Item));
            IsBusy = false;
            OnPropertyChanged(nameof(IsBusy));
        }

        // команды

            public ICommand OnМеню => onМеню ?? (onМеню = new Command(НажатиеМеню));


            /// <summary>
            /// Recognises three string keys. "Вопрос" switches РежимНовогоВопроса to "Ввод".
            /// "ДобавитьСообщение" opens ОбращениеИзбирателяPage with Item and no
            /// ОснованиеСообщения. "ОткрытьИзибирателя" opens КарточкаИзбирателяPage with Item and
            /// its Id, marking the view busy first. Anything else does nothing.
            /// </summary>
            private void НажатиеМеню(object параметр)
            {

            if (параметр as string == "Вопрос")
                {
                РежимНовогоВопроса = "Ввод";
                OnPropertyChanged(nameof(РежимНовогоВопроса));
                }
            else
                {
                if (параметр as string == "ДобавитьСообщение")
                    {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {

                        ОбращениеИзбирателяPage page = new ОбращениеИзбирателяPage();
                        (page.BindingContext as ОбращениеИзбирателяViewModel).Item = Item;

                        (page.BindingContext as ОбращениеИзбирателяViewModel).ВозвратНаГлавную += СбросОжидания;
                        Navigation.PushAsync(page);
                    });
                    }
                else
                    {
                    if (параметр as string == "ОткрытьИзибирателя")
                        {
                        IsBusy = true;
                        КарточкаИзбирателяPage page = new КарточкаИзбирателяPage();
                        (page.BindingContext as КарточкаИзбирателяViewModel).Item = Item;
                        (page.BindingContext as КарточкаИзбирателяViewModel).ИДItem = Item.Id;
                        (page.BindingContext as КарточкаИзбирателяViewModel).ВозвратНаГлавную += СбросОжидания;
                        Navigation.PushAsync(page);
                        }
                    }
                }
            }
        // фильтры
        ICommand onСброситьФильтр;
        public ICommand OnСброситьФильтр => onСброситьФильтр ?? (onСброситьФильтр = new Command(СброситьФильтр));

        /// <summary>
        /// Clears all three object filter fields at once, without touching СчетчикОбновления.
        /// </summary>
        void СброситьФильтр()
        {
            ИДОбъекта = "";
            НаименованиеОбъекта = "";
            ТипОбъекта = "";
            OnPropertyChanged(nameof(НаименованиеОбъекта));
        }
        Command onЗакрытьВопрос;
        public ICommand OnЗакрытьВопрос => onЗакрытьВопрос ?? (onЗакрытьВопрос = new Command(ЗакрытьВопрос));
        /// <summary>
        /// Hides the question and clears the selection, leaving the filter and ВыбранноеСообщение
        /// as they were.
        /// </summary>
        private void ЗакрытьВопрос()
        {
            ПоказыватьВопрос = false;
            OnPropertyChanged(nameof(ПоказыватьВопрос));
            SelectedMessage = null;
            }

        Command onПрименитьВопрос;
        public ICommand OnПрименитьВопрос => onПрименитьВопрос ?? (onПрименитьВопрос = new Command(ПрименитьВопрос));
        /// <summary>
        /// Works as a toggle. With no filter set and a tapped message kept in ВыбранноеСообщение,
        /// that message's object becomes the filter; in every other case the filter is cleared.
        /// After tapping a message about object X, applying once filters to X and applying again
        /// clears the filter.
        /// </summary>
        private void ПрименитьВопрос()
        {
            if ((ИДОбъекта == "") && (ВыбранноеСообщение != null))
            {
                ТипОбъекта = ВыбранноеСообщение.ТипОбъекта;
                НаименованиеОбъекта = ВыбранноеСообщение.НаименованиеОбъекта;
                ИДОбъекта = ВыбранноеСообщение.ИДОбъекта;
            }
            else
            {
                ТипОбъекта = "";
                НаименованиеОбъекта = "";
                ИДОбъекта = "";
            }

            ПоказыватьВопрос = false;
            OnPropertyChanged(nameof(ПоказыватьВопрос));
            OnPropertyChanged(nameof(ТипОбъекта));
            OnPropertyChanged(nameof(НаименованиеОбъекта));
            // Assigning null goes through the SelectedMessage setter, which does nothing further
            // for null; the counter then marks the list for reloading under the new filter.
            SelectedMessage = null;
            СчетчикОбновления = 4000;
        }



        public bool ПросматриватьКартинок { get; set; }
        public bool ПросматриватьКартинки { get; set; }
        public string РежимНовогоВопроса { get; set; }

        }
}

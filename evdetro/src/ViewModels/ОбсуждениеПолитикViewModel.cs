/*
 * Drives a discussion screen attached to one article record (Статьи): it loads the discussion
 * messages, lets the user filter, moderate, reply to and send messages, and edits the discussion's
 * settings. Assigning Item starts the flow, and Обновить asks СообщенияWEB for messages.
 * ОтветНаОбновить then builds or merges the full list СписокСообщений and the bound collection
 * СписокСообщенийПереписка. The five visibility filters live in static flags on Сообщение, so they
 * are shared by every instance; the constructor resets them, and each toggle rebuilds the bound
 * collection on a background task. Menu actions all arrive as string parameters through OnМеню.
 * Sending clears the form first, and the result callback either finishes the send or restores the
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KlientDB;
using SaleDB;
using Xamarin.Forms;
using System.Threading.Tasks;
using evdetro.Models;
using System.Windows.Input;
using System.Threading;
using System.Collections.ObjectModel;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using evdetro.Data;
using Шифрование0;
using KlientDB.API;
using Xamarin.CommunityToolkit.Extensions;
using evdetro.Views;
using ConstantSQLite = evdetro.Models.ConstantSQLite;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Most state used here, such as СписокСообщений, Содержание, ОснованиеСообщения and
    /// СписокКартинок, comes from BaseViewModelОбъект; this class adds the discussion-specific flow
    /// on top of it.
    /// </summary>
    internal class ОбсуждениеПолитикViewModel : BaseViewModelОбъект
    {
        public bool ОткрытИзСтатьи { get; set; }
        /// <summary>
        /// Always returns the static Стиль.СтильСервиса, so every instance shares the same style
        /// object.
        /// </summary>
        public Стиль СтильДанные
        {
            get
            {
                return Стиль.СтильСервиса;
            }
        }
        private Статьи item;
        /// <summary>
        /// The setter raises the change first; only a non-null value copies its Id into ИДКарточки,
        /// calls ВостановитьКартинки and sets СчетчикОбновления to 4000, while assigning null
        /// leaves those untouched.
        /// </summary>
        public Статьи Item
        {
            get { return (item); }
            set { item = value; OnPropertyChanged("Item"); if (item != null) { 
                    ИДКарточки = item.Id;
                    ВостановитьКартинки();
                    СчетчикОбновления = 4000;
                }
            }
        }

        /// <summary>
        /// Poll callback; the UI part is marshalled to the main thread, while the follow-up request
        /// below runs on the calling thread.
        /// </summary>
        private void ОтветНаОпрос(evdetro.Data.Опрос опрос, string ошибка)
        {

            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (опрос.ИД != null) {
                    // ИДПоследнегоОпроса is static on ОпросViewModel, so a poll already recorded
                    // by any instance is not opened a second time; it is recorded before opening.
                    if (ОпросViewModel.ИДПоследнегоОпроса != опрос.ИД) {

                        ОпросViewModel.ИДПоследнегоОпроса = опрос.ИД;
                        ОткрытьОпрос(опрос, true);
                    };
                };
            });
            // A second active-poll request for this article is always issued, whether or not a
            // poll was opened, and its answer goes to ОтветНаОпросВыход.
            ОпросWEB сервис = new ОпросWEB();
            сервис.ОтветОпрос += ОтветНаОпросВыход;
            сервис.ПолучитьАктивныйОпрос("200", "100", Item.Id);
        }

        public evdetro.Data.Опрос ОпросНаВыходе { get; set; }

        private void ОтветНаОпросВыход(evdetro.Data.Опрос опрос, string ошибка)
        {
            // A poll without ИД is ignored, so ОпросНаВыходе keeps whatever value it had before.
            if (опрос.ИД != null)
            { ОпросНаВыходе = опрос; };

        }

        /// <summary>
        /// Hands the poll to a new ОпросPage's view model; when ЗакрыватьСтраницу is true,
        /// answering the poll raises СобытиеОтвет, which triggers ЗакытьПослеОпроса.
        /// </summary>
        private void ОткрытьОпрос(evdetro.Data.Опрос опрос, bool ЗакрыватьСтраницу)
        {
            ОпросPage страница = new ОпросPage();
            (страница.BindingContext as ОпросViewModel).Item = опрос;
            if (ЗакрыватьСтраницу)
            {
                (страница.BindingContext as ОпросViewModel).СобытиеОтвет += ЗакытьПослеОпроса;
            }
                // The modal push is not awaited, so this method returns before the page is shown.
                Navigation.PushModalAsync(страница);
        }

        private void ЗакытьПослеОпроса(string ответ, string ошибка)
        {
            // The event may be raised off the UI thread, so navigation is dispatched to the main
            // thread.
            MainThread.BeginInvokeOnMainThread(() => { Navigation.PopAsync(); });
        }

        public bool ПодготовитьЛичныйОтвет { get; set; }
        public string ФИОПолитика { get; set; }
        /// <summary>
        /// Each new screen starts with all five static message filters switched off, and
        /// ФИОПолитика is read from the stored constant "ТорговаяМарка".
        /// </summary>
        public ОбсуждениеПолитикViewModel()
        {
            ПроцедураОбновить = new ФункцияВызова(Обновить);
            evdetro.Data.Сообщение.ФлагОжидаютПроверку = false;
            evdetro.Data.Сообщение.ФлагЗапретНаПоказ = false;            
            evdetro.Data.Сообщение.ФлагСкрытыеОтПоказа = false;            
            evdetro.Data.Сообщение.ФлагЛояльных = false;
            evdetro.Data.Сообщение.ФлагНеЛояльных = false;
            ConstantSQLite КонстантыSQLite = new ConstantSQLite();
            ФИОПолитика = КонстантыSQLite.Получить("ТорговаяМарка", null);
            ПоказыватьВопрос = false;
            // Unsubscribing before subscribing keeps at most one "UpdateBaseMessageОснование"
            // handler registered for this instance, even if the constructor logic runs again for
            // the same object.
            MessagingCenter.Unsubscribe<Object>(this, "UpdateBaseMessageОснование");
            MessagingCenter.Subscribe<Object>(this, "UpdateBaseMessageОснование", (данные) =>
            {
                УстановитьОснование(данные);
            });
            СписокКартинок = new ObservableCollection<evdetro.Data.Картинка>();
            new СообщенияWEB();
            СписокСообщенийПереписка = new ObservableCollection<Сообщение>();
            РежимНовогоВопроса = "Вопрос";
            // IsBusy stays true until ОтветНаОбновить clears it after the first message answer.
            IsBusy = true;
            OnPropertyChanged("СписокСообщенийПереписка");
            ПроцедураОбновить = new ФункцияВызова(Обновить);
            ПроцедураОтправить = new ФункцияВызова(НажатьОтправить0);
            // ОбновитьДанные runs on the thread pool, so the constructor returns without waiting
            // for data.
            Task.Run(() => { ОбновитьДанные(); });
        }
        /// <summary>
        /// Does nothing until Item is set; each call creates a new service object with its own
        /// subscription.
        /// </summary>
        public void Обновить()
        {
            if (Item == null)
            {
                return;
            }
            evdetro.Models.СообщенияWEB СообщениеWEB = new СообщенияWEB();
            СообщениеWEB.ОтветСообщенияСДатой += ОтветНаОбновить;
            // Sends ДатаОбновленияТХТ, the last date the server returned; it is null until an
            // answer carries a non-empty date.
            СообщениеWEB.СообщенияОбсужденияПолитик((evdetro.Data.Статьи)Item, null, "", "", ДатаОбновленияТХТ);
        }


        public string ДатаОбновленияТХТ { get; set; }
        /// <summary>
        /// Handles both the first load and later refreshes.
        /// </summary>
        public void ОтветНаОбновить(List<Сообщение> ответ, string дата, string ошибка)
        {
            // An empty date keeps the previous one, so a refresh that returns no date does not
            // lose the last known date.
            if (дата != "")
            {
                ДатаОбновленияТХТ = дата;
            }
            ConstantSQLite КонстантыSQLite = new ConstantSQLite();
            if (ДатаОбновленияТХТ != null)
            {
                // The date is persisted per article under the key "ДатаСвязи" followed by Item.Id,
                // for example "ДатаСвязи42" for an article whose Id is "42".
                КонстантыSQLite.SaveItem("ДатаСвязи" + Item.Id, ДатаОбновленияТХТ);
            }
            // The first response replaces the whole list; later responses are merged into it, so
            // an empty full list always triggers a full rebuild from the server answer.
            if (СписокСообщений == null || СписокСообщений.Count == 0)
            {
                СписокСообщений = ответ;
                СписокСообщенийПереписка = new ObservableCollection<Сообщение>(СписокСообщений);
                OnPropertyChanged("СписокСообщенийПереписка");
                // Only the first 11 messages get ОбновитьВидимостьКартинок: the counter is raised
                // before the check, so the 11th message is processed with счетчик equal to 11 and
                // the loop then breaks.
                int счетчик = 0;
                foreach (Сообщение сб in СписокСообщений)
                {
                    счетчик += 1;
                    сб.ОбновитьВидимостьКартинок(null, "");
                    if (счетчик > 10)
                    {
                        break;
                    }
                }
            }
            else {
                if (ответ.Count > 0)
                {
                    foreach (Сообщение сб in ответ)
                    {
                        // A message already held by Id only has its moderation status refreshed;
                        // its other fields keep their local values.
                        evdetro.Data.Сообщение результат0 = СписокСообщений.Find(i => i.Id == сб.Id);
                        if (результат0 != null)
                        {
                            результат0.СтатусМодерации = сб.СтатусМодерации;
                        }
                        else {
                            // New messages go to index 0 of both the full list and the bound
                            // collection, so the newest appear at the top and the two lists stay
                            // aligned.
                            СписокСообщений.Insert(0, сб);
                            СписокСообщенийПереписка.Insert(0, сб);
                        }
                    };
                }
                if (СписокСообщенийПереписка.Count > 0)
                {
                    OnPropertyChanged("СписокСообщенийПереписка");
                }

            }
            foreach (Сообщение сб in ответ)
            {
                // A reply whose parent is not yet linked is looked up by ИДОбъекта in the full
                // list; if no message has that Id, Find returns null and Основание stays null.
                if (сб.ИДОбъекта != "" & (сб.Основание == null))
                {
                    сб.Основание = (Сообщение<evdetro.Data.Картинка>)СписокСообщений.Find(i => i.Id == сб.ИДОбъекта);
                }
                сб.ОбновитьКартинкуОбсуждения();
            };
            OnPropertyChanged("Item");
            OnPropertyChanged("КоличествоСообщений");
            // Clearing IsBusy here ends the busy state set in the constructor.
            IsBusy = false;
        }

        /// <summary>
        /// A linear scan that returns the first record with a matching Id, or null when there is
        /// none.
        /// </summary>
        private Сообщение ПолучитьСообщение(ObservableCollection<Сообщение> списокДанных, string id)
        {

            foreach (Сообщение record in списокДанных)
            {
                if (record.Id == id)
                {
                    return record;
                }
            }

            return null;
        }

        public Сообщение ВыбранноеСообщение { get; set; }
        public bool ПоказатьМеню { get; set; }
        public bool ПоказыватьНастройки { get; set; }
        public bool ЕстьКартинки { get; set; }
        private Сообщение selectedMessage0;
        /// <summary>
        /// Acts as a tap handler: selecting a message copies it into ВыбранноеСообщение and opens
        /// the menu, then the backing field is reset to null.
        /// </summary>
        public Сообщение SelectedMessage0
        {
            get { return selectedMessage0; } //получаем значение
            set
            {
                // ЕстьКартинки ends up true only when the selected message has a non-null picture
                // list with at least one entry.
                ЕстьКартинки = false;
                SetProperty(ref selectedMessage0, value);
                if (selectedMessage0 != null)
                {
                    ВыбранноеСообщение = selectedMessage0;
                    ПоказатьМеню = true;
                    OnPropertyChanged("ПоказатьМеню");
                    if (ВыбранноеСообщение.СписокКартинок != null) { 
                        if (ВыбранноеСообщение.СписокКартинок.Count > 0) {
                            ЕстьКартинки = true;
                            OnPropertyChanged("ЕстьКартинки");
                        }
                    }
                    // Clearing the selection and raising the change clears the list's selection as
                    // well, so tapping the same message again fires this setter again.
                    selectedMessage0 = null;
                    OnPropertyChanged("ВыбранноеСообщение");
                    OnPropertyChanged("SelectedMessage0");
                }
            }
        }

        /// <summary>
        /// Takes the content of the first answer as the question text; an empty list leaves the
        /// text unchanged but still raises the change.
        /// </summary>
        void ОтветСообщенияСДатой0(List<Сообщение> ответы, string датаТХТ, string ошибка)
        {
            if (ответы.Count > 0)
            {
                ТекстВопроса = ответы[0].Содержание;
            }
            OnPropertyChanged("ТекстВопроса");
        }

        /// <summary>
        /// Counts the bound, filtered collection, not the full СписокСообщений, so the number drops
        /// when filters hide messages.
        /// </summary>
        public int КоличествоСообщений
        {
            get
            {
                if (СписокСообщенийПереписка == null)
                {
                    return 0;
                }
                return СписокСообщенийПереписка.Count;
            }
        }

        public string РежимМедиа { get; set; }
        public string РежимНовогоВопроса { get; set; }
        /// <summary>
        /// This filter and the four below only wrap static flags on Сообщение, so a change is
        /// visible to every instance of this view model and to any code reading those flags.
        /// </summary>
        public bool ФильтрСкрыть
        {
            get
            {
                return evdetro.Data.Сообщение.ФлагСкрытыеОтПоказа;
            }
            set
            {
                evdetro.Data.Сообщение.ФлагСкрытыеОтПоказа = value;
                OnPropertyChanged("ФильтрСкрыть");
            }
        }
        public bool ФильтрОжиданиеПроверки
        {
            get
            {
                return evdetro.Data.Сообщение.ФлагОжидаютПроверку;
            }
            set
            {
                evdetro.Data.Сообщение.ФлагОжидаютПроверку = value;
                OnPropertyChanged("ФильтрОжиданиеПроверки");
            }
        }

        public bool ФильтрОтказ
        {
            get
            {
                return evdetro.Data.Сообщение.ФлагЗапретНаПоказ;
            }
            set
            {
                evdetro.Data.Сообщение.ФлагЗапретНаПоказ = value;
                OnPropertyChanged("ФильтрОтказ");
            }
        }

        public bool ФильтрЛояльные
        {
            get
            {
                return evdetro.Data.Сообщение.ФлагЛояльных;
            }
            set
            {
                evdetro.Data.Сообщение.ФлагЛояльных = value;
                OnPropertyChanged("ФильтрЛояльные");
            }
        }

        public bool ФильтрНеЛояльные
        {
            get
            {
                return evdetro.Data.Сообщение.ФлагНеЛояльных;
            }
            set
            {
                evdetro.Data.Сообщение.ФлагНеЛояльных = value;
                OnPropertyChanged("ФильтрНеЛояльные");
            }
        }

        /// <summary>
        /// IsBusy is set before the background rebuild starts and is cleared by
        /// ОбновитьВидимостьФоново when it finishes.
        /// </summary>
        void ОбновитьВидимость()
        {
            IsBusy = true;
            Task.Run(() => { ОбновитьВидимостьФоново(); });
        }

        void ОбновитьВидимостьФоново()
        {
            // Builds a new collection from the full list, keeping its order and only the messages
            // whose ПоказыватьВСписке is true, and then raises one change for the whole
            // collection.
            СписокСообщенийПереписка = new ObservableCollection<Сообщение>(СписокСообщений.Where(i => i.ПоказыватьВСписке));
            OnPropertyChanged("СписокСообщенийПереписка");
            IsBusy = false;
        }



        private Command onМеню;
        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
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
        /// Dispatches on the command parameter as a string; a non-string or unrecognised parameter
        /// matches no branch and does nothing.
        /// </summary>
        private async void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Вопрос")
            {
                РежимНовогоВопроса = "Ввод";
                OnPropertyChanged("РежимНовогоВопроса");
            }

            else if (параметр as string == "РежимМедиа")
            {
                // "Отмена" leaves РежимМедиа unchanged.
                string вариант = await ОпцииViewModel.ВыборРежимаМедиа();
                if (вариант == "Отмена") { return; }
                РежимМедиа = вариант;
                OnPropertyChanged("РежимМедиа");
            }

            else if (параметр as string == "Статистика")
            {
                evdetro.Data.Статистика кар = new evdetro.Data.Статистика();
                кар.Заполнить(Item);
                кар.ЭтоОбсуждение = true;
                кар.НаименованиеПериода = "ВСЕГО";
                СтатистикаPopup статистика = new СтатистикаPopup();
                (статистика.BindingContext as СтатистикаViewModel).БазовыйЭлемент = кар;
                Application.Current.MainPage.Navigation.ShowPopup(статистика);
            }
           else if (параметр as string == "ФильтрЛояльные")
            {
                // The property setter already raises its change; ОбновитьВидимость then rebuilds
                // the visible list using the new flag.
                ФильтрЛояльные = !ФильтрЛояльные;
                OnPropertyChanged("ФильтрЛояльные");
                ОбновитьВидимость();
            }
           else if (параметр as string == "ФильтрНеЛояльные")
            {
                ФильтрНеЛояльные = !ФильтрНеЛояльные;
                OnPropertyChanged("ФильтрНеЛояльные");
                ОбновитьВидимость();
            }
            else if (параметр as string == "ПросмотретьАвтора")
            {
                ПоказатьМеню = false;
                OnPropertyChanged("ПоказатьМеню");
                // IsBusy stays set until the author card page raises ВозвратНаГлавную, which is
                // handled by СбросОжидания.
                IsBusy = true;
                КарточкаИзбирателяPage страница = new КарточкаИзбирателяPage();
                (страница.BindingContext as КарточкаИзбирателяViewModel).ИДItem = ВыбранноеСообщение.Автор;
                (страница.BindingContext as КарточкаИзбирателяViewModel).ВозвратНаГлавную += СбросОжидания;
                await Navigation.PushAsync(страница);
            }
            else if (параметр as string == "ФильтрСкрыть")
            {
                ФильтрСкрыть = !ФильтрСкрыть;
                OnPropertyChanged("ФильтрСкрыть");
                ОбновитьВидимость();
            }
            else if (параметр as string == "ФильтрОтказ")
            {
                ФильтрОтказ = !ФильтрОтказ;
                OnPropertyChanged("ФильтрОтказ");
                ОбновитьВидимость();
            }
            else if (параметр as string == "ФильтрОжиданиеПроверки")
            {
                ФильтрОжиданиеПроверки = !ФильтрОжиданиеПроверки;
                OnPropertyChanged("ФильтрОжиданиеПроверки");
                ОбновитьВидимость();
            }
            else if (параметр as string == "Просмотр")
            {
                // The picture is unmarked before viewing, and the selection is cleared afterwards
                // even when no picture was selected.
                if (selectedКартинка != null)
                {
                    selectedКартинка.Выделен = false;
                    OnPropertyChanged("SelectedКартинка");
                    await selectedКартинка.ПросмотретьМедиа();
                }
                SelectedКартинка = null;
                OnPropertyChanged("SelectedКартинка");
            }
            else if (параметр as string == "ОткрытьСтатья")
            {
                // As with the author card, IsBusy is cleared only when the article page raises
                // ВозвратНаГлавную.
                IsBusy = true;
                СтатьяPage страница = new СтатьяPage();
                (страница.BindingContext as СтатьяViewModel).Item = Item;
                (страница.BindingContext as СтатьяViewModel).ОткрытИзОбсуждения = true;
                (страница.BindingContext as СтатьяViewModel).ВозвратНаГлавную += СбросОжидания;
                await Navigation.PushAsync(страница);
            }
            else if (параметр as string == "УдалитьОснование")
            {
                УстановитьОснование(null);
            }
            else if (параметр as string == "Удалить")
            {
                СписокКартинок.Remove(selectedКартинка);
                OnPropertyChanged("СписокКартинок");
            }
            else if (параметр as string == "ОчиститьСодержание")
            {
                Содержание = "";
                OnPropertyChanged("Содержание");
            }
            else if (параметр as string == "СкрытьПричинуОтказа")
            {
                ПоказыватьПричинуОтказа = false;
                OnPropertyChanged("ПоказыватьПричинуОтказа");
            }
            else if (параметр as string == "СкрытьМеню")
            {
                ПоказатьМеню = false;
                OnPropertyChanged("ПоказатьМеню");
            }
            else if (параметр as string == "Ответить")
            {
                ПоказатьМеню = false;
                OnPropertyChanged("ПоказатьМеню");
                УстановитьОснование(ВыбранноеСообщение);
            }
            else if (параметр as string == "ЛичноеСообщение")
            {
                ПоказатьМеню = false;
                OnPropertyChanged("ПоказатьМеню");
                // The private-message page gets the selected message as its basis and a Лицензии
                // record whose Id is the message author.
                ОбращениеИзбирателяPage страницаОбращения = new ОбращениеИзбирателяPage();
                (страницаОбращения.BindingContext as ОбращениеИзбирателяViewModel).ОснованиеСообщения = ВыбранноеСообщение;
                (страницаОбращения.BindingContext as ОбращениеИзбирателяViewModel).Item = new evdetro.Data.Лицензии { Id = ВыбранноеСообщение.Автор };
                Navigation.PushAsync(страницаОбращения);
            }

            else if (параметр as string == "Просмотр картинок")
            {
                ПоказатьМеню = false;
                OnPropertyChanged("ПоказатьМеню");
                await ВыбранноеСообщение.ПросмотрМедиа();
            }

            else if (параметр as string == "МодерацияУспешноЛояльно")
            {
                // Each moderation choice maps to an integer result code; МодерацияВернутьОтказ and
                // МодерацияУспешноНейтрально both send 2.
                ВыболнитьМодерацию(4);
            }

            else if (параметр as string == "МодерацияВернутьОтказ")
            {
                ВыболнитьМодерацию(2);
            }
            else if (параметр as string == "МодерацияУспешноНейтрально")
            {
                ВыболнитьМодерацию(2);
            }
            else if (параметр as string == "МодерацияУспешноНеЛояльно")
            {
                ВыболнитьМодерацию(3);
            }
            else if (параметр as string == "МодерацияОтказ")
            {
                ConstantSQLite КонстантыSQLite = new ConstantSQLite();

                string ТХТПричин = КонстантыSQLite.СписокПричинОтказаТХТ;

                // The refusal reasons are the stored text split on "\n"; StringSplitOptions.None
                // keeps empty entries, so a trailing newline yields an empty option.
                string[] Причины = ТХТПричин.Split(new string[] { "\n" }, StringSplitOptions.None);

                string выбор = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Выберите причину отказа", "Отмена", null, Причины);
                // Dismissing the sheet returns null, and that is handled the same way as "Отмена".
                if (выбор == null || выбор == "Отмена") { return; }

                ПричинаОтказа = выбор;
                OnPropertyChanged("ПричинаОтказа");
                ВыболнитьМодерацию(1, ПричинаОтказа);
            }
            else if (параметр as string == "СкрытьНастройки")
            {
                ПоказыватьНастройки = false;
                OnPropertyChanged("ПоказыватьНастройки");
            }
            else if (параметр as string == "ИзменитьОтображение")
            {
                Скрыть = !Скрыть;
                OnPropertyChanged("Скрыть");
            }
            else if (параметр as string == "ИзменитьОбсуждение")
            {
                Архив = !Архив;
                OnPropertyChanged("Архив");
            }
            else if (параметр as string == "ИзменитьВажность")
            {
                string[] массив = new string[] { "Обыкновенное", "Важное", "Архиважное" };
                // A dismissed sheet returns null, which matches no branch, so Важность is
                // unchanged but its change is still raised.
                string выбор = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Выберите важность обсуждения", "Отмена", null, массив);
                if (выбор == "Отмена") { return; }
                if (выбор == "Обыкновенное") { Важность = ВидВажности.Обыкновенное; }
                else if (выбор == "Важное") { Важность = ВидВажности.Важное; }
                else if (выбор == "Архиважное") { Важность = ВидВажности.Архиважное; }
                OnPropertyChanged("Важность");
            }

            else if (параметр as string == "ПрименитьНастройки")
            {
                // The edited settings are copied into Item before the request, so Item already
                // holds them even if the server reports an error.
                Item.Скрыть = Скрыть;
                Item.Архив = Архив;
                Item.Важность = Важность;
                Item.ПримечаниеОбсуждения = Примечание;
                Item.РежимМедиа = РежимМедиа;
                evdetro.Models.СтатьиWEB сервис = new СтатьиWEB();
                сервис.Ответ += ОтветПрименить;
                сервис.ДобавитьОбсуждение(Item);
            }
            else if (параметр as string == "ОткрытьНастройки")
            {
                // Loads the current values from Item into separate editable properties, so edits
                // reach Item only through "ПрименитьНастройки".
                ПоказыватьНастройки = true;
                Скрыть = Item.Скрыть;
                Архив = Item.Архив;
                Важность = Item.Важность;
                РежимМедиа = Item.РежимМедиа;
                Примечание = Item.ПримечаниеОбсуждения;
                OnPropertyChanged("Скрыть");
                OnPropertyChanged("Архив");
                OnPropertyChanged("Важность");
                OnPropertyChanged("РежимМедиа");
                OnPropertyChanged("Примечание");
                OnPropertyChanged("ПоказыватьНастройки");
            }
        }

        public bool Скрыть { get; set; }
        public bool Архив { get; set; }
        public ВидВажности Важность { get; set; }
        public string Примечание { get; set; }
        public bool ПоказатьОшибку { get; set; }
        public string ТекстПредупреждения { get; set; }
        /// <summary>
        /// The optional texts default to empty strings, so an error shown without them also clears
        /// any earlier warning and question text.
        /// </summary>
        void ВывестиОшибку(string текстОшибки, string текстПредупреждия = "", string текстВопроса = "")
        {
            ТекстОшибки = текстОшибки;
            ТекстПредупреждения = текстПредупреждия;
            ТекстВопроса = текстВопроса;
            ПоказатьОшибку = true;
            OnPropertyChanged("ТекстОшибки");
            OnPropertyChanged("ТекстПредупреждения");
            OnPropertyChanged("ТекстВопроса");
            OnPropertyChanged("ПоказатьОшибку");
        }

        /// <summary>
        /// Only an empty error string closes the settings panel; any other value is shown and
        /// leaves the panel open.
        /// </summary>
        void ОтветПрименить(string ответ, string ошибка)
        {
            if (ошибка != "")
            {
                ВывестиОшибку(ошибка);
                return;
            }
            ПоказыватьНастройки = false;
            OnPropertyChanged("ПоказыватьНастройки");
        }

        /// <summary>
        /// Needs a selected message. Its status and discussion picture are updated locally before
        /// the server answers, and the menu closes at once.
        /// </summary>
        void ВыболнитьМодерацию(int результатМодерации, string Причина = "")
        {
            ВыбранноеСообщение.СтатусМодерации = (РезультатМодерации)результатМодерации;
            ВыбранноеСообщение.ОбновитьКартинкуОбсуждения();
            evdetro.Models.СообщенияWEB сервис = new СообщенияWEB();
            сервис.Ответ += ОтветОтправкиМодрации;
            сервис.ОтправитьРезультатМодерации(ВыбранноеСообщение, результатМодерации, Причина, false);
            ПоказатьМеню = false;
            OnPropertyChanged("ПоказатьМеню");
        }

        public bool ВыборПричиныОтказа { get; set; }
        public string ПричинаОтказа { get; set; }
        /// <summary>
        /// After a moderation answer, whether or not it reports an error, the stored reason is
        /// cleared and СчетчикОбновления is set to 100000.
        /// </summary>
        private void ОтветОтправкиМодрации(string ответ, string ошибка)
        {
            ПричинаОтказа = null;
            OnPropertyChanged("ПричинаОтказа");
            СчетчикОбновления = 100000;
        }

        private void СбросОжидания(string ответ, string ошибка)
        {
            IsBusy = false;
        }

        /// <summary>
        /// Clears the picture list of every message in the full list, not just the visible ones,
        /// and then sets the static StartViewModel.СчетчикПотока to 4000.
        /// </summary>
        private void ОсвободитьКартинки()
        {
            int Счетчик = 0;
            foreach (evdetro.Data.Сообщение сб in СписокСообщений)
            {
                if (сб.СписокКартинок != null) {
                    if (сб.СписокКартинок.Count > 0)
                    {
                        Счетчик += 1;
                        сб.СписокКартинок.Clear();
                    }
                }
            }
            
            StartViewModel.СчетчикПотока = 4000;
        }
        public Thread Поток0 { get; set; }
        /// <summary>
        /// Declared with new, so it hides the base class member of the same name; the command is
        /// created on first access.
        /// </summary>
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        /// <summary>
        /// Back closes one overlay at a time, in the order settings, menu, picture viewer; the
        /// screen is left only when none of them is open.
        /// </summary>
        public void Выход()
        {
            if (ПоказыватьНастройки)
            {
                ПоказыватьНастройки = false;
                OnPropertyChanged("ПоказыватьНастройки");
                return;
            }
            if (ПоказатьМеню)
            {
                ПоказатьМеню = false;
                OnPropertyChanged("ПоказатьМеню");
                return;
            }
            if (ПросматриватьКартинок)
            {
                ПросматриватьКартинок = false;
                OnPropertyChanged("ПросматриватьКартинок");
                return;
            }
            // Pictures are released on the thread pool, and the base exit runs without waiting for
            // it.
            Task.Run(() => { ОсвободитьКартинки(); });
            base.Выход();
        }

        private void НажатьОтправить0()
        {
            СообщенияWEB сервис = new СообщенияWEB();
            evdetro.Data.Сообщение НовоеСообщение = new evdetro.Data.Сообщение();
            НовоеСообщение.Содержание = Содержание;
            НовоеСообщение.ТипОбъекта = "";
            НовоеСообщение.НаименованиеОбъекта = "";
            НовоеСообщение.ТипСообщения = "Исходящие";
            // A reply stores its parent's Id in ИДОбъекта; a top-level message stores an empty
            // string.
            if (ОснованиеСообщения == null)
            {
                НовоеСообщение.ИДОбъекта = "";
            }
            else {
                НовоеСообщение.ИДОбъекта = ОснованиеСообщения.Id;
            }
            НовоеСообщение.ИДСтатья = Item.Id;

            // Pictures are copied into new lists, so later changes to СписокКартинок, including
            // clearing the form, do not change the message being sent.
            НовоеСообщение.УпаковатьКартинкиСоздатель(new List<Картинка>(СписокКартинок));
            НовоеСообщение.списокКартинок = new List<Картинка>(СписокКартинок);
            сервис.Ответ += ПолучитьРезультатОтправки;
            // The message is kept so the result callback can assign the Id returned by the server.
            СообщениеНаОтправку = НовоеСообщение;
            // The form is cleared before sending; on a failed send ПолучитьРезультатОтправки restores
            // it from the saved data.
            СбросДанныхСообщения();
            сервис.Отправить0(НовоеСообщение, false);
        }

        /// <summary>
        /// With an empty error string the answer counts as success; otherwise the form is restored
        /// from the saved data.
        /// </summary>
        private async void ПолучитьРезультатОтправки(string ответ, string ошибка)
        {
            if (ошибка == "")
            {
                try
                {
                    // Only an answer that parses as a Guid becomes the message Id; any other
                    // answer is ignored, yet ЗавершениеОтправки still runs.
                    Guid Гуид = Guid.Parse(ответ);
                    string строка = Гуид.ToString();
                    СообщениеНаОтправку.Id = ответ;
                }
                catch (Exception)
                { }
                await ЗавершениеОтправки();
                
            }
            else
            {
                ВостановлениеДанныхСообщения();
            }
            // IsBusy is cleared on both success and failure.
            IsBusy = false;
        }

        public bool ПоказыватьПричинуОтказа { get; set; }
    }
}

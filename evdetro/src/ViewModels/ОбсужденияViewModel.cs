/*
 * Shows an article's discussion thread, sends new messages with attached pictures, and offers the
 * article's surveys. Setting Item is the real start: it stores the card id, loads pictures and
 * asks ОпросWEB for an active survey. That survey's handler then asks for a second survey, which
 * is kept until the user leaves. The base class drives refreshes through the ПроцедураОбновить and
 * ПроцедураОтправить hooks set in the constructor. Each refresh merges newly fetched messages into
 * СписокСообщений and СписокСообщенийПереписка, which must hold the same messages. Sending tags
 * the message with its own id and resets the form only when the matching reply arrives.
 */
using KlientDB;
using SaleDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using evdetro.Data;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Threading.Tasks;
using evdetro.Models;
using Шифрование0;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Two lists hold the messages: СписокСообщений is a plain list used for Find lookups, and
    /// СписокСообщенийПереписка is the bound collection. Both get the same inserts.
    /// </summary>
    public class ОбсужденияViewModel : BaseViewModelОбъект
    {
        /// <summary>
        /// Признак того что открытие страницы произошло из элемента статьи на сайте, а не из своего внутреннего сервиса
        /// </summary>
        public bool ОткрытИзСтатьи { get; set; }
        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }
        private Статьи item;
        /// <summary>
        /// Set while a refresh request is in flight so that Обновить does not start a second one.
        /// ОтветНаОбновить clears it.
        /// </summary>
        public bool ОжиданиеОбновление;
        /// <summary>
        /// Id of the last message handed to СообщенияWEB.Отправить. ПолучитьРезультатОтправки
        /// compares the reply against it.
        /// </summary>
        private string ИД;
        public Статьи Item
        {
            get
            {
                return item;
            }
            set
            {
                // The survey request is chained: its handler ОтветНаОпрос issues the exit-survey
                // request, so both always use this Item's id.
                item = value;
                OnPropertyChanged("Item");
                if (item != null)
                {
                    ИДКарточки = item.Id;

                    ОпросWEB OpWEB = new ОпросWEB();
                    OpWEB.ОтветОпрос += ОтветНаОпрос;
                    OpWEB.ПолучитьАктивныйОпрос("200", "0", Item.Id);
                    // Resets the base class refresh counter each time a new article is assigned.
                    СчетчикОбновления = 4000;
                    ВостановитьКартинки();
                }
            }
        }
        /// <summary>
        /// Handles the answer for an active survey. It shows the survey only when it has an id and
        /// differs from the static ИДПоследнегоОпроса, so a survey already shown is not opened
        /// again by this or any other instance.
        /// </summary>
        void ОтветНаОпрос(Опрос опрос, string ошибка)
        {
            // Opening a page has to happen on the UI thread, while this handler may be called from
            // a web callback thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (опрос.ИД != null && ОпросViewModel.ИДПоследнегоОпроса != опрос.ИД)
                {
                    ОпросViewModel.ИДПоследнегоОпроса = опрос.ИД;
                    ОткрытьОпрос(опрос,true);
                }
            });
            // Runs whether or not a survey was shown, and from the callback thread rather than the
            // UI thread.
            ОпросWEB OpWEB = new ОпросWEB();
            OpWEB.ОтветОпрос += ОтветНаОпросВыход;
            OpWEB.ПолучитьАктивныйОпрос("200", "100", this.Item.Id);
        }
        /// <summary>
        /// A survey held back until the user leaves. Выход shows it once and then clears it.
        /// </summary>
        public Опрос ОпросНаВыходе { get; set; }
        void ОтветНаОпросВыход(Опрос опрос, string ошибка)
        {
            // An answer without an id means there is no exit survey, and any earlier value is
            // kept.
            if (опрос.ИД != null)
            {
                ОпросНаВыходе = опрос;
            }
        }
        /// <summary>
        /// When ЗакрыватьСтраницу is true, answering the survey pops the page on top: the survey
        /// page itself, shown modally.
        /// </summary>
        void ОткрытьОпрос(Опрос опрос, bool ЗакрыватьСтраницу)
        {
            // The survey view model is reached through the page's BindingContext, so the page must
            // create an ОпросViewModel as its binding context.
            Views.ОпросPage ОсновнаяСтраница = new Views.ОпросPage();
            (ОсновнаяСтраница.BindingContext as ОпросViewModel).Item = опрос;
            if (ЗакрыватьСтраницу)
            {
                (ОсновнаяСтраница.BindingContext as ОпросViewModel).СобытиеОтвет += ЗакытьПослеОпроса;
            }
            Navigation.PushModalAsync(ОсновнаяСтраница);
        }
        /// <summary>
        /// Subscribed to ОпросViewModel.СобытиеОтвет, which fires once the answers are sent; the
        /// pop is marshalled to the UI thread.
        /// </summary>
        void ЗакытьПослеОпроса(string ответ, string ошибка)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Navigation.PopAsync();

            });
        }
        /// <summary>
        /// Static, so the last constructed instance's value of the local "ТорговаяМарка" constant
        /// is what every reader sees.
        /// </summary>
        public static string ФИОПолитика { get; set; }
        public ОбсужденияViewModel()
        {
            ConstantSQLite КонтантаЧТ = new ConstantSQLite();
            СписокСообщений = new List<Сообщение>();
            ФИОПолитика = КонтантаЧТ.Получить("ТорговаяМарка");
            ПоказыватьВопрос = false;
            // Unsubscribing first keeps this instance from getting two handlers, so one message
            // does not call УстановитьОснование twice.
            MessagingCenter.Unsubscribe<object>(this, "UpdateBaseMessageОснование");
            MessagingCenter.Subscribe<object>(this, "UpdateBaseMessageОснование", (данные) =>
            {
                УстановитьОснование(данные);
            }, null);
            СписокКартинок = new ObservableCollection<Картинка>();
            СообщенияWEB СобщенияДанные = new СообщенияWEB();
            СписокСообщенийПереписка = new ObservableCollection<Сообщение>();
            // The new-question panel starts in "Вопрос" mode. The "Вопрос" menu command switches
            // it to "Ввод".
            РежимНовогоВопроса = "Вопрос";
            // Busy stays on until the first refresh answer arrives in ОтветНаОбновить.
            IsBusy = true;
            OnPropertyChanged("СписокСообщенийПереписка");
            ПроцедураОтправить = НажатьОтправить0;
            ПроцедураОбновить = Обновить;
            // The base refresh runs on a worker thread. Обновить returns at once while Item is
            // still null, so any refresh before the page assigns Item does nothing.
            Task.Run(() => { ОбновитьДанные(); });
        }
        /// <summary>
        /// Asks only for messages newer than ДатаОбновленияТХТ; null on the first call, since only
        /// ОтветНаОбновить assigns it.
        /// </summary>
        public void Обновить()
        {
            if (Item == null) { return; }
            if (ОжиданиеОбновление)
            {
                return;
            }
            ОжиданиеОбновление = true;
            СообщенияWEB DataWeb = new СообщенияWEB();
            DataWeb.ОтветСообщенияСДатой += ОтветНаОбновить;
            DataWeb.СообщенияОбсуждения(Item, ДатаОбновленияТХТ);
        }
        /// <summary>
        /// Дата последнего обновления, внутренняя нужна для того чтобы определить нужно ли обновлять список сообщений
        /// </summary>
        public string ДатаОбновленияТХТ { get; set; }

        /// <summary>
        /// Merges a refresh answer. For example, with messages already shown and ответ = [A, B],
        /// where both ids are new, each is inserted at index 0 in turn, so both lists end up
        /// starting B, A, then the older messages. Ids already present are skipped.
        /// </summary>
        public void ОтветНаОбновить(List<Сообщение> ответ, string дата, string ошибка)
        {
            try
            {
                // An empty date from the server keeps the previous watermark, so the next request
                // does not refetch everything.
                if (дата != "")
                {
                    ДатаОбновленияТХТ = дата;
                }

                ConstantSQLite КонтантаЧТ = new ConstantSQLite();
                if (ДатаОбновленияТХТ != null)
                {
                    // Persisted per article under "ДатаСвязи" plus the article id.
                    КонтантаЧТ.SaveItem("ДатаСвязи" + this.Item.Id, ДатаОбновленияТХТ);
                }

                if (СписокСообщенийПереписка != null && СписокСообщенийПереписка.Count > 0)
                {
                    if (ответ.Count > 0)
                    {
                        foreach (var сб in ответ)
                        {
                            var Найден = СписокСообщений.Find((i) => i.Id == сб.Id);

                            if (Найден == null)
                            {
                                СписокСообщений.Insert(0, сб);
                                СписокСообщенийПереписка.Insert(0, сб);
                            }
                        }
                    }
                }
                else
                {
                    // First load, or an empty thread: the answer replaces both lists outright
                    // instead of being merged.
                    СписокСообщений = ответ;
                    СписокСообщенийПереписка = new ObservableCollection<Сообщение>(СписокСообщений);
                }

                // Links replies to the message they answer by looking up ИДОбъекта among the
                // loaded messages. A target that is not loaded leaves Основание null, and only
                // messages in this answer are linked.
                foreach (var Сообщение in ответ)
                {
                    if (Сообщение.ИДОбъекта != "")
                    {
                        if (Сообщение.Основание == null)
                        {
                            Сообщение.Основание = СписокСообщений.Find((i) => i.Id == Сообщение.ИДОбъекта);
                        }
                    }
                }

                // Raising Item refreshes every binding that goes through Item.
                OnPropertyChanged("Item");
            }
            catch { }
            ОжиданиеОбновление = false;
            IsBusy = false;
        }


        /// <summary>
        /// Linear search of the given collection; returns the first message with a matching id, or
        /// null.
        /// </summary>
        private Сообщение ПолучитьСообщение(ObservableCollection<Сообщение> списокДанных, string id)
        {
            foreach (var Сообщение1 in списокДанных)
            {
                if (Сообщение1.Id == id)
                {
                    return Сообщение1;
                }
            }
            return null;
        }


        public Сообщение ВыбранноеСообщение { get; set; }

        private Сообщение selectedMessage0;

        /// <summary>
        /// Works as a tap action rather than a lasting selection: the field is reset to null and
        /// notified at the end, so the same message can be tapped again.
        /// </summary>
        public Сообщение SelectedMessage0
        {
            get { return selectedMessage0; }
            set
            {
                SetProperty(ref selectedMessage0, value, "SelectedMessage0");
                if (selectedMessage0 != null)
                {
                    ВыбранноеСообщение = selectedMessage0;
                    // A rejected message opens the rejection panel, and the moderation history
                    // answer fills ТекстВопроса. A message with pictures opens the media viewer
                    // instead.
                    if (selectedMessage0.СтатусМодерации == РезультатМодерации.Отказано )
                    {
                        ПоказыватьПричинуОтказа = true;
                        evdetro.Models.СообщенияWEB СобщенияДанные = new evdetro.Models.СообщенияWEB();
                        СобщенияДанные.ПолучитьИсториюМодерации(ВыбранноеСообщение,false);
                        СобщенияДанные.ОтветСообщенияСДатой += ОтветСообщенияСДатой0;
                        OnPropertyChanged("ПоказыватьПричинуОтказа");
                    }
                    else if (selectedMessage0.СписокКартинок != null && selectedMessage0.СписокКартинок.Count > 0)
                    {
                        selectedMessage0.ПросмотрМедиа();
                    }
                    selectedMessage0 = null;
                    OnPropertyChanged("ВыбранноеСообщение");
                    OnPropertyChanged("SelectedMessage0");
                }
            }
        }
        /// <summary>
        /// Takes the first history entry's content as the reason text. An empty answer leaves
        /// ТекстВопроса unchanged but still notifies.
        /// </summary>
        private void ОтветСообщенияСДатой0(List<Сообщение> ответы, string датаТХТ, string ошибка)
        {
            if (ответы.Count > 0)
            {
                ТекстВопроса = ответы[0].Содержание;
            }
            OnPropertyChanged("ТекстВопроса");
        }

        private Command onМеню;
        public string РежимНовогоВопроса { get; set; }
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
        void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Вопрос")
            {

                РежимНовогоВопроса = "Ввод";
                OnPropertyChanged("РежимНовогоВопроса");

            }
            else if (параметр as string == "Просмотр")
            {
                // "Просмотр" works on the picture selected in the attachment list: it clears the
                // highlight, opens the viewer, then drops the selection.
                selectedКартинка.Выделен = false;
                OnPropertyChanged("SelectedКартинка");
                evdetro.ViewModels.КартинкаViewModel.ПоказатьКартинку(selectedКартинка, false);
                SelectedКартинка = null;
                OnPropertyChanged("SelectedКартинка");
            }
            else if (параметр as string == "ОчиститьСодержание")
            {
                Содержание = "";
                OnPropertyChanged("Содержание");
            }
            else if (параметр as string == "ОткрытьСтатья")
            {
                // When the discussion was opened from the article, going back returns to it
                // instead of pushing a new article page.
                if (ОткрытИзСтатьи)
                {
                    Выход();
                }
                else
                {
                    // Busy stays on until the article page raises ВозвратНаГлавную, which calls
                    // СбросОжидания. ОткрытИзОбсуждения lets that page do the same reverse check.
                    IsBusy = true;
                    Views.СтатьяPage page = new Views.СтатьяPage();
                    (page.BindingContext as СтатьяViewModel).Item = Item;
                    (page.BindingContext as СтатьяViewModel).ОткрытИзОбсуждения = true;
                    (page.BindingContext as СтатьяViewModel).ВозвратНаГлавную += СбросОжидания;
                    Navigation.PushAsync(page);
                }
            }
            else if (параметр as string == "УдалитьОснование")
            {
                УстановитьОснование(null);
            }
            else if (параметр as string == "Удалить")
            {
                // Removes the selected picture from the attachments of the message being written.
                СписокКартинок.Remove(selectedКартинка);
                OnPropertyChanged("СписокКартинок");
            }
            else if (параметр as string == "СкрытьПричинуОтказа")
            {
                ПоказыватьПричинуОтказа = false;
                OnPropertyChanged("ПоказыватьПричинуОтказа");

            }
        }


        void СбросОжидания(String ответ, String ошибка)
        {
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }


        /// <summary>
        /// Bound to the back action and hides the base command, so every back press goes through
        /// the staged Выход below.
        /// </summary>
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        /// <summary>
        /// Each call handles one stage: first it closes the picture viewer, then it shows a pending
        /// exit survey, and only then does it leave. For example, with an exit survey pending and
        /// no viewer open, the first press opens the survey and the second press leaves.
        /// </summary>
        public void Выход()
        {
            if (ПросматриватьКартинок)
            {
                ПросматриватьКартинок = false;
                OnPropertyChanged("ПросматриватьКартинок");
                return;
            }
            else if (ОпросНаВыходе != null)
            {
                ОткрытьОпрос(ОпросНаВыходе, true);
                // Cleared right after it is shown, so the next press does not show it again.
                ОпросНаВыходе = null;
                return;
            }
            // Pictures are released in the background before the base class leaves the page.
            Task.Run(() => { ОсвободитьКартинки(); });
            base.Выход();
        }
        /// <summary>
        /// Empties the picture list of every loaded message, then sets StartViewModel.СчетчикПотока
        /// to 4000.
        /// </summary>
        private void ОсвободитьКартинки()
        {
            int a = 0;
            foreach (Сообщение Сообщ in СписокСообщений)
            {
                if (Сообщ.СписокКартинок != null && Сообщ.СписокКартинок.Count > 0)
                {
                    a++;
                    Сообщ.СписокКартинок.Clear();
                }
            }
            StartViewModel.СчетчикПотока = 4000;
        }

        /// <summary>
        /// Called by the base class as ПроцедураОтправить. The message goes out as "Входящий" and
        /// carries the article id and any reply target.
        /// </summary>
        private void НажатьОтправить0()
        {
            IsBusy = true;
            СообщенияWEB СобщенияДанные = new СообщенияWEB();

            Сообщение Сообщ = new Сообщение();
            Сообщ.Содержание = Содержание;

            Сообщ.ТипСообщения = "Входящий";
            Сообщ.ТипОбъекта = "";
            Сообщ.НаименованиеОбъекта = "";
            if (ОснованиеСообщения == null)
            {
                // No reply target is sent as an empty ИДОбъекта, which ОтветНаОбновить also treats
                // as "not a reply".
                Сообщ.ИДОбъекта = "";
            }
            else
            {
                Сообщ.ИДОбъекта = ОснованиеСообщения.Id;
            }

            Сообщ.ИДСтатья = Item.Id;
            // Both calls get new list copies, so clearing СписокКартинок after sending leaves the
            // outgoing message's pictures intact.
            Сообщ.УпаковатьКартинкиСоздатель(new List<Картинка>(СписокКартинок));
            Сообщ.СписокКартинок = new List<Картинка>(СписокКартинок);

            // Stored before sending so that the reply can be matched.
            ИД = Сообщ.Id;
            СобщенияДанные.Ответ += ПолучитьРезультатОтправки;

            СобщенияДанные.Отправить(Сообщ, false);

            // The input text is cleared right away, without waiting for the send result.
            Содержание = "";
            OnPropertyChanged("Содержание");


        }
        /// <summary>
        /// Only a reply equal to the sent message's id resets the form. Any other reply leaves
        /// everything, including IsBusy, as it is.
        /// </summary>
        private void ПолучитьРезультатОтправки(String ответ, String ошибка)
        {
            if (ответ == ИД)
            {
                OnPropertyChanged("СчетчикОбновления");
                СписокКартинок.Clear();
                ОснованиеСообщения = null;
                OnPropertyChanged("ОснованиеСообщения");
                OnPropertyChanged("ЕстьОснование");
                СписокКартинок.Clear();
                ИнициализироватьКартинки();
                IsBusy = false;
                Содержание = "";

                OnPropertyChanged("Содержание");
                OnPropertyChanged("СписокКартинок");
                // The refresh counter is set to 40000 after a confirmed send.
                СчетчикОбновления = 40000;

            }

        }
        /// <summary>
        /// Turned on by tapping a rejected message and off by the "СкрытьПричинуОтказа" menu
        /// command.
        /// </summary>
        public bool ПоказыватьПричинуОтказа { get; set; }
    }
}

/*
 * Lists discussions for moderation, keeping the full server data in СписокДанных and the bound,
 * filterable view in СписокСообщений. The constructor loads the stored moderation policy, starts
 * the first data load on a pool thread and asks for an active survey, with the same survey and
 * exit logic as the plain discussion list. Menu commands toggle four filter flags that live as
 * statics on Статьи and rebuild the visible list from the full one. When OnВыбор has a subscriber,
 * a tap hands the item back and closes the page; otherwise it opens the item's discussion page.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static KlientDB.API.ОпросWEB<evdetro.Data.Статьи, evdetro.Data.Картинка, evdetro.Data.Вопрос, evdetro.Data.Опрос, evdetro.Data.ОтветНаВопрос, evdetro.Models.Цвет>;
using static KlientDB.API.СтатьиWEB<evdetro.Data.Статьи, evdetro.Data.Картинка, evdetro.Models.Цвет>;
using Constant = evdetro.Data.Constant;

namespace evdetro.ViewModels
{
    class СписокОбсужденийПолитикViewModel : BaseViewModelСписок
    {
        public ListView SSList { get; set; }
        public ObservableCollection<Статьи> СписокСообщений { get; set; }
        /// <summary>
        /// Full set of loaded articles; replies are merged here, and СписокСообщений is rebuilt
        /// from it whenever a filter changes.
        /// </summary>
        public List<Статьи> СписокДанных { get; set; }
        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }

        private string иДОбъекта;
        public string ИДОбъекта
        {
            get { return иДОбъекта; }
            set { SetProperty(ref иДОбъекта, value); }
        }
        public Статьи ВыбранноеСообщение { get; set; }
        public Thread Поток0 { get; set; }

        private Статьи selectedMessage;
        public Статьи SelectedMessage
        {
            set
            {
                // The value is stored first; for a non-null item the setter either rejects it,
                // opens it, or returns it to an OnВыбор subscriber.
                SetProperty(ref selectedMessage, value);
                if (selectedMessage != null)
                {
                    // Assigning through the property re-enters this setter with null, which only
                    // stores null and raises the change, clearing the list highlight.
                    if (IsBusy == true)
                    {
                        SelectedMessage = null;
                        return;
                    }
                    IsBusy = true;

                    ВыбранноеСообщение = selectedMessage;

                    // With no OnВыбор subscriber this works as a normal list; with one it works as
                    // a picker: the item and an empty string go to the subscriber and the modal
                    // page is popped without awaiting. IsBusy is not cleared on the picker path.
                    if (OnВыбор == null)
                    {
                        ОбсуждениеПолитикPage ОткрытьФайл = new ОбсуждениеПолитикPage();
                        (ОткрытьФайл.BindingContext as ОбсуждениеПолитикViewModel).Item = ВыбранноеСообщение;
                        (ОткрытьФайл.BindingContext as ОбсуждениеПолитикViewModel).ВозвратНаГлавную += СбросОжидания;
                        Navigation.PushAsync(ОткрытьФайл);
                        SelectedMessage = null;
                        OnPropertyChanged("ВыбранноеСообщение");
                    }
                    else
                    {
                        OnВыбор(ВыбранноеСообщение,"");
                        _ = Navigation.PopModalAsync();
                    }
                }
            }
            get
            {
                return selectedMessage;
            }
        }

        public СписокОбсужденийПолитикViewModel()
        {
            ПроцедураОбновить = Обновить;

            // Asks for the constants under the "Политика Модерации" prefix; the reply arrives in
            // ПолученОтветСловарь.
            ConstantSQLite ЧтениеКонстанты = new ConstantSQLite();
            ЧтениеКонстанты.ОтветСловарь += ПолученОтветСловарь;
            List<string> Префиксы = new List<string>();
            Префиксы.Add("Политика Модерации");
            ЧтениеКонстанты.ПолучитьКонстанты(Префиксы);



            СписокСообщений = new ObservableCollection<Статьи>();
            ИДОбъекта = "";
            OnPropertyChanged("СписокСообщений");
            IsBusy = true;
            Task.Run(() =>
            {
                ОбновитьДанные();
            });

            ОпросWEB Опрос = new ОпросWEB();
            Опрос.ОтветОпрос += ОтветНаОпрос;
            Опрос.ПолучитьАктивныйОпрос("100", "0", "");
        }
        /// <summary>
        /// Every assignment raises the change and writes the new text back as the "Политика
        /// Модерации" constant through ConstantSQLite, passing "Обсуждения" and "Проверять" with
        /// it.
        /// </summary>
        public string ПолитикаМодерации
        {
            get { return политикаМодерации; }
            set
            {
                политикаМодерации = value;
                OnPropertyChanged("ПолитикаМодерации");

                List<Constant> Значения = new List<Constant>();
                Constant Новый = new Constant();
                Новый.Id = "Политика Модерации";
                Новый.Value = политикаМодерации;
                Значения.Add(Новый);


                ConstantSQLite ЗаписатьРезультат = new ConstantSQLite();
                ЗаписатьРезультат.Ответ += ОтветНаУстановкуКонстант;
                ЗаписатьРезультат.УстановитьКонстанты(Значения, "Обсуждения", "Проверять");
            }
        }

        private void ОтветНаУстановкуКонстант(string ответ, string ошибка)
        {

        }

        /// <summary>
        /// Writes the policy into the field, not the property, so loading a stored value does not
        /// trigger a write-back. A null or empty dictionary changes nothing; a missing key throws
        /// KeyNotFoundException, which is swallowed and leaves that value as it was.
        /// </summary>
        private void ПолученОтветСловарь(Dictionary<string, string> Ответ, string Ошибка)
        {
            if (Ответ != null)
                if (Ответ.Count != 0)
                {
                    try
                    {
                        политикаМодерации = Ответ["Политика Модерации"];
                    }
                    catch
                    {

                    }
                    string причины = null;
                    try
                    {
                        // If ПричиныОтказаПубликации is in the reply it is saved locally under the
                        // same key; if not, the exception skips the save.
                        причины = Ответ["ПричиныОтказаПубликации"];
                        ConstantSQLite Записать = new ConstantSQLite();
                        Записать.SaveItem("ПричиныОтказаПубликации", причины);
                    }
                    catch
                    {

                    }
                    OnPropertyChanged("ПолитикаМодерации");
                }
        }

        /// <summary>
        /// Handler for the pages opened from here (discussion, article picker, options): clears
        /// IsBusy when they report back.
        /// </summary>
        private void СбросОжидания(string ответ, string ошибка)
        {
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }

        private void ОтветНаОпрос(Опрос опрос, string ошибка)
        {
            // Same rule as the plain discussion list: a survey with an ИД that differs from the
            // shared ИДПоследнегоОпроса is opened on the main thread, then the exit-time request
            // is issued.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (опрос.ИД != null && ОпросViewModel.ИДПоследнегоОпроса != опрос.ИД)
                {
                    ОпросViewModel.ИДПоследнегоОпроса = опрос.ИД;
                    ОткрытьОпрос(опрос, true);
                }
            });
            ОпросWEB Опрос = new ОпросWEB();
            Опрос.ОтветОпрос += ОтветНаОпросВыход;
            Опрос.ПолучитьАктивныйОпрос("100", "100", "");
        }

        public Опрос ОпросНаВыходе { get; set; }

        private void ОтветНаОпросВыход(Опрос опрос, string ошибка)
        {
            if (опрос.ИД != null)
            {
                ОпросНаВыходе = опрос;
            }
        }

        private void ОткрытьОпрос(Опрос опрос, bool ЗакрыватьСтраницу)
        {
            ОпросPage ОпросСтр = new ОпросPage();
            (ОпросСтр.BindingContext as ОпросViewModel).Item = опрос;
            if (ЗакрыватьСтраницу)
            {
                (ОпросСтр.BindingContext as ОпросViewModel).СобытиеОтвет += ЗакытьПослеОпроса;
            }
            Navigation.PushModalAsync(ОпросСтр);
        }

        private void ЗакытьПослеОпроса(string ответ, string ошибка)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Navigation.PopAsync();
            });
        }

        public void Обновить()
        {
            СтатьиWEB НСИ = new СтатьиWEB();
            НСИ.ОтветСтатьиДата += ОтветНаОбновить;
            НСИ.ПолучитьОбсужденияПолитик(ДатаОбновленияТХТ);
        }

        public string ДатаОбновленияТХТ { get; set; }

        /// <summary>
        /// The merge runs against СписокДанных. When it is null or empty, both lists are rebuilt
        /// from the reply, with СписокСообщений unfiltered until a filter is toggled. Otherwise
        /// items matched by Id get the new ДатаСвязи and refreshed counters in place, and unmatched
        /// ones go to index 0 of both lists.
        /// </summary>
        public void ОтветНаОбновить(List<Статьи> ответ, string ошибка, string дата)
        {
            ДатаОбновленияТХТ = дата;

            IsBusy = false;
            if (СписокСообщений == null)
                СписокСообщений = new ObservableCollection<Статьи>();

            if (СписокДанных != null && СписокДанных.Count != 0)
            {
                foreach (Статьи сб in ответ)
                {
                    bool НоваяСтатья = false;
                    // The merge assumes СписокДанных was filled by an earlier reply.
                    Статьи Поиск = СписокДанных.Find((i) => { return i.Id == сб.Id; });
                    if (Поиск != null)
                    {
                        Поиск.ДатаСвязи = сб.ДатаСвязи;
                        Поиск.ОбновитьПоказатели();
                        НоваяСтатья = true;
                    }
                    if (!НоваяСтатья)
                    {
                        // New items go into both lists at once, so they appear even if the current
                        // filter would hide them, until the next ОбновитьВидимость.
                        СписокДанных.Insert(0, сб);
                        СписокСообщений.Insert(0, сб);
                    }
                }
                OnPropertyChanged("СписокСообщений");
            }
            else
            {
                СписокДанных = new List<Статьи>(ответ);
                СписокСообщений = new ObservableCollection<Статьи>(СписокДанных);
                OnPropertyChanged("СписокСообщений");
            }
        }
        private ICommand onМеню;
        /// <summary>
        /// Subscribing to this event switches a tap from opening the discussion to returning the
        /// chosen article (see SelectedMessage).
        /// </summary>
        public event KlientDB.API.СтатьиWEB<Статьи, Картинка, Цвет>.СобытиеСтатья OnВыбор;

        public ICommand OnМеню
        {
            get
            {
                if (onМеню == null)
                    onМеню = new Command(НажатиеМеню);
                return onМеню;
            }
        }

        /// <summary>
        /// Sets IsBusy, then rebuilds the visible list on a pool thread; ОбновитьВидимостьФоново
        /// clears IsBusy when done.
        /// </summary>
        private void ОбновитьВидимость()
        {
            IsBusy = true;
            Task.Run(() =>
            {
                ОбновитьВидимостьФоново();
            });
        }
        private void ОбновитьВидимостьФоново()
        {
            // Keeps, in their current order, only the items of СписокДанных whose
            // ПоказыватьВСписке is true, then replaces the bound collection whole.
            СписокСообщений = new ObservableCollection<Статьи>(from i in СписокДанных where i.ПоказыватьВСписке select i);
                OnPropertyChanged("СписокСообщений");
            IsBusy = false;
        }
        private string политикаМодерации;

        /// <summary>
        /// The flag lives in a static on Статьи, so it is shared by every instance of this view
        /// model. The setter also raises the matching Цвет property so the filter button's color
        /// follows the flag. The other three flags work the same way.
        /// </summary>
        public bool ФлагФильтрВидимые
        {
            get { return Статьи.ФлагФильтрВидимые; }
            set
            {
                Статьи.ФлагФильтрВидимые = value; OnPropertyChanged("ФлагФильтрВидимые"); OnPropertyChanged("ЦветФильтрВидимые");
            }
        }
        public bool ФлагФильтрСкрытые
        {
            get { return Статьи.ФлагФильтрСкрытые; }
            set
            {
                Статьи.ФлагФильтрСкрытые = value;
                OnPropertyChanged("ФлагФильтрСкрытые"); OnPropertyChanged("ЦветФильтрСкрытые");
            }
        }
        public bool ФлагФильтрОткрыто
        {
            get { return Статьи.ФлагФильтрОткрыто; }
            set
            {
                Статьи.ФлагФильтрОткрыто = value; OnPropertyChanged("ФлагФильтрОткрыто"); OnPropertyChanged("ЦветФильтрОткрыто");
            }
        }
        public bool ФлагФильтрЗапрещено
        {
            get { return Статьи.ФлагФильтрЗапрещено; }
            set
            {
                Статьи.ФлагФильтрЗапрещено = value; OnPropertyChanged("ФлагФильтрЗапрещено"); OnPropertyChanged("ЦветФильтрЗапрещено");
            }
        }
        /// <summary>
        /// One of two fixed colors chosen by the flag; the three colors below follow the same
        /// pattern for their flags.
        /// </summary>
        public Color ЦветФильтрВидимые
        {
            get
            {
                if (ФлагФильтрВидимые)
                    return new Color(128, 128, 128, 192);
                return new Color(128, 128, 128, 64);
            }
        }
        public Color ЦветФильтрСкрытые
        {
            get
            {
                if (ФлагФильтрСкрытые)
                    return new Color(128, 128, 128, 192);
                return new Color(128, 128, 128, 64);
            }
        }
        public Color ЦветФильтрОткрыто
        {
            get
            {
                if (ФлагФильтрОткрыто)
                    return new Color(128, 128, 128, 192);
                return new Color(128, 128, 128, 64);
            }
        }
        public Color ЦветФильтрЗапрещено
        {
            get
            {
                if (ФлагФильтрЗапрещено)
                    return new Color(128, 128, 128, 192);
                return new Color(128, 128, 128, 64);
            }
        }
        /// <summary>
        /// Each filter entry flips its flag and then rebuilds the visible list. Unknown parameters
        /// are ignored.
        /// </summary>
        private void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Вопрос")
            {

            }
            else
                if (параметр as string == "Просмотр")
            {

            }
            else
            if (параметр as string == "Удалить")
            {

            }
            else
            if (параметр as string == "ФильтрВидимые")
            {
                ФлагФильтрВидимые = !ФлагФильтрВидимые;
                ОбновитьВидимость();
            }
            else
            if (параметр as string == "ФильтрСкрытые")
            {
                ФлагФильтрСкрытые = !ФлагФильтрСкрытые;
                ОбновитьВидимость();
            }
            else
            if (параметр as string == "ФильтрОткрыто")
            {
                ФлагФильтрОткрыто = !ФлагФильтрОткрыто;
                ОбновитьВидимость();
            }
            else
            if (параметр as string == "ФильтрЗапрещено")
            {
                ФлагФильтрЗапрещено = !ФлагФильтрЗапрещено;
                ОбновитьВидимость();
            }
            else
            if (параметр as string == "Добавить")
            {
                // Opens the article list as a picker: IsBusy is cleared through СбросОжидания when
                // it returns, a chosen article comes back through ВыборСтатьиДляОбсуждения, and
                // its data load is started before the push.
                IsBusy = true;
                СписокСтатейPage ВыборГлавы = new СписокСтатейPage();
                (ВыборГлавы.BindingContext as СписокСтатейViewModel).ВозвратНаГлавную += СбросОжидания;
                (ВыборГлавы.BindingContext as СписокСтатейViewModel).OnВыборСтатьи += ВыборСтатьиДляОбсуждения;
                (ВыборГлавы.BindingContext as СписокСтатейViewModel).Обновить();
                Navigation.PushAsync(ВыборГлавы);
            }
            else
            if (параметр as string == "Открыть опции")
            {
                // A second tap while a page is already open is ignored.
                if (IsBusy)
                    return;
                IsBusy = true;
                ОпцииPage ФормаОпции = new ОпцииPage();
                (ФормаОпции.BindingContext as ОпцииViewModel).ВозвратНаГлавную += СбросОжидания;
                Navigation.PushAsync(ФормаОпции);
            }
        }

        /// <summary>
        /// Awaits the pop of the picker page before pushing the discussion page for the chosen
        /// article, so the new page goes onto this list's stack. Returning from it clears IsBusy
        /// through СбросОжидания.
        /// </summary>
        private async void ВыборСтатьиДляОбсуждения(Статьи статья, string ошибка)
        {
            await Navigation.PopAsync();
            ОбсуждениеПолитикPage ОткрытьФайл = new ОбсуждениеПолитикPage();
            (ОткрытьФайл.BindingContext as ОбсуждениеПолитикViewModel).Item = статья;
            (ОткрытьФайл.BindingContext as ОбсуждениеПолитикViewModel).ВозвратНаГлавную += СбросОжидания;
            await Navigation.PushAsync(ОткрытьФайл);

        }

        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        public new void Выход()
        {
            // The new OnВыход and Выход hide the base members. A pending exit survey uses up one
            // exit: it is shown and cleared, and only the next Выход reaches base.Выход.
            if (ОпросНаВыходе != null)
            {
                ОткрытьОпрос(ОпросНаВыходе, true);
                ОпросНаВыходе = null;
                return;
            }
            base.Выход();
        }
    }
}

/*
 * Drives a paged reference-list screen that keeps a full loaded list and a filtered, sorted
 * visible copy that the UI binds to. Data comes either from an internal source or from a web
 * request built in Обновить, whose reply ОтветНаОбновить merges in by Id. A background loop
 * started by ОбновитьДанныеСтарт re-runs ПроцедураОбновить about every twenty seconds until
 * ПередВыходом sets СчетчикСтоп. With grouping on, the screen shows one group level at a time
 * through ТекущаяГруппа, and ТекущаяГруппаИД picks the children. Tapping an item goes through
 * ОбработатьВыбранное, which either calls an external handler, returns a pick to an OnВыбор
 * subscriber, steps into a group, or opens a card whose closing schedules a near-immediate
 * refresh.
 */
using KlientDB;
using KlientDB.API;
using evdetro.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.ObjectModel;
using System.Linq;
using Шифрование0;
using evdetro.CaldeLin.МодальноеОкноPop;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Вьюмодель форма список
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class BaseViewModelСписокСправочник<T> : BaseViewModel where T : Справочник, new()
    {
        /// <summary>
        /// Sent with each web request and replaced by the date text that comes back in
        /// ОтветНаОбновить.
        /// </summary>
        public string ВерсияДанных;
        /// <summary>
        /// When true, Обновить sends no web request; it only re-reads Список over the current base
        /// list.
        /// </summary>
        public Boolean ВнутреннийИсточник { get; set; }
        private String selectItemName;
        public String SelectItemName
        {
            get
            {
                // A null name reads as an empty string.
                if (selectItemName == null) return "";
                return selectItemName;
            }
            set
            {
                SetProperty(ref selectItemName, value);
            }
        }

        private T группаВладелец;
        public T ГруппаВладелец
        {
            get { return группаВладелец; }
            set
            {
                SetProperty(ref группаВладелец, value);
            }
        }

        public bool ТолькоГруппы { get; set; }

        public string ТекущаяГруппаИД;
        private T текущаяГруппа;
        public T ТекущаяГруппа
        {
            get { return текущаяГруппа; }
            set
            {
                // Set only when Справочник.Сравнить reports that the old and new groups differ, so
                // setting the same group again does not rebuild the list.
                bool ПениздецРеанимировать = false;
                if (!Справочник.Сравнить(текущаяГруппа, value))
                {
                   ПениздецРеанимировать = true;
                }
                SetProperty(ref текущаяГруппа, value);

                // A null group means the root level; clearing ТекущаяГруппаИД to "" makes
                // ФункцияОтбора show items whose IdParent is "". A non-null element that is not a
                // group leaves the name, visibility and id unchanged.
                if (текущаяГруппа == null)
                {
                    SelectItemName = "";
                    ВидимостьГруппы = false;
                    ТекущаяГруппаИД = "";
                } else
                if (текущаяГруппа.ЭтоГруппа)
                {
                    ВидимостьГруппы = !БезГруппировок;
                    SelectItemName = текущаяГруппа.Наименование;
                    ТекущаяГруппаИД = текущаяГруппа.Id;

                }
                // With БезГруппировок on, the group has no effect on filtering, so no rebuild is
                // needed.
                ПениздецРеанимировать = ПениздецРеанимировать & !БезГруппировок;
                if (ПениздецРеанимировать)   ОбновитьСписок();
            }
        }

        public event СобытиеОбъект OnВыбор;
        // событие по клику на элемент
        public СобытиеОбъект OnОбработатьВыбранное;

        // функция обновления данных
        public ФункцияВызова ПроцедураОбновить;

        private bool безГруппировок;
        public bool БезГруппировок
        {
            get { return безГруппировок; }
            set
            {
                SetProperty(ref безГруппировок, value);
            }
        }
        private bool видимотьПоиска;
        public bool ВидимотьПоиска
        {
            get { return видимотьПоиска; }
            set
            {
                SetProperty(ref видимотьПоиска, value);
                // A null filter also counts as not empty here, so hiding the search always leaves
                // ТекстОтбора as "" and, through its setter, rebuilds the list.
                if ((видимотьПоиска == false) && (ТекстОтбора != ""))
                {
                    ТекстОтбора = ""; // сбрасываем фильтр по умолчанию
                }
            }
        }
        private bool видимостьГруппы;
        public bool ВидимостьГруппы
        {
            get { return видимостьГруппы; }
            set
            {
                SetProperty(ref видимостьГруппы, value);
            }
        }
        private String текстОтбора;
        public String ТекстОтбора
        {
            get { return текстОтбора; }
            set
            {
                SetProperty(ref текстОтбора, value);
                // Every change of the filter text, including each typed character, rebuilds the
                // visible list.
                ОбновитьСписок();
            }
        }
        /// <summary>
        /// если пользователь работает через список выбора 
        /// то получают список выводим ему все строки вне зависимости от групп
        /// </summary>
        public bool РежимВыбора { get; set; }

        /// <summary>
        /// Every loaded item. Список is always derived from it, and it is never read from Список.
        /// </summary>
        public List<T> cписокБазовый;
        public ObservableRangeCollection<T> cписок;
        /// <summary>
        /// Ticks every 100 ms in ОбновитьДанные. A refresh fires once it passes 200, so writing a
        /// value above 200 forces a refresh on the next tick.
        /// </summary>
        public int СчетчикОбновления { get; set; }
        public void ОбновитьДанныеСтарт()
        {
            // Runs the polling loop on a thread-pool thread so the blocking Sleep calls never hold
            // up the UI.
            Task.Run(() => ОбновитьДанные());
        }
        public void ОбновитьДанные()
        {
            // 4000 is already above 200, so the first tick refreshes at once. After that the
            // counter restarts at 0 and needs 201 ticks of 100 ms, about 20 seconds, before the
            // next refresh.
            СчетчикОбновления = 20 * 200;
            while (true)
            {
                // СчетчикСтоп is checked before and after the refresh so a form that is closing
                // stops the loop as soon as possible.
                if (СчетчикСтоп) return;
                СчетчикОбновления += 1;

                if (СчетчикОбновления > 200)
                {
                    ПроцедураОбновить();
                    СчетчикОбновления = 0;
                }
                if (СчетчикСтоп) return;
                System.Threading.Thread.Sleep(100);
            }
        }
        public virtual void Обновить()
        {
            if (ВнутреннийИсточник)
            {
                OnPropertyChanged("Список");
                IsBusy = false;
                return;
            }
            // The reply comes back through ОтветНаОбновить. A new request object is made on each
            // call.
            СправочникиWEB<T> webListСправочник = new СправочникиWEB<T>();
            webListСправочник.ОтветСписок += new СправочникиWEB<T>.СобытиеСписок(ОтветНаОбновить);
            String пар = "";
            // Example: ТолькоГруппы on, owner Id "5", no extra parameters gives
            // "ТолькоГруппы=Да,Группировка=Да,ГруппаИД=5".
            if (ТолькоГруппы) пар += "ТолькоГруппы=Да";
            if (ГруппаВладелец != null)
            {
                if (пар != "") пар += ",";
                пар += "Группировка=Да,";
                пар += "ГруппаИД=" + ГруппаВладелец.Id;
            }
            if (ПараметрыЗапроса != "")
            {
                if (пар != "") пар += ",";
                пар += ПараметрыЗапроса;
            }
            // The data version is passed so the server reply can be merged as an update to what is
            // already loaded.
            webListСправочник.UpDate("", пар, ВерсияДанных);
        }
        public void СбросОжидания(string ответ, string ошибка)
        {
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }

        public List<T> СписокБазовый
        {
            get
            {
                return cписокБазовый;
            }
            set
            {
                SetProperty(ref cписокБазовый, value);
            }
        }

        public ObservableRangeCollection<T> Список
        {
            get
            {
                // The getter has a side effect: each read clears the visible collection and
                // refills it, so raising OnPropertyChanged("Список") is how every other method
                // re-applies the filter.
                if (cписокБазовый == null)
                {
                    cписок.Clear();
                    return cписок;
                }
                cписок.Clear();
                // OrderBy and OrderByDescending are stable sorts, so the result is groups first
                // and then elements, each block kept in sort-field order.
                cписок.AddRange(cписокБазовый.Where(i => ФункцияОтбора(i)).OrderBy(i => i.ПолучитьПолеСортировки()).OrderByDescending(i => i.ЭтоГруппа).ToList(), System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                return cписок;
            }
            set
            {
                SetProperty(ref cписок, value);
            }
        }
        public virtual bool ФункцияОтбора0(T i)
        {
            return true;
        }
        /// <summary>
        /// Builds a text key of the current filter state. Example: grouping on, group "7", text
        /// "аб" gives "ЕГ7аб"; with БезГруппировок it starts with "БГ".
        /// </summary>
        public virtual string ФункцияОтбораТХТ0(T i)
        {
            string Результат="";
            // бг - без группировок
            if (БезГруппировок) Результат += "БГ";
                else Результат += "ЕГ";
            Результат += ТекущаяГруппаИД;
            if ((ТекстОтбора != "")&&(ТекстОтбора!=null))
            {
                Результат +=  ТекстОтбора;
            }
            return Результат;
        }


        /// <summary>
        /// Items must pass both this rule and the overridable ФункцияОтбора0.
        /// </summary>
        public bool ФункцияОтбора(T i)
        {
            // Flat mode shows only elements from every level; groups are hidden.
            if (БезГруппировок)
            {
                if ((ТекстОтбора != "") && (ТекстОтбора != null))
                {
                    // The filter text is upper-cased before the Contains check, so "мол" is
                    // searched as "МОЛ" inside НАИМЕНОВАНИЕ.
                    return i.НАИМЕНОВАНИЕ.Contains(ТекстОтбора.ToUpper()) && !i.ЭтоГруппа && ФункцияОтбора0(i);
                }
                else return !i.ЭтоГруппа && ФункцияОтбора0(i);
            }
            else
            {
                // Grouped mode shows only the direct children of the current group, and these
                // children can include subgroups.
                if ((ТекстОтбора != "") && (ТекстОтбора != null) )
                {
                    return i.НАИМЕНОВАНИЕ.Contains(ТекстОтбора.ToUpper()) && ФункцияОтбора0(i) && (i.IdParent == ТекущаяГруппаИД);
                }
                else return (i.IdParent == ТекущаяГруппаИД) && ФункцияОтбора0(i);
            }
        }



        public T ВыбранныйЭлемент { get; set; }
        private T выделенныйЭлемент;
        public T ВыделенныйЭлемент
        {
            get
            {
                return выделенныйЭлемент;
            }
            set
            {
                // Handling a non-null selection moves the highlight from the previous item to the
                // new one and runs the tap logic. It then clears the property through the null
                // branch, so the same row can be tapped again.
                if (value != null)
                {
                    if (ВыбранныйЭлемент != null)
                    {
                        ВыбранныйЭлемент.Выделен = false;
                    }
                    ВыбранныйЭлемент = value;
                    ОбработатьВыбранное();
                    выделенныйЭлемент = value;
                    выделенныйЭлемент.Выделен = true;
                    // This re-enters the setter with null, which clears the field and notifies the
                    // view.
                    ВыделенныйЭлемент = default(T);
                }
                else
                {
                    выделенныйЭлемент = value;
                    OnPropertyChanged("ВыделенныйЭлемент");
                }
            }
        }

        private Command onОткрытьГруппу;
        public ICommand OnОткрытьГруппу
        {
            get
            {
                if (onОткрытьГруппу == null)
                    onОткрытьГруппу = new Command(ОткрытьКарточкуГруппы);
                return onОткрытьГруппу;
            }
        }
        private void ОткрытьКарточкуГруппы(object данные)
        {
            // A command parameter that is not a T leaves ВыбранныйЭлемент null before the card
            // opens.
            ВыбранныйЭлемент = данные as T;
            ОткрытьКарточку();
        }

        private Command onClicGroup;
        public ICommand OnClicGroup
        {
            get
            {
                if (onClicGroup == null)
                    onClicGroup = new Command(НажатиеНаГлавнуюГруппу);
                return onClicGroup;
            }
        }
        private void НажатиеНаГлавнуюГруппу()
        {
            string БазоваяГруппа = "";
            if (ГруппаВладелец != null) БазоваяГруппа = ГруппаВладелец.Id;
            // At the owner group (or the root when there is no owner) the "up" tap does nothing;
            // otherwise it moves to the parent group. A null ТекущаяГруппа also does nothing.
            if (ТекущаяГруппа == null || ТекущаяГруппа.Id == БазоваяГруппа)
            {
                return;
            }

            // An empty IdParent takes the screen back to the root, because ОткрытьГруппу turns ""
            // into a null group.
            ОткрытьГруппу(ТекущаяГруппа.IdParent);
        }
        public void ОткрытьГруппу(String идгруппы)
        {
            // In flat mode the current group never changes.
            if (БезГруппировок) return;
            if (идгруппы != "")
            {
                // List.Find returns null when no Id matches, which also falls back to the root
                // level.
                ТекущаяГруппа = СписокБазовый.Find(i => i.Id == идгруппы);
            }
            else ТекущаяГруппа = null;
            // The list is re-read here as well, because the ТекущаяГруппа setter rebuilds it only
            // when the group has actually changed.
            OnPropertyChanged("Список");
            IsBusy = false;
        }
        /// <summary>
        /// обработка перед закрытием формы 
        /// возвращает истину если изменений нет и форму можно закрыть
        /// </summary>
        public override async Task<bool> ПередВыходом()
        {
            // Back navigation climbs one group level instead of closing the form. The form may
            // close only at the owner group or at the root, and only then does the refresh loop
            // stop.
            if (ТекущаяГруппаИД != "")
            {
                string БазоваяГруппа = "";
                if (ГруппаВладелец != null) БазоваяГруппа = ГруппаВладелец.Id;
                if (БазоваяГруппа != ТекущаяГруппаИД)
                {
                    НажатиеНаГлавнуюГруппу();
                    return false;
                }
            }
            СчетчикСтоп = true;
            return true;
        }

        public void ОбновитьСписок()
        {
            OnPropertyChanged("Список");
        }

        /// <summary>
        /// The order of precedence is: an external handler, then a pick for an OnВыбор subscriber,
        /// then plain browsing.
        /// </summary>
        public void ОбработатьВыбранное()
        {
            // смотрим на кого подписаные 
            if (OnОбработатьВыбранное == null)  // если никто
            {
                if (OnВыбор == null)  // и справочник
                {
                    // Browsing mode: a group tap steps into it, an element tap opens its card, and
                    // in ТолькоГруппы mode every tap opens a card.
                    IsBusy = true;
                    if (ВыбранныйЭлемент != null)
                    {
                        if (ТолькоГруппы)
                        {
                            ОткрытьКарточку();
                        }
                        else
                        {
                            if (ВыбранныйЭлемент.ЭтоГруппа)
                            {
                                ОткрытьГруппу(ВыбранныйЭлемент.Id);
                            }
                            else
                            {
                                ОткрытьКарточку();
                            }
                        }
                    }
                }
                else // если выбор
                {
                    // Picking mode: groups are still navigated unless only groups are listed.
                    // Otherwise the item goes to the subscriber and the form closes.
                    if ((ТолькоГруппы == false) && (ВыбранныйЭлемент.ЭтоГруппа))
                    {
                        ОткрытьГруппу(ВыбранныйЭлемент.Id);
                    }
                    else
                    {
                        OnВыбор(ВыбранныйЭлемент, "");
                        ЗакрытьФорму();
                    }
                }
            }
            else  // если кто-то
            {
                OnОбработатьВыбранное(ВыбранныйЭлемент, "");
            }

        }
        /// <summary>
        /// The card's view model receives the item and reports back through ВозвратНаГлавную, which
        /// makes OnЗакрытиеКарточки speed up the next refresh.
        /// </summary>
        public virtual void ОткрытьКарточку()
        {
            ContentPage новаяФорма = null;
            // An empty Id marks the root; new items from НажатиеМеню get their Id from T's
            // constructor.
            if (ВыбранныйЭлемент.Id != "")
                новаяФорма = ПолучитьФормуКарточки();
            else // если ид пустое то это корень - создаем карточку администратора
                новаяФорма = ПолучитьФормуКарточкиАдмин();

            (новаяФорма.BindingContext as BaseViewModelСправочник<T>).Item = ВыбранныйЭлемент;
            (новаяФорма.BindingContext as BaseViewModelСправочник<T>).ВозвратНаГлавную += OnЗакрытиеКарточки;
            // This hook lets subclasses adjust the card before it is shown.
            ПередОткрытиемКарточки(новаяФорма);
            Navigation.PushAsync(новаяФорма);
        }

        private Command onМенюОткрыть;
        public ICommand OnМенюОткрыть
        {
            get
            {
                if (onМенюОткрыть == null)
                    onМенюОткрыть = new Command(НажатиеМенюОткрыть);
                return onМенюОткрыть;
            }
        }
        /// <summary>
        /// Opens the item passed as the command parameter, not the selected one, and sets the card
        /// to ТолькоПросмотр.
        /// </summary>
        private void НажатиеМенюОткрыть(object параметр)
        {
            ContentPage новаяФорма = ПолучитьФормуКарточки();
            (новаяФорма.BindingContext as BaseViewModelСправочник<T>).Item = параметр as T;
            (новаяФорма.BindingContext as BaseViewModelСправочник<T>).ТолькоПросмотр = true;
            (новаяФорма.BindingContext as BaseViewModelСправочник<T>).ВозвратНаГлавную += OnЗакрытиеКарточки;
            ПередОткрытиемКарточки(новаяФорма);
            Navigation.PushAsync(новаяФорма);
        }



        public virtual void ПередОткрытиемКарточки(ContentPage фр)
        {
        }

        /// <summary>
        /// Subclasses return the page to open. The base returns null, which ОткрытьКарточку cannot
        /// use.
        /// </summary>
        public virtual ContentPage ПолучитьФормуКарточки()
        {
            return null;
        }
        public virtual ContentPage ПолучитьФормуКарточкиАдмин()
        {
            return null;
        }

        public BaseViewModelСписокСправочник()
        {
            // The form stays busy until the first reply. Both lists are created here so the Список
            // getter never runs on a null collection.
            IsBusy = true;
            ПроцедураОбновить = new ФункцияВызова(Обновить);
            СписокБазовый = new List<T>();
            Список = new ObservableRangeCollection<T>();

            ТекущаяГруппаИД = "";
        }

        public virtual void OnЗакрытиеКарточки(string ответ, string ошибка)
        {
            IsBusy = false;
            // 250 is above the 200 threshold, so the polling loop refreshes on its next tick,
            // within about 100 ms.
            СчетчикОбновления = 250;
        }
        /// <summary>
        /// Выполнение перед созданием элемента
        /// </summary>
        /// <returns></returns>
        public virtual async Task<bool> ПередСозданием(T объект)
        {
            return true;
        }

        public virtual bool ЕстьГруппы()
        {
            return true;
        }

        private Command onМеню;
        public ICommand OnМеню
        {
            get
            {
                if (onМеню == null)
                    onМеню = new Command(НажатиеМеню);
                return onМеню;
            }
        }
        private async void НажатиеМеню(object параметр)
        {
            if (параметр as String == "Создать")
            {
                string группа = "";
                // Only lists that have groups ask whether to create a group or an element; the
                // answer "Группа" makes the new item a group.
                if (ЕстьГруппы()) 
                группа = await МодальноеОкно.ВыборГруппыЭлемент();
                ВыбранныйЭлемент = new T();
                ВыбранныйЭлемент.ЭтоНовый = true;
                if (группа == "Группа") ВыбранныйЭлемент.ЭтоГруппа = true;                 
                
                // A false result from the hook returns here, so Действие is not called for this
                // tap.
                if (await ПередСозданием(ВыбранныйЭлемент) == false) return;
                ОткрытьКарточку();
            }
            else if (параметр as String == "СоздатьГруппу")
            {
                // создаем новую карточку
                ВыбранныйЭлемент = new T();
                ВыбранныйЭлемент.ЭтоГруппа = true;
                if (await ПередСозданием(ВыбранныйЭлемент) == false) return;
                ОткрытьКарточку();
            }
            else if (параметр as String == "Обновить")
            {
                IsBusy = true;
                ПроцедураОбновить();
            }
            // Every menu parameter, including the ones handled above, is also passed on to the
            // overridable Действие.
            Действие(параметр);
        }
        public virtual void Действие(object параметр)
        {
        }

        public virtual void ОтветНаОбновить(List<T> ответ, string ошибка, string ДатаОбновленияТХТ)
        {
            IsBusy = false;
            ПриОбновленииДанных(ответ, ошибка);
            // The first reply replaces the base list outright. Later replies only add items whose
            // Id is not loaded yet, so items already loaded are not replaced.
            if (СписокБазовый.Count == 0)
            {
                СписокБазовый = ответ;
                OnPropertyChanged("Список");
            }
            else
            {
                foreach (var об in ответ)
                {
                    if (СписокБазовый.FindAll(i => i.Id == об.Id).Count == 0)
                    {
                        СписокБазовый.Add(об);
                        // New items that pass the filter are appended straight to the visible
                        // collection without re-sorting, until the next full re-read of Список.
                        if (ФункцияОтбора(об))
                        {
                            if (Список.FirstOrDefault(i => i.Id == об.Id) == null)
                                Список.Add(об);
                        }
                    }
                }

            }
            ВерсияДанных = ДатаОбновленияТХТ;
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }
        public virtual void ПриОбновленииДанных(List<T> ответ, string ошибка)
        {
        }
        public virtual void ПередОбновлением(ContentPage фр)
        {
        }

        public virtual void ПередОткрытием()
        {
        }


    }
}

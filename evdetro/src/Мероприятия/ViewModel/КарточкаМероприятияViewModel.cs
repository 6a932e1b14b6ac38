/*
 * Drives the card of an event (Data.Мероприятия). Page commands arrive as strings in Действие,
 * which either toggles a bool panel mode or pushes another page and wires that page's callbacks
 * back into this view model. Picker replies in ОтветВыборМеста, ОтветВыборВидаОплат and
 * ОтветВыборПараметры edit Item's place and its payment-type and partner collections. Those
 * collections are written back into Item's own data only when a list is closed or before saving.
 * Обновить starts the web reload chain for the event, and ПередВыходом turns the back action into
 * closing the innermost open panel before the page itself may leave.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Threading.Tasks;

using KlientDB;
using KlientDB.API;
using evdetro.Models;
using evdetro.ViewModels;
using evdetro.Мероприятия.Data;
using evdetro.Мероприятия.View;
using evdetro.Data;
using evdetro.Views;
using evdetro.SaleModul.View;

namespace evdetro.Мероприятия.ViewModel
{
    public class КарточкаМероприятияViewModel : BaseViewModelКарточка<Data.Мероприятия>
    {

        /// <summary>
        /// True while the operation menu for ВыбранныйПартнер0 is shown. Like РежимВидыОплат,
        /// РежимПартнеры and ПараметрыМероприятия, it is a plain auto-property, so every place that
        /// sets it must also raise OnPropertyChanged by name.
        /// </summary>
        public bool ВыборОперацииПартнера { get; set; } = false;

        #region Свойства_elements


        #region РежимВидыОплат
        public bool РежимВидыОплат { get; set; } = false;
        #endregion

        #region РежимПартнеры
        public bool РежимПартнеры { get; set; } = false;
        #endregion

        #region РежимКарточкаПартнера
        bool режимКарточкаПартнера = false;
        /// <summary>
        /// Partner card panel. Unlike the other mode flags it notifies through SetProperty, so
        /// assigning it is enough for the page to update.
        /// </summary>
        public bool РежимКарточкаПартнера
        {
            get
            {
                return режимКарточкаПартнера;
            }
            set
            {
                SetProperty(ref режимКарточкаПартнера, value);
            }
        }
        #endregion

        #region ПараметрыМероприятия
        public bool ПараметрыМероприятия { get; set; } = false;
        #endregion


        public КарточкаМероприятияViewModel()
        {

        }

        /// <summary>
        /// Payment type last picked in the list. It keeps the choice after ВыделенныйВидОплаты has
        /// been reset to null.
        /// </summary>
        public ВидыОплат ВыбранныйВидОплаты { get; set; }

        ВидыОплат выделенныйВидОплаты;
        /// <summary>
        /// Bound selection of the payment-type list. A non-null pick clears Выделен on the previous
        /// choice, stores the new one in ВыбранныйВидОплаты with Выделен set, then assigns null to
        /// itself. That nested call takes the else branch and raises the change. As a result the
        /// bound selection always reads back null after a pick, and the highlight lives only in the
        /// items' Выделен flags.
        /// </summary>
        public ВидыОплат ВыделенныйВидОплаты
        {
            get
            {
                return выделенныйВидОплаты;
            }
            set
            {
                if (value != null)
                {
                    if (ВыбранныйВидОплаты != null)
                    {
                        ВыбранныйВидОплаты.Выделен = false;
                    }
                    ВыбранныйВидОплаты = value;
                    выделенныйВидОплаты = value;
                    выделенныйВидОплаты.Выделен = true;
                    ВыделенныйВидОплаты = null;

                }
                else
                {
                    выделенныйВидОплаты = value;
                    OnPropertyChanged("ВыделенныйВидОплаты");
                }
            }
        }

        public Партнеры выбранныйПартнер;

        /// <summary>
        /// Partner shown in the partner card. It is set by a pick in the partner list or by adding
        /// a partner, and is separate from ВыбранныйПартнер0, which the operation menu uses.
        /// </summary>
        public Партнеры ВыбранныйПартнер
        {
            get
            {
                return выбранныйПартнер;
            }
            set
            {
                SetProperty(ref выбранныйПартнер, value);
            }
        }


        Партнеры выделенныйПартнер;
        /// <summary>
        /// Same pick-then-reset pattern as ВыделенныйВидОплаты. A pick also opens the partner card
        /// for the chosen partner.
        /// </summary>
        public Партнеры ВыделенныйПартнер
        {
            get
            {
                return выделенныйПартнер;
            }
            set
            {
                if (value != null)
                {
                    if (ВыбранныйПартнер != null)
                    {
                        ВыбранныйПартнер.Выделен = false;
                    }
                    ВыбранныйПартнер = value;
                    РежимКарточкаПартнера = true;
                    выделенныйПартнер = value;
                    выделенныйПартнер.Выделен = true;
                    ВыделенныйПартнер = null;

                }
                else
                {
                    выделенныйПартнер = value;
                    OnPropertyChanged("ВыделенныйПартнер");
                }
            }
        }

        #endregion Свойства_elements


        #region События_formelements
        /// <summary>
        /// Back action. Each call closes one open panel, in the order partner card, payment types,
        /// partners, partner operation menu, and returns false to keep the page. For example, with
        /// both payment types and partners open, the first back closes payment types, the second
        /// closes partners, and only the third reaches the base check.
        /// </summary>
        public async override Task<bool> ПередВыходом()
        {
            Item.СравнитьТест(ItemBase);

            if (РежимКарточкаПартнера)
            {
                РежимКарточкаПартнера = false;
                return false;
            }

            if (РежимВидыОплат)
            {
                РежимВидыОплат = false;
                OnPropertyChanged("РежимВидыОплат");
                return false;
            }

            if (РежимПартнеры)
            {
                РежимПартнеры = false;
                OnPropertyChanged("РежимПартнеры");
                return false;
            }

            if (ВыборОперацииПартнера)
            {
                ВыборОперацииПартнера = false;
                OnPropertyChanged("ВыборОперацииПартнера");
                return false;
            }


            // When the base check keeps the page open, СохранитьКэш runs before false is returned.
            // A card without Id later refills Содержание from ВосстановитьКэш in Обновить.
            if (await base.ПередВыходом() == false)
            {
                СохранитьКэш("");
                return false;
            }

            return true;
        }


        #endregion

        #region Кнопки_команды

        public int ПозицияНовости
        {
            get
            {

                return позицияНовости;

            }
            set
            {

                SetProperty(ref позицияНовости, value);
            }
        }

        int позицияНовости;

        /// <summary>
        /// Dispatches page commands by their string parameter. Each matched branch returns, and
        /// anything unmatched goes to base.Действие. Branches that push another page set IsBusy
        /// first and subscribe СбросОжидания, or a reply handler, to that page's events.
        /// </summary>
        public override async void Действие(object параметр)
        {

            if (параметр as string == "ВыборМеста")
            {
                IsBusy = true;

                // Modal place picker in selection mode. The picked place comes back through
                // ОтветВыборМеста.
                СписокМестаPage d = new СписокМестаPage();
                (d.BindingContext as МестаСписокViewModel).РежимВыбора = true;
                (d.BindingContext as МестаСписокViewModel).OnВыбор += ОтветВыборМеста;
                (d.BindingContext as МестаСписокViewModel).ВозвратНаГлавную += СбросОжидания;

                await Navigation.PushModalAsync(d);

                return;
            }

            if (параметр as string == "ПросмотрМеста")
            {
                // Opens the place card with Item.Место, or, when no place object is loaded, with a
                // Места carrying only Id = Item.МестоИД. The push is not awaited, and
                // OnЗакрытиеКарточки clears IsBusy when the card returns.
                КарточкаМестаИзбирательPage d = new КарточкаМестаИзбирательPage();
                (d.BindingContext as КарточкаМестаViewModel).Item = Item.Место ?? new Места { Id = Item.МестоИД };
                (d.BindingContext as КарточкаМестаViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;

                Navigation.PushAsync(d);
                return;
            }

            if (параметр as string == "Закрыть виды оплат")
            {
                // One command closes whichever of the two list panels is open.
                РежимВидыОплат = false;
                РежимПартнеры = false;
                // Closing either list (and saving, ПередСохранением) rebuilds the event's payment
                // and partner data from the edited collections.
                Item.ЗаполнитьПоСпискуОплат();
                Item.ЗаполнитьПоСпискуПартнеров();
                OnPropertyChanged("РежимВидыОплат");
                OnPropertyChanged("РежимПартнеры");
                return;
            }

            if (параметр as string == "Билеты")
            {
                IsBusy = true;
                // Tickets page for this event.
                БилетыСписокPage d = new БилетыСписокPage();
                (d.BindingContext as БилетыСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                (d.BindingContext as БилетыСписокViewModel).Мероприятие = Item;
                await Navigation.PushAsync(d);
                return;
            }

            if (параметр as string == "Виды оплат")
            {
                РежимВидыОплат = true;
                OnPropertyChanged("РежимВидыОплат");
                return;
            }

            if (параметр as string == "ДобавитьВидОплвты")
            {
                IsBusy = true;

                // Modal payment-type picker in selection mode. A pick comes back through
                // ОтветВыборВидаОплат.
                ВидыОплатPage d = new ВидыОплатPage();
                (d.BindingContext as ВидыОплатViewModel).РежимВыбора = true;
                (d.BindingContext as ВидыОплатViewModel).ВидыОплат = "";
                (d.BindingContext as ВидыОплатViewModel).OnВыбор += ОтветВыборВидаОплат;
                (d.BindingContext as ВидыОплатViewModel).ВозвратНаГлавную += СбросОжидания;

                await Navigation.PushModalAsync(d);

                return;
            }

            if (параметр as string == "ДобавитьПартнера")
            {
                IsBusy = true;

                // Modal partner picker. A pick goes to ОтветВыборПараметры, which adds the partner
                // and opens its card.
                ПартинерыСписокPage d = new ПартинерыСписокPage();
                (d.BindingContext as SaleModul.ViewModel.ПартнерыСписокViewModel).РежимВыбора = true;
                (d.BindingContext as SaleModul.ViewModel.ПартнерыСписокViewModel).OnВыбор += ОтветВыборПараметры;
                (d.BindingContext as SaleModul.ViewModel.ПартнерыСписокViewModel).ВозвратНаГлавную += СбросОжидания;

                await Navigation.PushModalAsync(d);

                return;
            }

            if (параметр as string == "Гости")
            {
                IsBusy = true;

                ГостиСписокPage d = new ГостиСписокPage();
                (d.BindingContext as ГостиСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                // Outside ЭтоДизайн the guest list is shown without grouping.
                if (!ЭтоДизайн)
                {
                    (d.BindingContext as ГостиСписокViewModel).БезГруппировок = true;
                }
                (d.BindingContext as ГостиСписокViewModel).Мероприятие = Item;

                await Navigation.PushAsync(d);
                return;
            }

            if (параметр as string == "Партнеры")
            {
                РежимПартнеры = true;
                OnPropertyChanged("РежимПартнеры");
                return;
            }

            if (параметр as string == "Параметры")
            {
                ПараметрыМероприятия = true;
                OnPropertyChanged("ПараметрыМероприятия");
                return;
            }
            if (параметр as string == "СкрытьПараметрыМероприятия")
            {
                ПараметрыМероприятия = false;
                OnPropertyChanged("ПараметрыМероприятия");
                return;
            }
            if (параметр as string == "ОткрытьПредложенияПартнера")
            {
                // Partner offers. With named tickets, the guest is chosen from the full guest list
                // unless there are no guests. Without named tickets, a single guest is used
                // directly. For example, named tickets with 3 guests open the full guest list. No
                // named tickets with 1 guest open that guest's offers. No named tickets with 3
                // guests open the guest list limited to groups (ТолькоГруппы).
                if (Item.ИменныеБилеты)
                {
                    IsBusy = true;

                    // With no guests the offers open without a guest, which makes
                    // ОткрытьПредложенияПартнера set БезКорзины.
                    if (Item.СписокГостей.Count == 0)
                    {
                        ОткрытьПредложенияПартнера(null);
                        return;
                    }

                    await ОткрытьГостейДляПредложений();

                    return;
                }


                if (Item.СписокГостей.Count == 1)
                {
                    ОткрытьПредложенияПартнера(Item.СписокГостей[0]);
                    return;
                }

                if (Item.СписокГостей.Count == 0)
                {
                    ОткрытьПредложенияПартнера(null);
                    return;
                }

                IsBusy = true;

                ГостиСписокPage d = new ГостиСписокPage();
                (d.BindingContext as ГостиСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                (d.BindingContext as ГостиСписокViewModel).ТолькоГруппы = true;
                (d.BindingContext as ГостиСписокViewModel).Партнер = ВыбранныйПартнер0;
                (d.BindingContext as ГостиСписокViewModel).РежимПредложениеПартнера = true;
                (d.BindingContext as ГостиСписокViewModel).Мероприятие = Item;

                await Navigation.PushAsync(d);

                return;
            }
            // Offers of ВыбранныйПартнер0 picked guest by guest, every guest of the event listed.
            if (параметр as string == "Подбор по гостям")
            {
                IsBusy = true;
                await ОткрытьГостейДляПредложений();
                return;
            }
            if (параметр as string == "Заказы")
            {
                IsBusy = true;


                // Orders of this event for ВыбранныйПартнер0, shown ungrouped outside ЭтоДизайн.
                ЗаявкиСписокPage d = new ЗаявкиСписокPage();
                (d.BindingContext as SaleModul.ViewModel.ЗаявкиСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                if (!ЭтоДизайн)
                {
                    (d.BindingContext as SaleModul.ViewModel.ЗаявкиСписокViewModel).БезГруппировок = true;
                }
                (d.BindingContext as SaleModul.ViewModel.ЗаявкиСписокViewModel).Мероприятие = Item;
                (d.BindingContext as SaleModul.ViewModel.ЗаявкиСписокViewModel).Партнер = ВыбранныйПартнер0;

                await Navigation.PushAsync(d);
                return;
            }

            if (параметр as string == "ЗаказыПоГруппам")
            {
                IsBusy = true;

                // Orders of this event for ВыбранныйПартнер0 on the grouped-orders page.
                ЗаказыПоГруппамPage d = new ЗаказыПоГруппамPage();
                (d.BindingContext as ЗаказыПоГруппамViewModel).ВозвратНаГлавную += СбросОжидания;
                (d.BindingContext as ЗаказыПоГруппамViewModel).Мероприятие = Item;
                (d.BindingContext as ЗаказыПоГруппамViewModel).Партнер = ВыбранныйПартнер0;


                await Navigation.PushAsync(d);
                return;
            }

            if (параметр as string == "СкрытьМенюПартнера")
            {
                ВыборОперацииПартнера = false;
                OnPropertyChanged("ВыборОперацииПартнера");
                return;
            }

            // SetProperty inside РежимКарточкаПартнера raises the change, so no OnPropertyChanged
            // call is needed here.
            if (параметр as string == "ЗакрытьКарточкуПартнера")
            {
                РежимКарточкаПартнера = false;
                return;
            }

            base.Действие(параметр);
        }
        #endregion Кнопки_команды


        #region Команды_commands
        /// <summary>
        /// Removes the payment type passed as the command parameter from Item.СписокВидовОплат.
        /// Item's own payment data is rebuilt from that list only when the lists are closed or
        /// before saving. The Command is created once, on first read.
        /// </summary>
        public ICommand OnУдалитьМеню
        {
            get
            {
                return onУдалитьМеню ??= new Command(НажатиеУдалитьМеню);
            }
        }
        Command onУдалитьМеню;
        void НажатиеУдалитьМеню(object объект)
        {
            Item.СписокВидовОплат.Remove(объект as ВидыОплат);
        }
        /// <summary>
        /// Same removal, for a partner in Item.СписокПартеров.
        /// </summary>
        public ICommand OnУдалитьМенюПартнер
        {
            get
            {
                return onУдалитьМенюПартнер ??= new Command(НажатиеУдалитьМенюПартнер);
            }
        }
        Command onУдалитьМенюПартнер;
        void НажатиеУдалитьМенюПартнер(object объект)
        {
            Item.СписокПартеров.Remove(объект as Партнеры);
        }
        #endregion

        #region Методы_service



        /// <summary>
        /// Reply of the place card opened by ПросмотрМеста; it only clears IsBusy.
        /// </summary>
        void OnЗакрытиеКарточки(string данные, string ошибка)
        {
            IsBusy = false;
        }


        /// <summary>
        /// Reply of the payment-type picker. A type whose Id is already in the list is ignored, so
        /// picking the same type twice adds it once. IsBusy is cleared either way.
        /// </summary>
        void ОтветВыборВидаОплат(object объект, string error)
        {
            IsBusy = false;
            foreach (ВидыОплат мо in Item.СписокВидовОплат)
            {
                if (мо.Id == (объект as ВидыОплат).Id)
                {
                    return;
                }
            }

            Item.СписокВидовОплат.Add(объект as ВидыОплат);
            OnPropertyChanged("Item");

        }

        /// <summary>
        /// Reply of the partner picker, with the same Id check as for payment types. Only a newly
        /// added partner becomes ВыбранныйПартнер and has its card opened; a duplicate pick changes
        /// nothing.
        /// </summary>
        void ОтветВыборПараметры(object объект, string error)
        {
            IsBusy = false;
            foreach (Партнеры мо in Item.СписокПартеров)
            {
                if (мо.Id == (объект as Партнеры).Id)
                {
                    return;
                }
            }

            Item.СписокПартеров.Add(объект as Партнеры);
            OnPropertyChanged("Item");

            ВыбранныйПартнер = объект as Партнеры;
            РежимКарточкаПартнера = true;

        }

        /// <summary>
        /// Reply of the place picker. It stores the place and copies its КоличествоМест into the
        /// event's КоличествоМест.
        /// </summary>
        void ОтветВыборМеста(object объект, string error)
        {

            IsBusy = false;
            Item.Место = объект as Места;
            Item.КоличествоМест = (объект as Места).КоличествоМест;

            OnPropertyChanged("Item");

        }
        #endregion

        #region Интернет_запросы_internet

        /// <summary>
        /// Base preparation runs first. Then Item's payment and partner data are rebuilt from the
        /// edited collections, so the save carries the current lists.
        /// </summary>
        public override void ПередСохранением()
        {
            base.ПередСохранением();
            Item.ЗаполнитьПоСпискуОплат();
            Item.ЗаполнитьПоСпискуПартнеров();
        }

        /// <summary>
        /// On success the returned data string becomes Item.Id. A card created as new thereby gets
        /// an Id, and its next Обновить takes the web path instead of the cache.
        /// </summary>
        public override void ОтветСохранить(string данные, string ошибка)
        {
            base.ОтветСохранить(данные, ошибка);
            if (!string.IsNullOrEmpty(ошибка)) return;
            Item.Id = данные;
        }

        /// <summary>
        /// Without an Id nothing is requested: Содержание comes from ВосстановитьКэш and Документ
        /// is filled from it. With an Id, the picture is shown at once and the event is requested
        /// again, with the reply arriving in ПолучитьОтвет.
        /// </summary>
        public override void Обновить()
        {

            if (Item.Id == "" || Item.Id == null)
            {
                Item.Содержание = ВосстановитьКэш();
                (Документ as ДокументПросмотр).Заполнить(Item.Содержание);
                OnPropertyChanged("Документ");
                return;
            }

            Картинка = Item.Картинка;
            OnPropertyChanged("Картинка");

            var ВебЗапрос = new СправочникиWEB<Data.Мероприятия>();
            ВебЗапрос.ОтветОбъект += ПолучитьОтвет;
            ВебЗапрос.UpDateItem(Item);
        }


        /// <summary>
        /// Start of the reload chain: event, then partners, then payment types and guests. The
        /// partner request is sent only when Item.Партнеры is not empty; with no partners the
        /// chain goes on with an empty partner list.
        /// </summary>
        public override void ПолучитьОтвет(object данные, string ошибка)
        {

            OnPropertyChanged("Item");
            (Документ as ДокументПросмотр).Заполнить(Item.Содержание);
            OnPropertyChanged("Документ");

            if (Item.Партнеры != "")
            {
                var ВебЗапрос1 = new СправочникиWEB<Партнеры>();
                ВебЗапрос1.ОтветСписок += ОтветНаОбновитьПартнеры;
                ВебЗапрос1.UpDate(Item.Партнеры);
            }
            else ОтветНаОбновитьПартнеры(new List<Партнеры>(), "");

        }

        /// <summary>
        /// Second step of the reload chain. The payment-type request is sent only when
        /// Item.ВидыОплат is not empty; otherwise СписокВидовОплат keeps its previous contents.
        /// That request runs alongside the guest request, so its reply may arrive before or after
        /// the guests.
        /// </summary>
        void ОтветНаОбновитьПартнеры(List<Партнеры> ответ, string ошибка, string ДатаОбмена = "")
        {
            if (Item.ВидыОплат != "")
            {
                var ВебЗапрос = new СправочникиWEB<ВидыОплат>();
                ВебЗапрос.ОтветСписок += ОтветНаОбновитьВидыОплат;
                ВебЗапрос.UpDate(Item.ВидыОплат);
            }
            // The new partner list is in place before ОбновитьУсловияПартнеров is called.
            Item.СписокПартеров = new ObservableCollection<Партнеры>(ответ);
            Item.ОбновитьУсловияПартнеров();
            ПолучитьГостей();
        }

        /// <summary>
        /// Requests the event's guests with a filter string. For example, for Id "42" outside
        /// ЭтоДизайн the filter is "МероприятиеИД=42,ТолькоЛичные=Да"; in ЭтоДизайн it is just
        /// "МероприятиеИД=42".
        /// </summary>
        public void ПолучитьГостей()
        {
            var ВебЗапрос = new СправочникиWEB<Data.Гости>();
            ВебЗапрос.ОтветСписок += ОтветНаОбновитьГостей;
            string ОбщиеЗапросы = "МероприятиеИД=" + Item.Id;
            if (!ЭтоДизайн)
            {
                ОбщиеЗапросы = ОбщиеЗапросы + ",ТолькоЛичные=Да";
            }
            ВебЗапрос.UpDate("", ОбщиеЗапросы);
        }

        /// <summary>
        /// Replaces the guest list, then links each guest with a non-empty IdParent to the guest in
        /// the same reply whose Id matches. If no such guest came back, Родитель is null. For
        /// example, guests A and B with B.IdParent = A.Id give B.Родитель = A.
        /// </summary>
        public void ОтветНаОбновитьГостей(List<Data.Гости> ответ, string ошибка, string ДатаОтветГости)
        {

            Item.СписокГостей = new ObservableCollection<Data.Гости>(ответ);
            foreach (Гости о in Item.СписокГостей)
            {
                if (о.IdParent != "" && о.IdParent != null)
                {
                    о.Родитель = Item.СписокГостей.FirstOrDefault(i => i.Id == о.IdParent);
                }
            }

        }
        /// <summary>
        /// Last step for payment types: the list is replaced with the reply.
        /// </summary>
        void ОтветНаОбновитьВидыОплат(List<ВидыОплат> ответ, string ошибка, string ДатаОбмена = "")
        {
            Item.СписокВидовОплат = new ObservableCollection<ВидыОплат>(ответ);
        }
        #endregion

        #region Навигация_navigation



        #endregion

        #region Перегрузки_override

        public override ContentPage ПолучитьФормуСписка()
        {
            return new View.СписокМероприятийPage();
        }
        #endregion

        #region РаботаСБД_SQLITE

        #endregion

        #region ДлительныеОперации_longOperation
        #endregion

        #region ПовыйДизайн_newdesign

        #endregion




        #region Команды


        /// <summary>
        /// Partner whose operation menu is open. The offers, orders and grouped-orders pages
        /// receive it as Партнер.
        /// </summary>
        public Партнеры ВыбранныйПартнер0 { get; set; }


        public ICommand OnПредложениеПартнера
        {
            get
            {
                return onПредложениеПартнера ??= new Command(ОткрытьПредложениеПартнера);
            }
        }
        Command onПредложениеПартнера;
        /// <summary>
        /// Stores the tapped partner and shows its operation menu. The menu's choices then come
        /// back as commands through Действие.
        /// </summary>
        async void ОткрытьПредложениеПартнера(object параметр)
        {
            ВыбранныйПартнер0 = параметр as Партнеры;
            ВыборОперацииПартнера = true;
            OnPropertyChanged("ВыборОперацииПартнера");
        }


        #endregion Команды

        #region Методы

        /// <summary>
        /// The event's guests, each guest listed, for ВыбранныйПартнер0's offers picked guest by guest.
        /// </summary>
        async Task ОткрытьГостейДляПредложений()
        {
            ГостиСписокPage d1 = new ГостиСписокPage();
            (d1.BindingContext as ГостиСписокViewModel).ВозвратНаГлавную += СбросОжидания;
            (d1.BindingContext as ГостиСписокViewModel).Партнер = ВыбранныйПартнер0;
            (d1.BindingContext as ГостиСписокViewModel).РежимПредложениеПартнера = true;
            (d1.BindingContext as ГостиСписокViewModel).Мероприятие = Item;

            await Navigation.PushAsync(d1);
        }

        /// <summary>
        /// Opens the partner's nomenclature page modally for ВыбранныйПартнер0 and this event. With
        /// a guest, the guest's Id is passed as ГостьИД; with null, the page gets БезКорзины
        /// instead. The responsible id comes from ConstantSQLite.ПолучитьИДКлиента, and the modal
        /// push is not awaited.
        /// </summary>
        public void ОткрытьПредложенияПартнера(Data.Гости выбранныйГость)
        {
            ВыборОперацииПартнера = true;
            OnPropertyChanged("ВыборОперацииПартнера");

            IsBusy = true;

            НоменклатураПартнеровСписокPage d = new НоменклатураПартнеровСписокPage();
            (d.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).Партнер = ВыбранныйПартнер0;
            (d.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).Мероприятие = Item;
            if (выбранныйГость != null)
            {
                (d.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).ГостьИД = выбранныйГость.Id;
            }
            else
            {
                (d.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).БезКорзины = true;
            }
            (d.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).Гость = выбранныйГость;
            (d.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).ОтветственныйИД = evdetro.Models.ConstantSQLite.ПолучитьИДКлиента();
            (d.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushModalAsync(d);
        }
        #endregion Методы
    }
}

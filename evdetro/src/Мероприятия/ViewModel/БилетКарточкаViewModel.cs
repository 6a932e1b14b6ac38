/*
 * Runs the card of one ticket (Билеты): its guests, its group of guests and a stepwise payment
 * flow. Действие takes string commands, and the current payment step is kept in the string
 * РежимОплатить, whose every change is announced with OnPropertyChanged. Guests are added to or
 * removed from Item.СписокГостей and then packed with УпаковатьСписокГостей. The event
 * (Мероприятие) is read through СправочникиWEB for a new ticket or when its ВидыОплат are missing,
 * and ПолучитьОтветМероприятие fills the price from it. ПередВыходом closes an open payment step
 * before the base may leave the card.
 */
using evdetro.Data;
using evdetro.Мероприятия.Data;
using evdetro.Мероприятия.View;
using evdetro.SaleModul.ViewModel;
using evdetro.SaleModul.Data;
using evdetro.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using KlientDB;
using KlientDB.API;
using Шифрование0;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using evdetro.CaldeLin.Клавиатура;

namespace evdetro.Мероприятия.ViewModel
{
    public class БилетКарточкаViewModel : BaseViewModelКарточка<Билеты>
    {
        /// <summary>
        /// True while a guest is being entered or edited: set by Создать and by picking a guest or
        /// a payment type, and cleared by adding, cancelling, paying and choosing a group.
        /// </summary>
        public bool РежимДобавленияГость { get; set; }
        /// <summary>
        /// Built anew on each read. In design mode it returns the event's own list as is. Otherwise
        /// it copies only entries that are not Внутренний, and when the ticket carries a booking
        /// notice it also drops entries whose ВидВзаиморасчетов is Расход. Example: for types A
        /// (Внутренний), B (Расход) and C, a ticket with УведомлениеОБронировании gets [C] and one
        /// without gets [B, C]. A missing Item or event gives an empty collection.
        /// </summary>
        public ObservableCollection<ВидыОплат> СписокВидовОплат
        {
            get
            {
                var список = new ObservableCollection<ВидыОплат>();
                if (Item == null)
                {
                    return список;
                }
                if (ЭтоДизайн)
                {
                    if (Item.Мероприятие == null)
                    {
                        return список;
                    }
                    else
                    {
                        return Item.Мероприятие.СписокВидовОплат;
                    }
                }
                else
                {
                    if (Item.Мероприятие == null)
                    {
                        return список;
                    }
                    else
                    {
                        if (Item.Мероприятие.СписокВидовОплат == null)
                        {
                            return список;
                        }
                        else
                        {
                            var Список = new ObservableCollection<ВидыОплат>();
                            foreach (var Элемент in Item.Мероприятие.СписокВидовОплат)
                            {
                                if (!Item.УведомлениеОБронировании || Элемент.ВидВзаиморасчетов != SaleDB.ВидыВзаиморасчетов.Расход)
                                {
                                    if (!Элемент.Внутренний)
                                    {
                                        Список.Add(Элемент);
                                    }
                                }
                            }
                            return Список;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The current payment step, or empty when none is open. The values used here are
        /// ГруппаРазмещения, ВыборМетода, ОформлениеОплаты and ВводНаименованиеГруппы, and
        /// ПередВыходом treats any non-empty value as an open step.
        /// </summary>
        public string РежимОплатить { get; set; }
        public bool РежимЦиклОплаты { get; set; }

        public Гости ВыбранныйГость { get; set; }

        Гости выделенныйГость;

        /// <summary>
        /// Selection proxy for the guest list. A non-null value unmarks the previous guest, marks
        /// this one through Выделен, keeps it in ВыбранныйГость and opens the edit mode. The
        /// closing assignment of null runs the else branch, which clears the backing field and
        /// announces ВыделенныйГость, so the selection resets while ВыбранныйГость keeps the guest.
        /// </summary>
        public Гости ВыделенныйГость
        {
            get { return выделенныйГость; }
            set
            {
                if (value != null)
                {
                    if (ВыбранныйГость != null)
                    {
                        ВыбранныйГость.Выделен = false;
                    }
                    ВыбранныйГость = value;
                    выделенныйГость = value;
                    выделенныйГость.Выделен = true;
                    РежимДобавленияГость = true;
                    OnPropertyChanged("ВыбранныйГость");
                    OnPropertyChanged("РежимДобавленияГость");
                    ВыделенныйГость = null;
                }
                else
                {
                    выделенныйГость = value;
                    OnPropertyChanged("ВыделенныйГость");
                }
            }
        }

        public ВидыОплат ВыбранныйВидОплаты { get; set; }

        ВидыОплат выделенныйВидОплаты;

        /// <summary>
        /// Same pattern for payment types. Picking one marks it, keeps it in ВыбранныйВидОплаты,
        /// resets the selection through the null branch and moves the flow to ОформлениеОплаты.
        /// ПодтвердитьОплату later writes this type into Item.ВидОплаты.
        /// </summary>
        public ВидыОплат ВыделенныйВидОплаты
        {
            get { return выделенныйВидОплаты; }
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
                    РежимДобавленияГость = true;
                    OnPropertyChanged("РежимДобавленияГость");
                    РежимОплатить = "ОформлениеОплаты";
                    OnPropertyChanged("РежимОплатить");
                    OnPropertyChanged("ВыбранныйВидОплаты");
                }
                else
                {
                    выделенныйВидОплаты = value;
                    OnPropertyChanged("ВыделенныйВидОплаты");
                }
            }
        }

        /// <summary>
        /// Copies ItemBase's event onto Item and announces СписокВидовОплат so the filtered list is
        /// rebuilt for that event.
        /// </summary>
        public override void ПослеУстановкиОбъект()
        {
            Item.Мероприятие = ItemBase.Мероприятие;
            var Врем = СписокВидовОплат;
            OnPropertyChanged("СписокВидовОплат");
        }

        /// <summary>
        /// True only when a ticket is loaded and its ТекстПодтверждения is null or empty; with no
        /// ticket it is false. ПодтвердитьОплату announces it after a failed check.
        /// </summary>
        public bool ОшибкаТекстПодтверждения
        {
            get
            {
                if (Item != null)
                {
                    if (Item.ТекстПодтверждения == "" || Item.ТекстПодтверждения == null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Same rule for НомерТелефона, which ПодтвердитьОплату checks only after
        /// ТекстПодтверждения passes.
        /// </summary>
        public bool ОшибкаНомерТелефона
        {
            get
            {
                if (Item != null)
                {
                    if (Item.НомерТелефона == "" || Item.НомерТелефона == null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Dispatches on the command string; any other parameter does nothing. The method is async
        /// void, so awaited dialogs and pages finish after the caller has returned.
        /// </summary>
        public async override void Действие(object параметр)
        {
            if (параметр as string == "Создать")
            {
                РежимДобавленияГость = true;
                // The new guest gets a fresh Guid Id but joins Item.СписокГостей only when
                // ДобавитьГостя succeeds; ОтменитьГостя just closes the mode.
                ВыбранныйГость = new Гости();
                ВыбранныйГость.Id = Guid.NewGuid().ToString();
                OnPropertyChanged("ВыбранныйГость");
                OnPropertyChanged("РежимДобавленияГость");
            }
            else if (параметр as string == "ДобавитьГостя")
            {
                // An untouched name field is null, a cleared one empty: both trigger the error.
                if (string.IsNullOrEmpty(ВыбранныйГость.Имя) || string.IsNullOrEmpty(ВыбранныйГость.Отчество) || string.IsNullOrEmpty(ВыбранныйГость.Фамилия))
                {
                    ПоказатьОшибку = true;
                    // Names each missing part in the order Имя, Отчество, Фамилия, putting дел
                    // before a part only once one precedes it. Example: with Имя and Фамилия empty
                    // the text is "Укажите: Имя ,Фамилия".
                    var ТекстОшибка = "Укажите: ";
                    var дел = "";
                    if (string.IsNullOrEmpty(ВыбранныйГость.Имя))
                    {
                        ТекстОшибка += "Имя";
                        дел = " ,";
                    }
                    if (string.IsNullOrEmpty(ВыбранныйГость.Отчество))
                    {
                        ТекстОшибка = ТекстОшибка + дел + "Отчество";
                        дел = " ,";
                    }
                    if (string.IsNullOrEmpty(ВыбранныйГость.Фамилия))
                    {
                        ТекстОшибка = ТекстОшибка + дел + "Фамилия";
                        дел = " ,";
                    }
                    ТекстОшибки = ТекстОшибка;
                    OnPropertyChanged("ТекстОшибки");
                    OnPropertyChanged("ПоказатьОшибку");
                    return;
                }
                РежимДобавленияГость = false;
                ВыбранныйГость.ИзменениеНаименования();
               // A guest opened through ВыделенныйГость is already in the list, so IndexOf keeps
               // an edit from adding it twice; only a new guest is appended.
               if( Item.СписокГостей.IndexOf(ВыбранныйГость) == -1)
                {
                    Item.СписокГостей.Add(ВыбранныйГость);
                }
                OnPropertyChanged("РежимДобавленияГость");
                // ОбновитьСумму runs after the list changes and the list is then packed; no save
                // is made here.
                Item.ОбновитьСумму();
                Item.УпаковатьСписокГостей();
            }
            else if (параметр as string == "ОтменитьГостя")
            {
                РежимДобавленияГость = false;
                OnPropertyChanged("РежимДобавленияГость");
            }
            else if (параметр as string == "Оплатить")
            {
                // Start of the payment cycle. A ticket with no group, or with a group whose name
                // is empty, goes to the group step first; a ticket with a named group goes
                // straight to choosing the method.
                РежимЦиклОплаты = true;
                if (Item.Группа == null)
                {
                    РежимОплатить = "ГруппаРазмещения";
                }
                else if (Item.Группа.Наименование == "")
                {
                    РежимОплатить = "ГруппаРазмещения";
                }
                else
                {
                    РежимОплатить = "ВыборМетода";
                }
                OnPropertyChanged("РежимОплатить");
            }
            else if (параметр as string == "ПодтвердитьОплату")
            {
                РежимОплатить = "";
                if (Item.Мероприятие.ИменныеБилеты)
                {
                    Item.УпаковатьСписокГостей();
                }
                Item.ВидОплаты = ВыбранныйВидОплаты;
                Item.ДатаОплаты = DateTime.Now;
                Item.УведомлениеОбОплате = true;
                // Validation runs after the method, date and notice are written to Item. On failure
                // those values stay on Item but are not saved.
                if (Item.ТекстПодтверждения == "" || Item.ТекстПодтверждения == null)
                {
                    // The message names the field given by the chosen payment type's
                    // ПолеПодтверждения.
                    await Application.Current.MainPage.DisplayAlert("Ошибка!!!", "Заполните поле: " + ВыбранныйВидОплаты.ПолеПодтверждения, "ОК");
                    OnPropertyChanged("ОшибкаТекстПодтверждения");
                    return;
                }
                else if (Item.НомерТелефона == "" || Item.НомерТелефона == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Ошибка!!!", "Заполните поле Номер телефона", "ОК");
                    OnPropertyChanged("ОшибкаНомерТелефона");
                    return;
                }

                // The save happens only after both fields are filled. Item is announced afterwards
                // so bound fields show the written payment.
                Сохранить();
                РежимДобавленияГость = false;
                OnPropertyChanged("РежимОплатить");
                OnPropertyChanged("РежимДобавленияГость");
                OnPropertyChanged("Item");
            }
            else if (параметр as string == "ОплатаПодтверждена")
            {
                // Toggles a confirmation. A ticket with a payment notice flips БилетОплачен;
                // otherwise one with a booking notice flips ПодтверждениеБронирования, so payment
                // wins when both are set. The date is stamped and the ticket saved in every case,
                // even when neither notice is set.
                РежимОплатить = "";
                if (Item.УведомлениеОбОплате)
                {
                    Item.БилетОплачен = !Item.БилетОплачен;
                }
                else if (Item.УведомлениеОБронировании)
                {
                    Item.ПодтверждениеБронирования = !Item.ПодтверждениеБронирования;
                }
                Item.ДатаОплаты = DateTime.Now;
                Сохранить();
                РежимДобавленияГость = false;
                OnPropertyChanged("РежимОплатить");
                OnPropertyChanged("РежимДобавленияГость");
            }
            else if (параметр as string == "ОтменитьПодтвердитьОплату")
            {
                РежимОплатить = "";
                OnPropertyChanged("РежимОплатить");
            }
            else if (параметр as string == "ЗакрытьОшибку")
            {
                ПоказатьОшибку = false;
                OnPropertyChanged("ПоказатьОшибку");
            }
            else if (параметр as string == "ГруппаРазмещения")
            {
                // The group step opens only before a payment is notified.
                if (!Item.УведомлениеОбОплате)
                {
                    РежимОплатить = "ГруппаРазмещения";
                    OnPropertyChanged("РежимОплатить");
                }
            }
            else if (параметр as string == "СкрытьГруппаРазмещения")
            {
                РежимОплатить = "";
                OnPropertyChanged("РежимОплатить");
            }
            else if (параметр as string == "Доступные группы")
            {
                // Opens the guest list modally to pick one of the event's groups. The choice comes
                // back through ОтветВыборГостя, which also clears the IsBusy set here.
                IsBusy = true;
                РежимОплатить = "";
                OnPropertyChanged("РежимОплатить");
                var Страница = new ГостиСписокPage();
                (Страница.BindingContext as ГостиСписокViewModel).OnВыбор += ОтветВыборГостя;
                (Страница.BindingContext as ГостиСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                (Страница.BindingContext as ГостиСписокViewModel).Мероприятие = Item.Мероприятие;
                (Страница.BindingContext as ГостиСписокViewModel).РежимВыбора = true;
                (Страница.BindingContext as ГостиСписокViewModel).ТолькоГруппы = true;
                await Navigation.PushModalAsync(Страница);
            }
            else if (параметр as string == "ГруппаРазмещенияСобственная")
            {
                // Named tickets pick a guest from the ticket's own guests, and the page gets a
                // copy of Item.СписокГостей, so it does not change the ticket's list. Other
                // tickets ask for a typed name, which ПодтвердитьНаименование confirms.
                IsBusy = true;
                РежимОплатить = "";
                OnPropertyChanged("РежимОплатить");
                if (Item.Мероприятие.ИменныеБилеты)
                {
                    var Страница = new ГостиСписокPage();
                    (Страница.BindingContext as ГостиСписокViewModel).ВнутреннийИсточник = true;
                    (Страница.BindingContext as ГостиСписокViewModel).СписокБазовый = new List<Гости>(Item.СписокГостей);
                    (Страница.BindingContext as ГостиСписокViewModel).Мероприятие = Item.Мероприятие;
                    (Страница.BindingContext as ГостиСписокViewModel).РежимВыбора = true;
                    (Страница.BindingContext as ГостиСписокViewModel).OnВыбор += ОтветВыборГостя;
                    (Страница.BindingContext as ГостиСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                    await Navigation.PushModalAsync(Страница);
                }
                else
                {
                    IsBusy = false;
                    РежимОплатить = "ВводНаименованиеГруппы";
                    OnPropertyChanged("РежимОплатить");
                }
            }
            else if (параметр as string == "ПодтвердитьНаименование")
            {
                // Creates or renames the ticket's group with the typed НаименованиеГруппы, then
                // moves on to the method choice.
                СоздатьГруппу(НаименованиеГруппы);
                РежимОплатить = "ВыборМетода";
                OnPropertyChanged("РежимОплатить");
            }
            else if (параметр as string == "ОтменитьНаименование")
            {
                РежимОплатить = "";
                OnPropertyChanged("РежимОплатить");
            }
            else if (параметр as string == "ВвестиКоличество")
            {
                // The quantity is typed on a keypad popup only before a payment is notified. The
                // popup is awaited, its value read back and the sum recomputed: 3 tickets at a
                // Цена of 500 give a Сумма of 1500.
                if (!Item.УведомлениеОбОплате)
                {
                    var Клава = new Клавиатура();
                    (Клава.BindingContext as КлавиатураViewModel).КоличенствоПолучатель = Item.Количество;
                    await Navigation.ShowPopupAsync(Клава);
                    Item.Количество = (int)(Клава.BindingContext as КлавиатураViewModel).КоличенствоПолучатель;
                    Item.Сумма = Item.Количество * Item.Цена;
                }

            }



        }
        public override void ОтветСохранить(string данные, string ошибка)
        {
            base.ОтветСохранить(данные, ошибка);
            if (!string.IsNullOrEmpty(ошибка)) return;
            // The save response text is the ticket's Id, so the next save updates the same ticket.
            Item.Id = данные;
            ItemBase.Id = данные;
            OnPropertyChanged("Item");
            // Обновить is called only after both copies carry the returned Id.
            Обновить();
        }

        /// <summary>
        /// Answer of the guest list page. A chosen group becomes the ticket's group as is, while a
        /// plain guest only lends its name to the ticket's own group through СоздатьГруппу. With no
        /// choice (null) the group stays unchanged, but the flow still moves to the method choice.
        /// </summary>
        void ОтветВыборГостя(object объект, string error)
        {
            IsBusy = false;
            if (объект != null)
            {
                if ((объект as Гости).ЭтоГруппа)
                {
                    Item.Группа = объект as Гости;
                }
                else
                {
                    СоздатьГруппу((объект as Гости).Наименование);
                }
            }
            РежимОплатить = "ВыборМетода";
            OnPropertyChanged("РежимОплатить");
            РежимДобавленияГость = false;
            OnPropertyChanged("РежимДобавленияГость");
            OnPropertyChanged("Item");

        }

        public string НаименованиеГруппы { get; set; }

        /// <summary>
        /// Creates the group object when the ticket has none. Only an Id equal to the empty string
        /// gets a new Guid, and only then is ГруппаИД set, so renaming an existing group keeps its
        /// Id and link.
        /// </summary>
        void СоздатьГруппу(string наименованиеГруппы)
        {
            if (Item.Группа == null)
            {
                Item.Группа = new Гости();
            }
            if (Item.Группа.Id == "")
            {
                Item.Группа.Id = System.Guid.NewGuid().ToString();
                Item.ГруппаИД = Item.Группа.Id;
            }
            Item.Группа.Наименование = наименованиеГруппы;
        }

        public БилетКарточкаViewModel()
        {
            НаименованиеГруппы = "";
        }
        /// <summary>
        /// Handles the loaded ticket. Item.ОбновитьСписокГостей runs and the resulting
        /// СписокГостейИД is copied to ItemBase. An event without ВидыОплат is read again, and the
        /// answer goes to ПолучитьОтветМероприятие.
        /// </summary>
        public override void ПолучитьОтвет(object данные, string ошибка)
        {
            OnPropertyChanged("СписокВидовОплат");

            Item.ОбновитьСписокГостей();
            ItemBase.СписокГостейИД = Item.СписокГостейИД;
            OnPropertyChanged("Item");
            OnPropertyChanged("СписокВидовОплат");
            if (Item.Мероприятие.ВидыОплат == null)
            {
                var Карточка = new СправочникиWEB<Data.Мероприятия>();
                Карточка.ОтветОбъект += ПолучитьОтветМероприятие;
                Карточка.UpDateItem(Item.Мероприятие);
            }
        }

        /// <summary>
        /// Only a new ticket has its event read before the update; a stored one is handled in
        /// ПолучитьОтвет.
        /// </summary>
        public override void ПередОбновлением()
        {
            if (Item.ЭтоНовый)
            {
                var Карточка = new СправочникиWEB<Data.Мероприятия>();
                Карточка.ОтветОбъект += ПолучитьОтветМероприятие;
                Карточка.UpDateItem(Item.Мероприятие);
            }
        }

        /// <summary>
        /// The price is filled only when the ticket has none, so a ticket's own price stays.
        /// Example: with Цена 0, an event price of 700 and Количество 2, Цена becomes 700 and Сумма
        /// 1400.
        /// </summary>
        public void ПолучитьОтветМероприятие(object данные, string ошибка)
        {
            OnPropertyChanged("СписокВидовОплат");
            if (Item.Цена == 0)
            {
                Item.Цена = Item.Мероприятие.Цена;
                Item.Сумма = Item.Количество * Item.Цена;
            }
            // The event's payment types arrive after this answer: their change is announced again.
            Item.Мероприятие.PropertyChanged += (о, е) => { if (е.PropertyName == "СписокВидовОплат") OnPropertyChanged("СписокВидовОплат"); };
            Item.Мероприятие.ОбновитьСписки();
        }



        Command onУдалитьМеню;

        /// <summary>
        /// Created on first use and reused afterwards; its parameter is the guest to remove.
        /// </summary>
        public ICommand OnУдалитьМеню
        {
            get
            {
                if (onУдалитьМеню == null)
                {
                    onУдалитьМеню = new Command(НажатиеУдалитьМеню);
                }

                return onУдалитьМеню;

            }
        }

        void НажатиеУдалитьМеню(object объект)
        {
            Item.СписокГостей.Remove(объект as Гости);
            // The ticket keeps its guests as packed links: the removal is packed too, or the next read brings the guest back.
            Item.УпаковатьСписокГостей();
        }

        /// <summary>
        /// Back from the card first closes an open payment step and keeps the card by returning
        /// false; only when no step is open does the base decide.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> ПередВыходом()
        {
            if (РежимОплатить != "" && РежимОплатить != null)
            {
                РежимОплатить = "";
                OnPropertyChanged("РежимОплатить");
                return false;
            }
            return await base.ПередВыходом();
        }

        public override ContentPage ПолучитьФормуСписка()
        {
            return new БилетыСписокPage();
        }
    }
}

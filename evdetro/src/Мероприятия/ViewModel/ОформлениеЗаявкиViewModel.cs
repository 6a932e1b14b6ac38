/*
 * View model for viewing an order and stepping through its payment. The string РежимОплатить
 * selects which step the view shows: "ВыборМетода" for choosing a method, "ОформлениеОплаты" for
 * paying, and "" for no step. ПослеУстановкиОбъект picks the starting step, and choosing a method
 * through ВыделенныйВидОплаты moves to paying. Действие handles the notify, cancel, pay-again and
 * confirm commands. ПередВыходом first leaves an open payment step before it lets the page close.
 * Order lines are shown grouped by item name and are reloaded from the server after the order is
 * read.
 */
using evdetro.Models;
using static evdetro.Models.Стиль;
using evdetro.Services;
using evdetro.ViewModels;
using evdetro.Views;
using evdetro.Мероприятия.Models;
using evdetro.Мероприятия.Data;
using evdetro.SaleModul.Data;
using KlientDB;
using KlientDB.API;
using SaleDB.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace evdetro.Мероприятия.ViewModel
{
    public class ОформлениеЗаявкиViewModel : BaseViewModelСправочник<Заявки>
    {
        /// <summary>
        /// True only when an order exists and its confirmation text is empty or null; it is
        /// re-raised after a notify attempt fails.
        /// </summary>
        public bool ОшибкаТекстПодтверждения
        {
            get
            {
                if (Item != null)
                    if (Item.УведомлениеОбОплатеТекст == "" || Item.УведомлениеОбОплатеТекст == null)
                    {
                        return true;
                    }
                return false;
            }
        }

        /// <summary>
        /// True only when an order exists and its phone number is empty or null.
        /// </summary>
        public bool ОшибкаНомерТелефона
        {
            get
            {
                if (Item != null)
                    if (Item.НомерТелефона == "" || Item.НомерТелефона == null)
                    {
                        return true;
                    }
                return false;
            }
        }

        public string РежимОплатить { get; set; }

        /// <summary>
        /// Rebuilt by СформироватьГруппы; the view binds to it.
        /// </summary>
        public ObservableCollection<ГруппаЗаявкиТовары<string, ЗаявкиТовары>> Группы { get; set; }

        /// <summary>
        /// Returns the partner's methods without the internal ones. In design mode the full list
        /// comes back unfiltered. It returns null when there is no order, no partner, or the
        /// partner has no list.
        /// </summary>
        public ObservableCollection<ВидыОплат> СписокВидовОплат
        {
            get
            {
                if (Item?.Партнер == null)
                    return null;
                if (ЭтоДизайн)
                    return Item.Партнер.СписокВидовОплат;

                if (Item.Партнер.СписокВидовОплат == null)
                    return null;
                // Each read builds a new collection, so the view gets the filtered list again only
                // after a change notification.
                ObservableCollection<ВидыОплат> НовыйСписок = new ObservableCollection<ВидыОплат>();
                foreach (ВидыОплат ВидыОплат in Item.Партнер.СписокВидовОплат)
                {
                    if (ВидыОплат.Внутренний)
                    {
                    }
                    else
                    {
                        НовыйСписок.Add(ВидыОплат);
                    }
                }
                return НовыйСписок;
            }
        }

        /// <summary>
        /// Holds the confirmed choice; ВыделенныйВидОплаты is only the transient list selection.
        /// </summary>
        public ВидыОплат ВыбранныйВидОплаты { get; set; }

        private ВидыОплат выделенныйВидОплаты;
        public ВидыОплат ВыделенныйВидОплаты
        {
            get
            {
                return выделенныйВидОплаты;
            }
            set
            {
                // For a non-null value, the previous choice is unmarked, the new one is marked and
                // stored on the order, and the step moves to paying. The property then sets itself
                // to null, which runs the else branch and clears the list selection, so the same
                // item can be picked again.
                if (value != null)
                {
                    if (ВыбранныйВидОплаты != null)
                        ВыбранныйВидОплаты.Выделен = false;
                    ВыбранныйВидОплаты = value;
                    выделенныйВидОплаты = value;
                    выделенныйВидОплаты.Выделен = true;
                    ВыделенныйВидОплаты = null;
                    Item.ВидОплаты = ВыбранныйВидОплаты;
                    РежимОплатить = "ОформлениеОплаты";
                    OnPropertyChanged(nameof(РежимОплатить));
                    OnPropertyChanged(nameof(ВыбранныйВидОплаты));
                }
                else
                {
                    выделенныйВидОплаты = value;
                    OnPropertyChanged(nameof(ВыделенныйВидОплаты));
                }
            }
        }

        public ОформлениеЗаявкиViewModel()
        {
            // The order opens read-only.
            ТолькоПросмотр = true;
            OnPropertyChanged(nameof(ЭтоДизайн));
        }

        public override void ПослеУстановкиОбъект()
        {
            // Runs only while the order has no payment method. If the order has not yet been
            // marked as notified, the step becomes method choice. When the partner has exactly one
            // method, that method is chosen automatically and the step goes straight to paying.
            // That count uses the partner's full list, including internal methods.
            if (Item.ВидОплатыИД == "" || Item.ВидОплатыИД == null)
            {
                if (Item.УведомлениеОбОплате == false)
                {
                    РежимОплатить = "ВыборМетода";

                    if (Item.Партнер?.СписокВидовОплат.Count == 1)
                    {
                        ВыбранныйВидОплаты = Item.Партнер.СписокВидовОплат[0];
                        Item.ВидОплаты = ВыбранныйВидОплаты;
                        OnPropertyChanged(nameof(ВыбранныйВидОплаты));
                        РежимОплатить = "ОформлениеОплаты";
                    }
                }
                OnPropertyChanged(nameof(РежимОплатить));
                OnPropertyChanged(nameof(СписокВидовОплат));
                СформироватьГруппы();
            }
        }

        public void СформироватьГруппы()
        {
            // Lines are copied into a list and grouped by item name; for example, three lines
            // where two share a name give two groups.
            IEnumerable<ГруппаЗаявкиТовары<string, ЗаявкиТовары>> Groups =
            from p in new List<ЗаявкиТовары>(Item.Состав)
            group p by p.НоменклатураНаименование into g
            select new ГруппаЗаявкиТовары<string, ЗаявкиТовары>(g.Key, g);
            Группы = new ObservableCollection<ГруппаЗаявкиТовары<string, ЗаявкиТовары>>(Groups);
            OnPropertyChanged(nameof(Группы));
        }

        /// <summary>
        /// Commands arrive as strings; any other parameter goes to the base class.
        /// </summary>
        public override async void Действие(object параметр)
        {
            #region УведомитьОбОплате
            if (параметр as string == "УведомитьОбОплате")
            {
                // The date and flag are set before the checks, so a failed check leaves them set
                // on the in-memory order without saving it.
                Item.ДатаОплаты = DateTime.Now;
                Item.УведомлениеОбОплате = true;
                if (Item.УведомлениеОбОплатеТекст == "" || Item.УведомлениеОбОплатеТекст == null)
                {
                    // The message names the confirmation field that the chosen method requires.
                    await Application.Current.MainPage.DisplayAlert("Ошибка!!!", "Заполните поле: " + ВыбранныйВидОплаты.ПолеПодтверждения, "ОК");
                    OnPropertyChanged(nameof(ОшибкаТекстПодтверждения));
                    return;
                }
                 
                if (Item.НомерТелефона == "" || Item.НомерТелефона == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Ошибка!!!", "Заполните поле Номер телефона", "ОК");
                    OnPropertyChanged(nameof(ОшибкаНомерТелефона));
                    return;
                }
                // The save result comes back through ОтветСохранить, which clears the step and
                // reloads.
                Сохранить();

                OnPropertyChanged(nameof(РежимОплатить));
                OnPropertyChanged(nameof(Item));
                return;
            }
            #endregion
            #region ОтменитьУведомитьОбОплате
            if (параметр as string == "ОтменитьУведомитьОбОплате")
            {
                РежимОплатить = "";
                OnPropertyChanged(nameof(РежимОплатить));
                return;
            }
            #endregion
            #region Оплатить
            if (параметр as string == "Оплатить")
            {
                // Clearing the method id and rerunning ПослеУстановкиОбъект starts method choice
                // again.
                Item.ВидОплатыИД = "";
                ПослеУстановкиОбъект();
                return;
            }
            #endregion
            #region ОплатаПодтверждена
            if (параметр as string == "ОплатаПодтверждена")
            {
                Item.ДатаПодтверждения = DateTime.Now;
                // Toggles the paid flag, so confirming twice reverses it.
                Item.Оплачен = !Item.Оплачен;
                Сохранить();
                OnPropertyChanged(nameof(РежимОплатить));
                OnPropertyChanged(nameof(Item));
                return;
            }
            #endregion
            base.Действие(параметр);
        }

        public override void ОтветСохранить(string данные, string ошибка)
        {
            base.ОтветСохранить(данные, ошибка);
            // A 36-character response, the length of a hyphenated GUID, is taken as the order's
            // new Id. Each of the order's lines is then deleted from the local SQLite store by its
            // Id.
            if (данные.Length == 36)
            {
                Item.Id = данные;
                ЗаявкиТоварыSQLLite<ЗаявкиТовары> ЗаявкиТоварыSQLLite = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
                foreach (ЗаявкиТовары Товар in Item.Состав)
                {
                    ЗаявкиТоварыSQLLite.DeleteItem(Товар.Id);
                }
            }
            РежимОплатить = "";
            OnPropertyChanged(nameof(РежимОплатить));
            OnPropertyChanged(nameof(Item));

            Обновить();
        }
        public override void ПолучитьОтвет(object данные, string ошибка)
        {
            IsBusy = false;
            // Groups are built from the current lines at once and built again when the server
            // lines arrive.
            СформироватьГруппы();
            // An order read from the server has its lines read too, by the order's id.
            if (ошибка == "")
            {
                СправочникиWEB<ЗаявкиТовары> строки = new();
                // The callback replaces the lines and regroups them; the error from this request
                // is not checked.
                строки.ОтветСписок += (ответ, о, версия) => { Item.Состав = new ObservableCollection<ЗаявкиТовары>(ответ); СформироватьГруппы(); };
                строки.UpDate("", "IdДокумента=" + Item.Id);
            }
            OnPropertyChanged(nameof(Item));
        }
        public async override System.Threading.Tasks.Task<bool> ПередВыходом()
        {
            OnPropertyChanged(nameof(ЭтоДизайн));
            // While a payment step is open, going back only closes it and returns false so the
            // page stays; a second back uses the base behaviour.
            if (РежимОплатить != "" && РежимОплатить != null)
            {
                РежимОплатить = "";
                OnPropertyChanged(nameof(РежимОплатить));
                return false;
            }
            return await base.ПередВыходом();
        }
    }
}

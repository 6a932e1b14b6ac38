/*
 * Drives the screen for picking items into an order. It lists Номенклатура rows filtered by
 * current group, search text and grouping mode, or only the lines already picked. Tapping an item
 * in selection mode opens a quantity page. Changing ТекущаяГруппа or ТекстОтбора, or toggling a
 * command, reloads the list through ОбновитьСписок. Each quantity reply saves the order and
 * recomputes Сумма, which refreshes the Шапка totals.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

using evdetro.Models;
using evdetro.Data;
using SaleDB;
using SaleDB.API;
using evdetro.ViewModels;
using evdetro.Services;
using KlientDB;
using System.Runtime.CompilerServices;
using evdetro.SaleModul.Data;
using evdetro.Мероприятия.Data;

namespace evdetro.SaleModul.ViewModel
{
    public class ПодборНоменклатурыViewModel : BaseViewModel
    {



        /// <summary>
        /// With no order set, ОбновитьСписок only clears Items, so this constructor yields an empty
        /// list until Заполнить supplies an order.
        /// </summary>
        public ПодборНоменклатурыViewModel()
        {
            Items = new ObservableCollection<Номенклатура>();

            текстОтбора = "";
            var ви = new КонтрагентыSQLLite();

            ВидимостьГруппы = false;

            ОбновитьСписок();

            var Кс = new ConstantSQLite();
            // The package flag is true only for the exact stored text Да; any other value or a
            // missing key means false.
            if (Кс.Получить("ВУпаковках") == "Да")
            {
                ВУпаковках = true;
            }
            else
            {
                ВУпаковках = false;
            }

        }





        public ПодборНоменклатурыViewModel(Заявки основание)
        {
            Заполнить(основание);
        }
        /// <summary>
        /// Can be called again to point the model at another order; it replaces Items, rereads the
        /// package flag and reloads.
        /// </summary>
        public void Заполнить(Заявки основание)
        {
            Заявка = основание;
            Items = new ObservableCollection<Номенклатура>();

            текстОтбора = "";
            var ви = new КонтрагентыSQLLite();

            ВидимостьГруппы = false;

            // A sent order opens showing only its picked lines.
            ТолькоПодобрано = Заявка.Oтправлен;

            var Кс = new ConstantSQLite();
            if (ConstantSQLite.ПолучитьДанные("ВУпаковках") == "Да")
            {
                ВУпаковках = true;
            }
            else
            {
                ВУпаковках = false;
            }
            ОбновитьСумму();
            ОбновитьСписок();


        }


        private void ОбновитьСумму()
        {
            if (Заявка != null)
            {
                // Totals the stored lines of the order, not the rows currently in Items.
                Сумма = ЗаявкиТоварыSQLLite<evdetro.SaleModul.Data.ЗаявкиТовары>.СуммаДокумента(Заявка);
                OnPropertyChanged("Сумма");
            }

        }

        public Стиль СтильДанные => Стиль.СтильСервиса;





        public event СобытиеВыборНоменклатуры OnСобытиеВыбор;
        public Заявки Заявка { get; set; }
        public ЗаявкаViewModel Шапка { get; set; }

        public ObservableCollection<Номенклатура> Items
        {
            get { return items; }
            // ОбновитьСписок replaces this collection wholesale, so the setter's notification is
            // what tells the view about the new list.
            set { SetProperty(ref items, value); }
        }

        public ObservableCollection<Номенклатура> items;
        public string IDГруппы { get; set; }

        Номенклатура текущийЭлемента;
        /// <summary>
        /// Moves the highlight: clears the flag on the previous item, then sets it on the new one.
        /// The new value must be non-null, because its flag is set unconditionally.
        /// </summary>
        public Номенклатура ТекущийЭлемента
        {
            set
            {
                if (текущийЭлемента != null)
                {
                    текущийЭлемента.ЭтоТекущийЭлемент = false;

                }
                SetProperty(ref текущийЭлемента, value);
                текущийЭлемента.ЭтоТекущийЭлемент = true;
            }
            get { return текущийЭлемента; }
        }

        public int SelectIndex { get; set; }

        private Номенклатура selectItem;
        /// <summary>
        /// Works as a tap handler. A group tap opens that group. An item tap in selection mode
        /// opens the quantity page. In every other case the selection is reset to null so the same
        /// row can be tapped again. In the quantity branch the reset is done by
        /// ОткрытьФормуВВодуКоличества instead.
        /// </summary>
        public Номенклатура SelectItem
        {
            get { return selectItem; }
            set
            {
                SetProperty(ref selectItem, value);
                if (selectItem != null)
                {
                    if (!selectItem.ЭтоГруппа)
                    {
                        if (РежимВыбора)
                        {
                            ОткрытьФормуВВодуКоличества();
                            return;
                        }
                    }
                    else
                    {
                        ТекущаяГруппа = selectItem;

                    }
                }
                SetProperty(ref selectItem, null);
            }
        }

        /// <summary>
        /// Runs unawaited from the SelectItem setter. For a sent order the page is not shown, yet
        /// the group and current item still move to the tapped row.
        /// </summary>
        private async void ОткрытьФормуВВодуКоличества()
        {
            var PageQty = new evdetro.SaleModul.View.ВводКоличестаPage(selectItem, вУпаковках);
            (PageQty.BindingContext as ВводКоличестваViewModel).Событие += ОбработкаВыбораКоличества;
            if (!Заявка.Oтправлен)
            {
                await Navigation.PushModalAsync(PageQty);
            }

            var Гр = new НоменклатураSQLLite();
            // Opens the tapped item's parent group; the ТекущаяГруппа setter reloads Items if that
            // group differs from the open one.
            ТекущаяГруппа = Гр.GetItem(selectItem.IdParent);
            ТекущийЭлемента = selectItem;

            // Clears the backing field directly and then notifies, which bypasses the tap logic in
            // the SelectItem setter.
            selectItem = null;
            OnPropertyChanged("SelectItem");

        }

        /// <summary>
        /// Reloads first if the returned item is no longer in Items, then saves the whole order and
        /// recomputes the sum.
        /// </summary>
        public void ОбработкаВыбораКоличества(Номенклатура нм)
        {

            if (Items.IndexOf(нм) == -1)
            {
                ОбновитьСписок();
                OnPropertyChanged("Items");
            }
            var S = new ЗаявкиSQLLite<Заявки, evdetro.SaleModul.Data.ЗаявкиТовары>();
            S.SaveItem(Заявка);
            ОбновитьСумму();
        }

        public bool РежимВыбора
        {
            get { return режимВыбора; }
            set { SetProperty(ref режимВыбора, value); }
        }
        public bool режимВыбора;


        Номенклатура текущаяГруппа;
        /// <summary>
        /// Reloads only when Сравнить reports a different group and grouping is on. In flat mode
        /// the caption and visibility still update, but the list does not.
        /// </summary>
        public Номенклатура ТекущаяГруппа
        {
            get { return текущаяГруппа; }
            set
            {

                bool Есть = false;
                if (!Номенклатура<Картинка, Цвет, Номенклатура>.Сравнить(текущаяГруппа, value))
                {
                    Есть = true;
                }
                SetProperty(ref текущаяГруппа, value);
                // A non-group, non-null value leaves the previous caption and visibility in place.
                if (текущаяГруппа == null)
                {
                    SelectItemName = "";
                    ВидимостьГруппы = false;
                }
                else if (текущаяГруппа.ЭтоГруппа)
                {
                    ВидимостьГруппы = !БезГруппировок;
                    SelectItemName = текущаяГруппа.Наименование;
                }
                Есть &= !БезГруппировок;
                if (Есть)
                {
                    ОбновитьСписок();
                }
            }
        }

        private string selectItemName = "";
        public string SelectItemName
        {
            // Never hands null to the view.
            get { return (selectItemName == null) ? "" : selectItemName; }
            set
            {
                SetProperty(ref selectItemName, value);
            }
        }

        private decimal сумма;
        public decimal Сумма
        {
            get { return сумма; }

            set
            {
                SetProperty(ref сумма, value);

                // Pushes the new total to the order header when one is attached.
                if (Шапка != null) Шапка.ОбновитьИтоги();
            }
        }


        bool видимотьПоиска;
        public bool ВидимотьПоиска
        {
            set
            {
                SetProperty(ref видимотьПоиска, value);

                // Hiding the search box clears a non-empty filter, which reloads the list through
                // the ТекстОтбора setter.
                if (!видимотьПоиска && ТекстОтбора != "") ТекстОтбора = "";
            }
            get { return видимотьПоиска; }
        }

        bool видимостьГруппы;
        public bool ВидимостьГруппы
        {
            set
            {
                SetProperty(ref видимостьГруппы, value);
            }
            get { return видимостьГруппы; }
        }

        private string текстОтбора;

        public string ТекстОтбора
        {
            get { return текстОтбора; }
            set
            {
                SetProperty(ref текстОтбора, value);
                // Every change of the filter text triggers a full reload.
                ОбновитьСписок();
            }
        }


        /// <summary>
        /// Empties Items, then fills it for the current order only. In picked-only mode it builds
        /// rows from ПолучитьТекущийЧерновик, copying each line's quantity and price onto the item.
        /// Otherwise it queries GetItems with the group id (empty at top level), the filter, the
        /// grouping mode, the order's price type and its discount.
        /// </summary>
        private void ОбновитьСписок()
        {
            var S = new НоменклатураSQLLite();
            string ГруппаСтроки = "";
            if (ТекущаяГруппа != null)
            {
                ГруппаСтроки = ТекущаяГруппа.Id;
            }
            Items.Clear();
            var R = new ЦеныSQLLite();
            var SQL = new НоменклатураSQLLite();
            if (Заявка != null)
            {
                if (ТолькоПодобрано)
                {
                    var ТоварыЗаявки = ЗаявкиТоварыSQLLite<evdetro.SaleModul.Data.ЗаявкиТовары>.ПолучитьТекущийЧерновик();
                    foreach (var row in ТоварыЗаявки)
                    {
                        // One item is looked up per order line, so a product appearing on two
                        // lines is added twice.
                        var nmrow = SQL.GetItem(row.Номенклатура);
                        nmrow.Подобрано = row.Количество;
                        nmrow.Цена = row.Цена;
                        Items.Add(nmrow);
                    }


                }
                else
                {
                    // Assigns a new collection instead of filling the cleared one, so the Clear
                    // above matters for display only in picked-only mode.
                    Items = new ObservableCollection<Номенклатура>(S.GetItems(ГруппаСтроки, текстОтбора,
                                                                 БезГруппировок, false, Заявка.ТипЦеныИД, Заявка.Скидка));
                }
                ОбновитьСумму();
            }

        }




        public bool БезГруппировок
        {
            set { SetProperty(ref безГруппировок, value); }
            get { return безГруппировок; }
        }

        bool вУпаковках;
        private Command onClicClearOtbor;

        public bool ВУпаковках
        {
            set { SetProperty(ref вУпаковках, value); }
            get { return вУпаковках; }
        }

        bool толькоПодобрано;
        private Command onClicGroup;
        private Command onClicУпаковка;
        private Command onClicПодобрано;
        private Command onClicHead;
        private Command onClicFind;
        private Command onClicRegimGroup;

        public bool ТолькоПодобрано
        {
            set { SetProperty(ref толькоПодобрано, value); }
            get { return толькоПодобрано; }
        }

        public ICommand OnClicClearOtbor
        {
            get
            {
                // Each command is created on first read and cached in its field, so the view
                // always binds to the same instance.
                return onClicClearOtbor ??
                  (onClicClearOtbor = new Command(ОчисткаОтбора));
            }
        }
        public ICommand OnClicGroup
        {
            get
            {
                return onClicGroup ??
                  (onClicGroup = new Command(НажатиеНаГлавнуюГруппу));
            }
        }

        public ICommand OnClicУпаковка
        {
            get
            {
                return onClicУпаковка ??
                  (onClicУпаковка = new Command(НажатиеНаУпаковку));
            }
        }

        public ICommand OnClicПодобрано
        {
            get
            {
                return onClicПодобрано ??
                  (onClicПодобрано = new Command(НажатиеТольеоПодобрано));
            }
        }

        public ICommand OnClicHead
        {
            get
            {
                return onClicHead ??
                  (onClicHead = new Command(НажатиеНаЗаголовок));
            }
        }

        public ICommand OnClicFind
        {
            get
            {
                return onClicFind ??
                  (onClicFind = new Command(НажатиеНаПоиск));
            }
        }


        public ICommand OnClicRegimGroup
        {
            get
            {
                return onClicRegimGroup ??
                  (onClicRegimGroup = new Command(НажатиеНаГруппировку));
            }
        }



        private void ОчисткаОтбора()
        {
            ТекстОтбора = "";
        }
        /// <summary>
        /// Toggles the flag and saves it as Да or Нет, so the next picker opened starts in the same
        /// mode.
        /// </summary>
        private void НажатиеНаУпаковку()
        {
            ВУпаковках = !ВУпаковках;
            var Кс = new ConstantSQLite();
            if (ВУпаковках)
            {
                Кс.SaveItem("ВУпаковках", "Да");
            }
            else
            {
                Кс.SaveItem("ВУпаковках", "Нет");
            }
            var Т1 = Кс.Получить("ВУпаковках");
        }


        /// <summary>
        /// The group caption is hidden in picked-only mode and whenever no group is open.
        /// </summary>
        private void НажатиеТольеоПодобрано()
        {
            ТолькоПодобрано = !ТолькоПодобрано;
            if (ТекущаяГруппа == null)
            {
                ВидимостьГруппы = false;
            }
            else
            {
                ВидимостьГруппы = !ТолькоПодобрано;
            }
            ОбновитьСписок();
        }

        /// <summary>
        /// Steps up one level. An empty IdParent means the root, shown as null. It does nothing in
        /// flat mode.
        /// </summary>
        private void НажатиеНаГлавнуюГруппу()
        {
            if (безГруппировок) return;
            if (ТекущаяГруппа != null)
            {
                if (ТекущаяГруппа.IdParent != "")
                {
                    var S = new НоменклатураSQLLite();
                    ТекущаяГруппа = S.GetItem(ТекущаяГруппа.IdParent);
                }
                else
                {
                    ТекущаяГруппа = null;
                }
            }
        }

        private void НажатиеНаЗаголовок()
        {
            // Returns to the top level; the setter reloads if a group was open.
            ТекущаяГруппа = null;
        }

        private void НажатиеНаПоиск()
        {
            ВидимотьПоиска = !ВидимотьПоиска;
        }

        /// <summary>
        /// When switching back to grouped mode with a plain item selected, opens that item's parent
        /// group. It then reloads in every case.
        /// </summary>
        private void НажатиеНаГруппировку()
        {
            БезГруппировок = !БезГруппировок;
            if (!безГруппировок && (SelectItem != null) && !SelectItem.ЭтоГруппа)
            {
                var S = new НоменклатураSQLLite();
                ТекущаяГруппа = S.GetItem(SelectItem.IdParent);
            }
            if (ТекущаяГруппа != null)
            {
                ВидимостьГруппы = !безГруппировок;
            }
            ОбновитьСписок();
        }

        public ICommand OnClose
        {
            get
            {
                return onClose ??
                  (onClose = new Command(ЗакрытьФориу));
            }
        }

        void ЗакрытьФориу()
        {
            // Not awaited; the modal page closes asynchronously.
            Navigation.PopModalAsync();
        }

        private Command onClose;
        private bool блокSeletItem;
        private bool безГруппировок;
    }
}

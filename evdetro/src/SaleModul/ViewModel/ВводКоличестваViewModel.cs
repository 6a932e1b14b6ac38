/*
 * Edits how much of one nomenclature item goes into the current draft request, one row per unit
 * choice, using an on-screen keypad. Заполнить loads the item's draft rows from SQLite and makes
 * either the first row or a new one current through Item, whose setter copies price, quantity,
 * comment and unit into the bound properties. The Единица and Количество setters then recompute
 * coefficient, price and sum and write them back into that row. Digit keys build the quantity from
 * a whole part and a three-digit thousandths part, and both parts are re-derived from Количество
 * on every change. A row is saved or deleted when another row is chosen, a row is added, or OK is
 * pressed; OK also recounts the item's picked quantity, raises Событие and closes the modal page.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.SaleModul.Data;
using evdetro.SaleModul.View;
using evdetro.SaleModul.ViewModel;
using evdetro.ViewModels;
using KlientDB;
using SaleDB;
using SaleDB.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace evdetro.SaleModul.ViewModel
{
    public class ВводКоличестваViewModel : BaseViewModel
    {
        #region Пременные
        /// <summary>
        /// Shared by every instance: when true, the Количество setter caps the entered quantity at
        /// the stock converted to the row's unit and shows an alert.
        /// </summary>
        public static bool КонтрольОстатков=false;
        /// <summary>
        /// Raised by OK with the nomenclature after its picked count is recounted from the draft;
        /// it may be unset, as the call is null-conditional.
        /// </summary>
        public СобытиеИзменениеПодобрано Событие;
        /// <summary>
        /// Данные
        /// </summary>
        /// 

        SaleDB.ЗаявкиТовары item;
        SaleDB.ЗаявкиТовары selectItem;
        ObservableCollection <SaleDB.ЗаявкиТовары> items;
        SaleDB.Единицы единица;
        List<SaleDB.Единицы> единицы;
        evdetro.Data.Номенклатура номенклатура;
        bool идетОтправить = false;

        bool режимВвода;
        bool неРежимВвода;
        bool вводКоличества;
        bool вводДроби;
        bool штучныйТовар;
        bool неШтучныйТовар;
        string номенклатураНаименование;
        decimal остаток;
        bool вОсновныхЕдиницах;
        decimal цена;
        decimal количество;
        uint количествоЦелое;
        uint количествоДробь;
        string количествоДробьСтрока;
        decimal сумма;
        decimal коэффициент;
        string комментарий;

        /// <summary>
        /// Команды
        /// </summary>
        Command onClickKolvo;
        Command onClickDrob;
        Command onClickOK;
        /// <summary>
        /// Cursor within the three fraction digits, from 0 to 2; digit keys overwrite the digit at
        /// this position. It is reset when fraction entry is toggled and by the clear key.
        /// </summary>
        int ПоложениеДроби=0;
        Command onClickClose;
        Command onНоменклатура;
        Command onClicUPDate;
        Command onAdd;

        Command onClickPlus;
        Command onClickMinus;

        Command onClick1;
        Command onClick2;
        Command onClick3;
        Command onClick4;
        Command onClick5;
        Command onClick6;
        Command onClick7;
        Command onClick8;
        Command onClick9;
        Command onClick0;
        Command onClickС;

        #endregion Пременные

        #region Настройки

        public Models.Стиль СтильДанные { get => Models.Стиль.СтильСервиса; }
        #endregion Настройки

        #region Конструктор

        /// <summary>
        /// Loads nothing; Заполнить has to be called to bind an item and its draft rows.
        /// </summary>
        public ВводКоличестваViewModel()
        {
            РежимВвода = false;
        }

        /// <summary>
        ///  Конструктор с параметрами
        /// </summary>
        public ВводКоличестваViewModel(evdetro.Data.Номенклатура тноменклатура, bool ОсновныхЕдиницах)
        {
            Заполнить(тноменклатура, ОсновныхЕдиницах);
        }


        public void Заполнить (evdetro.Data.Номенклатура тноменклатура, bool ОсновныхЕдиницах)
        {
            РежимВвода = false;
            ВОсновныхЕдиницах = ОсновныхЕдиницах;
            // Only rows of the current draft for this item are loaded; each row carries its own
            // unit and quantity.
            Items = new ObservableCollection<SaleDB.ЗаявкиТовары>(ЗаявкиТоварыSQLLite<SaleDB.ЗаявкиТовары>.ПолучитьТекущийЧерновик(тноменклатура.Id));
            // Assigned before a new row is built because its setter fills номенклатураНаименование
            // and the unit list, which the new row and the Единица setter use.
            Номенклатура = тноменклатура;
            if (Items.Count == 0)
            {
                Количество = 1;
                SaleDB.Единицы ВыбраннаяЕдиница = null;
                // The new row's unit follows the caller's flag, but the displayed Единица below
                // follows the user setting ВУпаковках: main unit when it is "Да", base unit
                // otherwise.
                if (ВОсновныхЕдиницах == true)
                    ВыбраннаяЕдиница = номенклатура.ОсновнаяЕдиница;
                else
                    ВыбраннаяЕдиница = номенклатура.БазоваяЕдиница;

                // The draft id is read from the stored constants, so the new row belongs to the
                // current draft.
                Item = new SaleDB.ЗаявкиТовары(new ConstantSQLite().Получить("ИДЧерновика"), номенклатура.Id, номенклатураНаименование, номенклатура.Цена, ВыбраннаяЕдиница);

                ConstantSQLite НастройкиПользователя = new ConstantSQLite();
                if (НастройкиПользователя.Получить("ВУпаковках") == "Да")
                    Единица = Номенклатура.ОсновнаяЕдиница;
                else
                    Единица = Номенклатура.БазоваяЕдиница;
            }
            else
                Item = Items[0];


            // Raised again after either branch so the view re-reads the row and the unit.
            OnPropertyChanged("Item");
            OnPropertyChanged("Единица");
        }
        #endregion Конструктор


        #region Свойства
        /// <summary>
        /// The row being edited. The getter never returns null and creates a blank row on first
        /// read.
        /// </summary>
        public SaleDB.ЗаявкиТовары Item
        {
            get
            {
                if (item == null)
                    item = new SaleDB.ЗаявкиТовары();
                return item;
            }
            set
            {
                // The outgoing row loses the current-row flag and the incoming one gains it, so
                // the list can mark which row is open.
                if (item != null)
                    item.ЭтоТекущийЭлемент = false;

                SetProperty(ref item, value);
                if (item != null)
                    item.ЭтоТекущийЭлемент = true;

                SetProperty(ref item, value);

                // A row without a base price takes the item's price, and its unit price becomes
                // base × coefficient, with 0 treated as 1; for example, base 50 and coefficient 12
                // give 600. The assigned value must not be null, because item is read here without
                // a check.
                if (item.ЦенаБазовая == 0)
                {
                    item.ЦенаБазовая = Номенклатура.Цена;
                    decimal коэффициент = item.Коэффициент;
                    if (коэффициент == 0) коэффициент = 1;

                    item.Цена = item.ЦенаБазовая * коэффициент;
                }

                // Order matters: Цена is set before Количество so the Количество setter computes
                // Сумма from this row's price. Единица is looked up last from ИДЕдиница, and its
                // setter recomputes price and sum again from the unit's coefficient.
                Цена = item.Цена;
                Количество = item.Количество;


                SaleDB.API.ЕдиницыSQLLite ЕдиницыSQL = new SaleDB.API.ЕдиницыSQLLite();
                Комментарий = item.Комментарий;
                Единица = ЕдиницыSQL.GetItem(item.ИДЕдиница);


                OnPropertyChanged("Единица");
                OnPropertyChanged("Цена");
                OnPropertyChanged("Комментарий");
                OnPropertyChanged("Сумма");

                ОбновитьИтоги();
            }
        }
        /// <summary>
        /// Tapping a row saves the current row, or deletes it at zero quantity, before the tapped
        /// row becomes Item. The selection is then cleared so the same row can be tapped again.
        /// </summary>
        public SaleDB.ЗаявкиТовары SelectItem
        {
            get { return selectItem; }
            set
            {
                SetProperty(ref selectItem, value);
                СохранитьСтроку();
                Item = value;
                SetProperty(ref selectItem, null);
            }
        }

        public ObservableCollection<SaleDB.ЗаявкиТовары> Items
        {
            get
            {
                if (items == null)
                    items = new ObservableCollection<SaleDB.ЗаявкиТовары>();
                return items;
            }
            set
            {
                SetProperty(ref items, value);
            }
        }

        /// <summary>
        /// Text totals are set only by ОбновитьИтоги, which raises their change events itself.
        /// </summary>
        public string КоличествоИтого { get; set; }
        public string СуммаИтого { get; set; }
        /// <summary>
        /// Quantity is converted to base units by each row's coefficient and labelled with the base
        /// unit name, while sums are added as they are. For example, 2 at coefficient 12 plus 5 at
        /// coefficient 1 gives 29; a row whose coefficient is 0 adds nothing to the quantity total.
        /// </summary>
        void ОбновитьИтоги()
        {
            if (Items == null) return;
            decimal ИтогоКоличество=0;
            decimal ИтогоСумма = 0;
            foreach (var стр in Items)
            {
                ИтогоКоличество = ИтогоКоличество + стр.Количество*стр.Коэффициент;
                ИтогоСумма = ИтогоСумма  + стр.Сумма;
            }
            КоличествоИтого = ИтогоКоличество.ToString()+" "+Номенклатура.БазоваяЕдиницаНаименование;
            СуммаИтого=ИтогоСумма.ToString()+ " руб.";
            OnPropertyChanged("КоличествоИтого");
            OnPropertyChanged("СуммаИтого");

        }
        /// <summary>
        /// Filled only when the Единица setter matches a unit, and that setter raises its change
        /// event.
        /// </summary>
        public string НаименованиеЕдиницы { get; set; }


        public SaleDB.Единицы Единица
        {
            get
            {
                if (единица == null)
                    единица = new SaleDB.Единицы();
                return единица;
            }
            set
            {
                // Resolves value to the instance with the same Id in this item's unit list, so the
                // stored unit is one the list holds. If none matches, the previous unit stays and
                // its coefficient is used below; a null value clears the unit.
                if (единицы != null)
                {
                    if (value != null)
                    {
                        List<SaleDB.Единицы> Selects = единицы.Where(i => i.Id == value.Id).ToList();
                        if (Selects.Count != 0)
                        {
                            единица = Selects[0];
                            НаименованиеЕдиницы = единица.Наименование;
                        }
                    }
                    else
                    {
                        // не корректное присвоение
                        единица = null;
                        НаименованиеЕдиницы = "";
                    }

                }
                // For a non-null value, price and sum are rebuilt from the row's base price and
                // pushed into the row. For example, base 40, coefficient 6 and quantity 2 give
                // price 240 and sum 480; coefficient 0 prices as 1.
                if (value != null)
                {

                    Коэффициент = Единица.Коэффициент;
                    Цена = Item.ЦенаБазовая * (Коэффициент == 0 ? 1 : Коэффициент);
                    Сумма = Цена * Количество;

                    Item.Коэффициент = Коэффициент;
                    Item.Цена = Цена;
                    Item.Сумма = Сумма;
                    Item.Единица = Единица.Наименование;
                    Item.ИДЕдиница = Единица.Id;

                    OnPropertyChanged("Коэффициент");
                    OnPropertyChanged("Цена");
                    OnPropertyChanged("Сумма");
                    OnPropertyChanged("Единица");
                    OnPropertyChanged("НаименованиеЕдиницы");
                    OnPropertyChanged("ОстатокТХТ");

                }

                ОбновитьИтоги();
            }
        }

        /// <summary>
        /// With coefficient 0 or 1 this is the raw stock and unit name. Otherwise stock is split by
        /// the coefficient into whole selected units plus a base-unit remainder: stock 30 at
        /// coefficient 12 gives "2" + unit + "+6" + base unit, and stock 6 gives only "6" + base
        /// unit. Both parts are truncated to whole numbers.
        /// </summary>
        public string ОстатокТХТ { get
            {
                if (Коэффициент == 1 || Коэффициент == 0)
                {
                    return Остаток.ToString() + " " + Единица.Наименование;
                }

                int ОстатокОсновнаяЕд = (int)(Остаток / коэффициент);
                int ОстатокБазоваяЕд = (int)(Остаток % коэффициент);
                string Результат = "";
                if (ОстатокОсновнаяЕд != 0)
                    Результат = ОстатокОсновнаяЕд.ToString() + единица.Наименование;
                if (Номенклатура != null)
                {
                    var БазоваяЕд = Номенклатура.БазоваяЕдиницаНаименование;
                    if (Результат == "")
                        Результат = ОстатокБазоваяЕд.ToString() + БазоваяЕд;
                    else
                        Результат = Результат + "+" + ОстатокБазоваяЕд.ToString() + БазоваяЕд;
                }
                return Результат;
            } }

        public List<SaleDB.Единицы> Единицы
        {
            get
            {
                if (единицы == null)
                    единицы = new List<SaleDB.Единицы>();
                return единицы;
            }
            set
            {
                единицы = value;
                OnPropertyChanged("Единицы");
            }
        }

        public evdetro.Data.Номенклатура Номенклатура
        {
            get
            {
                if (номенклатура == null)
                    номенклатура = new evdetro.Data.Номенклатура();
                return номенклатура;
            }
            set
            {
                // Assigning an item derives its name, piece/weight flags, a copy of its unit list
                // and its stock. Единицы is notified because the list field is replaced without
                // going through its setter.
                SetProperty(ref номенклатура, value);

                НоменклатураНаименование = номенклатура.Наименование;
                ШтучныйТовар = !номенклатура.Весовой;
                НеШтучныйТовар = номенклатура.Весовой;
                единицы = new List<SaleDB.Единицы>(номенклатура.Единицы);
                Остаток = номенклатура.Остаток;
                OnPropertyChanged("Единицы");
            }
        }
        public bool ЕстьОшибка { get; set; }
        public string Ошибка { get; set; }
        public bool РежимВвода
        {
            get { return режимВвода; }
            set
            {
                SetProperty(ref режимВвода, value);
                // НеРежимВвода is kept as the negation for bindings that need the opposite flag.
                НеРежимВвода = !режимВвода;
            }
        }
        public bool НеРежимВвода
        {
            get { return неРежимВвода; }
            set { SetProperty(ref неРежимВвода, value); }
        }
        public bool ВводКоличества
        {
            get { return вводКоличества; }
            set { SetProperty(ref вводКоличества, value); }
        }
        public bool ВводДроби
        {
            get { return вводДроби; }
            set { SetProperty(ref вводДроби, value); }
        }
        public bool ШтучныйТовар { get => штучныйТовар; set => SetProperty(ref штучныйТовар, value); }
        public bool НеШтучныйТовар { get => неШтучныйТовар; set => SetProperty(ref неШтучныйТовар, value); }




        public string НоменклатураНаименование
        {
            get { return номенклатураНаименование; }
            set { SetProperty(ref номенклатураНаименование, value); }
        }

        public decimal Остаток
        {
            get { return остаток; }
            set { SetProperty(ref остаток, value); }
        }

        public bool ВОсновныхЕдиницах
        {
            get { return вОсновныхЕдиницах; }
            set { SetProperty(ref вОсновныхЕдиницах, value); }
        }

        public decimal Цена
        {
            get { return цена; }
            set { SetProperty(ref цена, value); }
        }

        public decimal Количество
        {
            get { return количество; }
            set
            {
                // When КонтрольОстатков is on, stock is converted to the row's unit by its
                // coefficient (a coefficient of 0 leaves it as it is), and a larger quantity is
                // replaced by that amount. For example, stock 30 at coefficient 12 allows 2.5, so
                // 3 becomes 2.5; the alert is not awaited.
                decimal НовоеКоличество =value;

                decimal ОстатокВЕдинице = Номенклатура.Остаток;
                if (Item.Коэффициент != 0)
                    ОстатокВЕдинице = Номенклатура.Остаток / Item.Коэффициент;
                if (КонтрольОстатков==true && ОстатокВЕдинице < value)
                {
                    НовоеКоличество = ОстатокВЕдинице;
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Внимание", "Превышены остатки!!!", "ОК");
                }
                SetProperty(ref количество, НовоеКоличество);



                // Splits the quantity for the keypad into a whole part and thousandths: 2.5 gives
                // 2 and 500, and 1.2345 gives 1 and 234. A quantity of −1 or below makes the uint
                // cast throw OverflowException.
                КоличествоЦелое = (uint)количество;
                КоличествоДробь = (uint)(Количество * 1000) - (КоличествоЦелое * 1000);


                // The sum uses the current Цена, then quantity and sum go into the row and the
                // totals are refreshed.
                Сумма = количество * Цена;
                
                Item.Количество = количество;
                Item.Сумма = Сумма;

                ОбновитьИтоги();

            }
        }

        public uint КоличествоЦелое
        {
            get { return количествоЦелое; }
            set
            {
                SetProperty(ref количествоЦелое, value);
            }
        }

        public uint КоличествоДробь
        {
            get { return количествоДробь; }
            set
            {
                SetProperty(ref количествоДробь, value);
                // Keeps KоличествоДробьСтрока at exactly three digits for the fraction keypad: 5
                // becomes "005" and 50 becomes "050".
                if (количествоДробь == 0)
                {
                    KоличествоДробьСтрока = "000";
                }
                else
                    KоличествоДробьСтрока = количествоДробь.ToString();

                while (KоличествоДробьСтрока.Length < 3)
                    KоличествоДробьСтрока = "0" + KоличествоДробьСтрока;

            }
        }

        public string KоличествоДробьСтрока
        {
            get { return количествоДробьСтрока; }
            set { SetProperty(ref количествоДробьСтрока, value); }
        }

        public decimal Сумма
        {
            get { return сумма; }
            set { SetProperty(ref сумма, value); }
        }

        public decimal Коэффициент
        {
            get { return коэффициент; }
            set
            {
                SetProperty(ref коэффициент, value);
            }
        }
        public string Комментарий
        {
            get
            {
                return комментарий;
            }
            set
            {
                SetProperty(ref комментарий, value);
                Item.Комментарий = value;
            }
        }

        #endregion Свойства

        #region Команды

        /// <summary>
        /// Each command is created on first read and then reused.
        /// </summary>
        public System.Windows.Input.ICommand OnClickKolvo
        {
            get
            {
                if (onClickKolvo == null)
                {
                    onClickKolvo = new Command(НажатиеНаКоличество);
                }
                return onClickKolvo;
            }
        }

        /// <summary>
        /// Toggles whole-number entry, switches fraction entry off, and makes РежимВвода follow the
        /// new state.
        /// </summary>
        private void НажатиеНаКоличество()
        {
            ВводКоличества = !ВводКоличества;
            ВводДроби = false;
            РежимВвода = ВводКоличества;
        }
        public System.Windows.Input.ICommand OnClickDrob
        {
            get
            {
                if (onClickDrob == null)
                {
                    onClickDrob = new Command(НажатиеНаДробь);
                }
                return onClickDrob;
            }
        }

        /// <summary>
        /// Toggles fraction entry and restarts the cursor at the first fraction digit.
        /// </summary>
        private void НажатиеНаДробь()
        {
            ВводДроби = !ВводДроби;
            ВводКоличества = false;
            РежимВвода = ВводДроби;
            ПоложениеДроби = 0;
        }

        public System.Windows.Input.ICommand OnClickOK
        {
            get
            {
                if (onClickOK == null)
                {
                    onClickOK = new Command(НажатиеНаOK);
                }
                return onClickOK;
            }
        }

        /// <summary>
        /// The current row goes to the draft: deleted at zero quantity, saved otherwise.
        /// </summary>
        void СохранитьСтроку()
        {
            if (Item.Количество == 0)
            {
                ЗаявкиТоварыSQLLite<SaleDB.ЗаявкиТовары>.Удалить(Item.Id);
            }
            else
            {
                ЗаявкиТоварыSQLLite<SaleDB.ЗаявкиТовары> ЗТ = new ЗаявкиТоварыSQLLite<SaleDB.ЗаявкиТовары>();
                ЗТ.SaveItem(Item);
            }
        }

        /// <summary>
        /// Ignored while a stock refresh is running. Only the current row is saved here; rows left
        /// earlier were saved when the user switched away from them. Then the request is marked
        /// modified, the picked count is recounted from the draft, and listeners get the item
        /// before the page closes.
        /// </summary>
        private void НажатиеНаOK()
        {
            if (IsBusy == true) return;
            ВводКоличества = false;
            ВводДроби = false;
            РежимВвода = false;

            СохранитьСтроку();

            ЗаявкаViewModel.Модифицирован = true;
            Номенклатура.Подобрано= ЗаявкиТоварыSQLLite<SaleDB.ЗаявкиТовары>.КоличествоПоПозицииЧерновик<SaleDB.ЗаявкиТовары>(Номенклатура.Id);

            Событие?.Invoke(Номенклатура);
            Navigation.PopModalAsync();
        }

        public System.Windows.Input.ICommand OnClickClose
        {
            get
            {
                if (onClickClose == null)
                {
                    onClickClose = new Command(НажатиеНаClose);
                }
                return onClickClose;
            }
        }
        

        /// <summary>
        /// Closes without saving the current row; rows already saved by switching or adding stay in
        /// the draft.
        /// </summary>
        private void НажатиеНаClose()
        {
            if (IsBusy == true) return;
            Navigation.PopModalAsync();
        }

        public System.Windows.Input.ICommand OnНоменклатура
        {
            get
            {
                if (onНоменклатура == null)
                {
                    onНоменклатура = new Command(ОткрытьКарточку);
                }
                return onНоменклатура;
            }
        }

        /// <summary>
        /// Opens the item card modally; the page's BindingContext is expected to be a
        /// НоменклатураКарточкаViewModel.
        /// </summary>
        public async void ОткрытьКарточку()
        {
            НоменклатураКарточкаPage page = new НоменклатураКарточкаPage();
            НоменклатураКарточкаViewModel donam = page.BindingContext as НоменклатураКарточкаViewModel;
            donam.Item = Номенклатура;
            await Navigation.PushModalAsync(page);

            
        }
        public System.Windows.Input.ICommand OnClicUPDate
        {
            get
            {
                if (onClicUPDate == null)
                {
                    onClicUPDate = new Command(ОбновитьОстатки);
                }
                return onClicUPDate;
            }
        }

        async void ОбновитьОстатки()
        {
            // IsBusy stays true until КонецОбновленияОстатков runs, so OK and Close do nothing in
            // the meantime. The handler is attached to Ob.Ответ after the exchange has started.
            IsBusy = true;
            ЕстьОшибка = false;
            OnPropertyChanged("ЕстьОшибка");

            ОбменViewModel Ob = new ОбменViewModel();
            Ob.ОбновитьОстатки();

            Ob.Ответ += КонецОбновленияОстатков;
            OnPropertyChanged("IsBusy");
        }

        /// <summary>
        /// An empty answer means success, and stock for this item is reread from the local table
        /// into both Номенклатура and Остаток. Any other answer is shown as the error text.
        /// </summary>
        void КонецОбновленияОстатков(string дата, string ответ)
        {
            IsBusy = false;
            if (ответ != "")
            {
                ЕстьОшибка = true;
                Ошибка = ответ;
                OnPropertyChanged("ЕстьОшибка");
                OnPropertyChanged("Ошибка");
            }
            else
            {
                ОстаткиНоменклатурыSQLite ОстаткиNOM = new ОстаткиНоменклатурыSQLite();
                Номенклатура.Остаток = ОстаткиNOM.Получить(Номенклатура.Id);
                Остаток = Номенклатура.Остаток;
            }
            OnPropertyChanged("IsBusy");
        }


        public System.Windows.Input.ICommand OnAdd
        {
            get
            {
                if (onAdd == null)
                {
                    onAdd = new Command(НажатиеНаAdd);
                }
                return onAdd;
            }
        }

        /// <summary>
        /// The new row takes the unit currently shown, since it is built before the Item setter
        /// changes Единица. The current row is saved before the switch, while the new row is only
        /// appended to Items and is stored later by СохранитьСтроку.
        /// </summary>
        private void НажатиеНаAdd()
        {
            /// создание новой строки
            var НоваяЗаявкиТовары = new SaleDB.ЗаявкиТовары(new ConstantSQLite().Получить("ИДЧерновика"), номенклатура.Id, номенклатураНаименование, номенклатура.Цена, Единица);

            СохранитьСтроку();



            Item = НоваяЗаявкиТовары;

            Items.Add(Item);
            OnPropertyChanged("Item");
            OnPropertyChanged("Items");
        }

        public System.Windows.Input.ICommand OnClickPlus
        {
            get
            {
                if (onClickPlus == null)
                {
                    onClickPlus = new Command(НажатиеНаПлюс);
                }
                return onClickPlus;
            }
        }
        void НажатиеНаПлюс()
        {
            // Adds one in the current unit; the setter applies the stock cap.
            Количество++;

        }
        public System.Windows.Input.ICommand OnClickMinus
        {
            get
            {
                if (onClickMinus == null)
                {
                    onClickMinus = new Command(НажатиеНаМинусс);
                }
                return onClickMinus;
            }
        }
        /// <summary>
        /// Quantities below 1 drop straight to 0 instead of going negative, which keeps the uint
        /// split in Количество valid: 0.4 becomes 0 and 2.4 becomes 1.4.
        /// </summary>
        void НажатиеНаМинусс()
        {
            if (Количество == 0) return;

            if (Количество < 1)
                Количество = 0;
            else
                Количество--;
        }


        /// <summary>
        /// In fraction mode the digit overwrites the cursor position in the three-digit string, and
        /// the cursor moves right but stays on the last digit. For example, from "000" the keys 2
        /// then 5 give "200" then "250", which is 0.25. In whole mode the digit is appended to the
        /// existing whole part, so 12 then 3 gives 123 and the clear key is needed to start over.
        /// The fraction string must already exist from an earlier Количество assignment.
        /// </summary>
        void НажатиеНаЦифру(uint цифра)
        {
            if (ВводДроби)
            {
                string[] ЧастиСтроки = new string[3]
                {
                    KоличествоДробьСтрока.Substring(0,1),
                    KоличествоДробьСтрока.Substring(1,1),
                    KоличествоДробьСтрока.Substring(2,1)
                };

                ЧастиСтроки[ПоложениеДроби] = цифра.ToString();

                KоличествоДробьСтрока = ЧастиСтроки[0] + ЧастиСтроки[1] + ЧастиСтроки[2];

                ПоложениеДроби++;
                if (ПоложениеДроби > 2)
                    ПоложениеДроби = 2;

                КоличествоДробь = uint.Parse(количествоДробьСтрока);
            }
            else
            {
                КоличествоЦелое = КоличествоЦелое * 10 + цифра;
            }

            // The quantity is rebuilt from both parts through Количество, which applies the stock
            // cap and re-derives the parts from the result.
            Количество = КоличествоЦелое + ((decimal)КоличествоДробь / 1000);
        }


        public System.Windows.Input.ICommand OnClick1
        {
            get
            {
                if (onClick1 == null)
                {
                    onClick1 = new Command(НажатиеНа1);
                }
                return onClick1;
            }
        }
        void НажатиеНа1()
        {
            НажатиеНаЦифру(1);
        }

        public System.Windows.Input.ICommand OnClick2
        {
            get
            {
                if (onClick2 == null)
                {
                    onClick2 = new Command(НажатиеНа2);
                }
                return onClick2;
            }
        }
        void НажатиеНа2()
        {
            НажатиеНаЦифру(2);
        }

        public System.Windows.Input.ICommand OnClick3
        {
            get
            {
                if (onClick3 == null)
                {
                    onClick3 = new Command(НажатиеНа3);
                }
                return onClick3;
            }
        }
        void НажатиеНа3()
        {
            НажатиеНаЦифру(3);
        }

        public System.Windows.Input.ICommand OnClick4
        {
            get
            {
                if (onClick4 == null)
                {
                    onClick4 = new Command(НажатиеНа4);
                }
                return onClick4;
            }
        }
        void НажатиеНа4()
        {
            НажатиеНаЦифру(4);
        }

        public System.Windows.Input.ICommand OnClick5
        {
            get
            {
                if (onClick5 == null)
                {
                    onClick5 = new Command(НажатиеНа5);
                }
                return onClick5;
            }
        }
        void НажатиеНа5()
        {
            НажатиеНаЦифру(5);
        }

        public System.Windows.Input.ICommand OnClick6
        {
            get
            {
                if (onClick6 == null)
                {
                    onClick6 = new Command(НажатиеНа6);
                }
                return onClick6;
            }
        }
        void НажатиеНа6()
        {
            НажатиеНаЦифру(6);
        }

        public System.Windows.Input.ICommand OnClick7
        {
            get
            {
                if (onClick7 == null)
                {
                    onClick7 = new Command(НажатиеНа7);
                }
                return onClick7;
            }
        }
        void НажатиеНа7()
        {
            НажатиеНаЦифру(7);
        }

        public System.Windows.Input.ICommand OnClick8
        {
            get
            {
                if (onClick8 == null)
                {
                    onClick8 = new Command(НажатиеНа8);
                }
                return onClick8;
            }
        }
        void НажатиеНа8()
        {
            НажатиеНаЦифру(8);
        }

        public System.Windows.Input.ICommand OnClick9
        {
            get
            {
                if (onClick9 == null)
                {
                    onClick9 = new Command(НажатиеНа9);
                }
                return onClick9;
            }
        }
        void НажатиеНа9()
        {
            НажатиеНаЦифру(9);
        }

        public System.Windows.Input.ICommand OnClick0
        {
            get
            {
                if (onClick0 == null)
                {
                    onClick0 = new Command(НажатиеНа0);
                }
                return onClick0;
            }
        }
        void НажатиеНа0()
        {
            НажатиеНаЦифру(0);
        }

        public System.Windows.Input.ICommand OnClickС
        {
            get
            {
                if (onClickС == null)
                {
                    onClickС = new Command(НажатиеНаС);
                }
                return onClickС;
            }
        }

        /// <summary>
        /// Clears only the part being edited: in fraction mode the digits and cursor reset,
        /// otherwise the whole part becomes 0. The other part is kept and the quantity is rebuilt.
        /// </summary>
        void НажатиеНаС()
        {
            if (ВводДроби)
            {
                KоличествоДробьСтрока = "000";
                ПоложениеДроби = 0;
                КоличествоДробь = uint.Parse(количествоДробьСтрока);
            }
            else
                КоличествоЦелое = 0;
            Количество = КоличествоЦелое + ((decimal)КоличествоДробь / 1000);
        }

        #endregion Команды
    }
}

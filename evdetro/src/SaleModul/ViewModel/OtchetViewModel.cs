/*
 * Backs a counterparty report screen in a Xamarin.Forms app. It lays out the column headers for
 * either a debts report or a movements report, sends a parameter string to a SOAP web service, and
 * parses the delimited reply into report rows and totals. Заполнить chooses the layout and the
 * default period. For debts it requests at once; for movements the request waits for the
 * OnClicDolgi command. СформироватьОтчет attaches the reply handler that matches ВидОтчета, and
 * that handler rebuilds Items, sums the totals and sets the two progress flags back, while header
 * taps re-sort Items and tapping a sale or return row opens its document page.
 */
using evdetro.Models;
using evdetro.SaleModul.View;
using evdetro.Services;
using evdetro.ViewModels;
using KlientDB;
using SaleDB;
using ЭлементОтчета = evdetro.Models.ЭлементОтчета;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace evdetro.SaleModul.ViewModel
{
    public class OtchetViewModel : BaseViewModel
    {
        #region Свойства
        private System.Collections.ObjectModel.ObservableCollection<ЭлементОтчета> items;
        /// <summary>
        /// selectItem holds the tapped row only while the SelectItem setter runs; afterwards it is
        /// back to null.
        /// </summary>
        private ЭлементОтчета selectItem;

        /// <summary>
        /// The row currently marked through its ЭтоТекущийЭлемент flag; the ТекущийДокумент setter
        /// clears the flag on the previous row before marking the new one.
        /// </summary>
        private ЭлементОтчета текущийItem;
        private DateTime датаНачала;
        private DateTime датаКонца;
        private Command onClicDolgi;
        /// <summary>
        /// These two flags are set as a pair by СформироватьОтчет and the reply handlers, one true
        /// while a request is outstanding and the other true when none is; Заполнить sets only the
        /// second.
        /// </summary>
        private bool идетФормированиеОтчета;
        private bool неидетФормированиеОтчета;
        /// <summary>
        /// Totals shown under the rows; each reply handler resets them to zero and recomputes them.
        /// </summary>
        private decimal показатель1;
        private decimal показатель2;
        private decimal показатель3;
        private decimal показатель4;
        private decimal показатель5;
        private string шапкаНаименование;
        private string шапка1;
        private string шапка2;
        private string шапка3;
        private string шапка4;
        private string шапка5;
        /// <summary>
        /// Star width of the fourth column: 15* for movements, and 0* for debts, which collapses
        /// it.
        /// </summary>
        private GridLength ширина4;
        private bool шапка2Видимоть;
        private bool шапка3Видимоть;
        private bool шапка4Видимоть;
        private bool шапка5Видимоть;
        private bool показыватьПериод;


        public ЭлементОтчета SelectItem
        {
            get { return selectItem; }
            set
            {
                // Storing the value first lets ТекущийДокумент read the tapped row's name through
                // selectItem; resetting to null afterwards leaves nothing selected, so tapping the
                // same row again runs this setter again.
                SetProperty(ref selectItem, value);
                ТекущийДокумент = value;
                SetProperty(ref selectItem, null);

            }
        }
        public ЭлементОтчета ТекущийДокумент { get => текущийItem; set {
                if (текущийItem!=null) текущийItem.ЭтоТекущийЭлемент = false;
                SetProperty(ref текущийItem, value);
                if (текущийItem != null)
                {
                    текущийItem.ЭтоТекущийЭлемент = true;

                    // The document kind comes from the prefix of the row name, read from
                    // selectItem, which SelectItem has just set to this row; rows with other names
                    // are only marked current and open nothing.
                    if (selectItem.Наименование.StartsWith("Реализация "))
                    {
                        // РасшифровкаИД is the id part that WebServiceSOAP.ПолучитьССылку returned
                        // when the row was parsed.
                        ДокументPage page = new ДокументPage("ДокументРеализация", текущийItem.РасшифровкаИД);

                        // PushAsync is not awaited, so the setter returns before the page is
                        // shown.
                        Navigation.PushAsync(page);
                        return;
                    }
                    if (selectItem.Наименование.StartsWith("Возврат от покупателя "))
                    {
                        ДокументPage page = new ДокументPage("ДокументВозвратОтПокупателя", текущийItem.РасшифровкаИД);

                        Navigation.PushAsync(page);
                        return;

                    }

                }

            } }

        public event Шифрование0.Событие Ответ;

        public System.Collections.ObjectModel.ObservableCollection<ЭлементОтчета> Items { get => items; set => SetProperty(ref items, value); }
        public Контрагенты Item { get; set; }


        public string ВидОтчета { get; set; }
        public DateTime ДатаНачала { get => датаНачала; set => SetProperty(ref датаНачала, value); }
        public DateTime ДатаКонца { get => датаКонца; set => SetProperty(ref датаКонца, value); }
        public ICommand OnClicDolgi
        {
            get
            {
                // Created on first read and reused afterwards; running it requests the report with
                // the current period and counterparty.
                if (onClicDolgi == null) onClicDolgi = new Command(СформироватьОтчет);
                return onClicDolgi;
            }
        }

        public bool ИдетФормированиеОтчета { get => идетФормированиеОтчета; set => SetProperty(ref идетФормированиеОтчета, value); }
        public bool НеИдетФормированиеОтчета { get => неидетФормированиеОтчета; set => SetProperty(ref неидетФормированиеОтчета, value); }

        /// <summary>
        /// Сортировать takes its highlight brush from this style's button background gradient.
        /// </summary>
        public Стиль СтильДанные => Стиль.СтильСервиса;

        public decimal Показатель1 { get => показатель1; set => SetProperty(ref показатель1, value); }
        public decimal Показатель2 { get => показатель2; set => SetProperty(ref показатель2, value); }
        public decimal Показатель3 { get => показатель3; set => SetProperty(ref показатель3, value); }
        public decimal Показатель4 { get => показатель4; set => SetProperty(ref показатель4, value); }
        public decimal Показатель5 { get => показатель5; set => SetProperty(ref показатель5, value); }
        public string ШапкаНаименование { get => шапкаНаименование; set => SetProperty(ref шапкаНаименование, value); }
        public string Шапка1 { get => шапка1; set => SetProperty(ref шапка1, value); }
        public string Шапка2 { get => шапка2; set => SetProperty(ref шапка2, value); }
        public string Шапка3 { get => шапка3; set => SetProperty(ref шапка3, value); }
        public string Шапка4 { get => шапка4; set => SetProperty(ref шапка4, value); }
        public string Шапка5 { get => шапка5; set => SetProperty(ref шапка5, value); }
        public GridLength Ширина4 { get => ширина4; set => SetProperty(ref ширина4, value); }
        public bool ПоказыватьПериод { get => показыватьПериод; set => SetProperty(ref показыватьПериод, value); }
        public bool Шапка2Видимоть { get => шапка2Видимоть; set => SetProperty(ref шапка2Видимоть, value); }
        public bool Шапка3Видимоть { get => шапка3Видимоть; set => SetProperty(ref шапка3Видимоть, value); }
        public bool Шапка4Видимоть { get => шапка4Видимоть; set => SetProperty(ref шапка4Видимоть, value); }
        public bool Шапка5Видимоть { get => шапка5Видимоть; set => SetProperty(ref шапка5Видимоть, value); }

        #endregion

        #region Сортировка
        // Нажатие на заголовок колонки сортирует строки по ней, повторное - в обратном порядке;
        // кисть выделяет колонку сортировки.
        private string колонкаСортировки;
        private bool поУбыванию;
        /// <summary>
        /// The brush properties have plain setters that raise no change, so Сортировать raises
        /// their notifications itself.
        /// </summary>
        public Brush КистьНаименования { get; set; }
        public Brush КистьКоличества { get; set; }
        public Brush КистьПрибыли { get; set; }
        public Brush КистьПродаж { get; set; }
        public Brush КистьНаценки { get; set; }
        /// <summary>
        /// Each read builds a new Command, and the key passed decides what the column sorts on,
        /// such as Показатель1 for the quantity column.
        /// </summary>
        public ICommand OnClicName => new Command(() => Сортировать("Наименование", э => э.Наименование));
        public ICommand OnClicKolvo => new Command(() => Сортировать("Количества", э => э.Показатель1));
        public ICommand OnClicPribil => new Command(() => Сортировать("Прибыли", э => э.Показатель2));
        public ICommand OnClicSale => new Command(() => Сортировать("Продаж", э => э.Показатель3));
        public ICommand OnClicNacenka => new Command(() => Сортировать("Наценки", э => э.Показатель4));

        private void Сортировать(string колонка, Func<ЭлементОтчета, object> ключ)
        {
            // The order is descending only when the same column is tapped again after an ascending
            // sort. Example: tapping Прибыли three times gives ascending, descending, ascending,
            // and switching to Продаж after that starts ascending again.
            поУбыванию = колонкаСортировки == колонка && !поУбыванию;
            колонкаСортировки = колонка;
            // Replaces Items with a new sorted collection instead of reordering in place, so the
            // Items setter makes the view rebind; the row objects stay the same.
            Items = new System.Collections.ObjectModel.ObservableCollection<ЭлементОтчета>(
                поУбыванию ? Items.OrderByDescending(ключ) : Items.OrderBy(ключ));
            // One brush receives the highlight and the other four are cleared to null.
            var выделение = СтильДанные.Кнопка.ГрадиентФона.Значение;
            КистьНаименования = колонка == "Наименование" ? выделение : null;
            КистьКоличества = колонка == "Количества" ? выделение : null;
            КистьПрибыли = колонка == "Прибыли" ? выделение : null;
            КистьПродаж = колонка == "Продаж" ? выделение : null;
            КистьНаценки = колонка == "Наценки" ? выделение : null;
            foreach (var кисть in new[] { "КистьНаименования", "КистьКоличества", "КистьПрибыли", "КистьПродаж", "КистьНаценки" })
                OnPropertyChanged(кисть);
        }
        #endregion

        #region Методы
        /// <summary>
        /// Leaves the view model empty until Заполнить or Обновить fills it.
        /// </summary>
        public OtchetViewModel() : base()
        { }
        public OtchetViewModel(Контрагенты контрагент, string видОтчета) : this()
        {
            Заполнить(контрагент, видОтчета);
        }
        public void Обновить()
        {
            // Reuses the stored counterparty and report kind; because Заполнить resets the dates,
            // a refresh also returns the period to the last 14 days.
            Заполнить(this.Item, this.ВидОтчета);
            // ВидОтчета and Item are auto-properties that raise no change, so their notifications
            // are raised here.
            OnPropertyChanged("ВидОтчета");
            OnPropertyChanged("Item");

        }
        public void Заполнить(Контрагенты контрагент, string видОтчета)
        {
            НеИдетФормированиеОтчета = true;
            Items = new System.Collections.ObjectModel.ObservableCollection<ЭлементОтчета>();
            this.Item = контрагент;
            this.ВидОтчета = видОтчета;


            // The default period ends now and starts 14 days earlier, time of day included.
            ДатаНачала = DateTime.Now.AddDays(-14);
            ДатаКонца = DateTime.Now;

            // For movements only the layout is prepared; nothing is sent until OnClicDolgi runs.
            if (this.ВидОтчета == "Движения")
            {
                ПоказыватьПериод = true;
                ШапкаНаименование = "Документ";
                Шапка1 = "Начало";
                Шапка2 = "Приход";
                Шапка3 = "Расход";
                Шапка4 = "Конец";
                Шапка2Видимоть = true;
                Шапка3Видимоть = true;
                Шапка4Видимоть = true;
                Ширина4 = new GridLength(15,GridUnitType.Star);
                return;
            }
            // A null kind is treated as debts and stored as "Долги", so СформироватьОтчет attaches
            // the debts handler; any other kind leaves the headers as they were and sends nothing.
            if (this.ВидОтчета == "Долги" || this.ВидОтчета == null)
            {
                this.ВидОтчета = "Долги";
                ШапкаНаименование = "Документ";
                Шапка1 = "Сумма документа";
                Шапка2 = "Остаток Долга";
                Шапка3 = "Срочный Остаток";
                Шапка2Видимоть = true;
                Шапка3Видимоть = true;
                // Debts have three value columns, so the fourth header is hidden and its width is
                // set to zero.
                Шапка4Видимоть = false;
                Ширина4 = Ширина4 = new GridLength(0,GridUnitType.Star);
                // Debts are requested at once with the default period.
                СформироватьОтчет();
                return;
            }
            



        }
        #endregion


        #region BXOD
        /// <summary>
        /// Builds the request as key#-#value pairs joined by #$#, such as
        /// ИДБазы#-#id#$#Версия#-#version, and sends it in the background; the reply arrives later
        /// through the handler attached to web.Ответ.
        /// </summary>
        private void СформироватьОтчет()
        {
            ConstantSQLite db = new ConstantSQLite();
            ИдетФормированиеОтчета = true;
            НеИдетФормированиеОтчета = false;
            string данные;
            // The base id is the ИДЛицензии value read from the local SQLite constants store.
            данные = "ИДБазы#-#" + db.GetItem("ИДЛицензии");
            данные = данные + "#$#Версия#-#" + App.getVersion();
            // The document type is ОтчетДолги for both kinds of report; only the ВидОтчета pair
            // differs.
            данные = данные + "#$#ТипДокумента#-#ОтчетДолги";
            // When no counterparty is set, the Контрагент pair is left out.
            if (Item != null) данные = данные + "#$#Контрагент#-#" + Item.Id;
            данные = данные + "#$#ВидОтчета#-#" + ВидОтчета;
            // The dates are written with DateTime.ToString(), so their format follows the device's
            // current culture.
            данные = данные + "#$#ДатаНачала#-#" + ДатаНачала.ToString();
            данные = данные + "#$#ДатаКонца#-#" + ДатаКонца.ToString();

            // The server address, service name and credentials come from a new ConnectViewModel.
            ConnectViewModel base16String = new ConnectViewModel();
            WebServiceSOAP web = new WebServiceSOAP(base16String.IPServer, base16String.NameService, "globalservice", base16String.User, base16String.Password);
            // Each request gets its own WebServiceSOAP object, so handlers never accumulate on one
            // object; for a kind other than these two no handler is attached and the reply is not
            // processed.
            if (ВидОтчета == "Движения")
            {
                web.Ответ += ПолученОтветДвижения;
            }
            if (ВидОтчета == "Долги")
            {
                web.Ответ += ПолученОтветДолги;
            }
            // GetFiscalPacet is called with a single Parametrs argument that carries the whole
            // string.
            web.Commanda = "GetFiscalPacet";
            web.ДобавитьПараметр("Parametrs", данные);
            web.ВыполнитьФоново();

        }
        /// <summary>
        /// Movement reply: records are split by #$# and fields by #-#. Only records tagged СТБ
        /// become rows, and the first two of those are skipped. Each row has its link in field 2
        /// and start, incoming, outgoing and end amounts in fields 3 to 6.
        /// </summary>
        private void ПолученОтветДвижения(string данные, string ошибка)
        {
            // The totals are reset before the error check, so a failed request shows zeros.
            Показатель1 = 0;
            Показатель2 = 0;
            Показатель3 = 0;
            Показатель4 = 0;
            Показатель5 = 0;
            if (ВывестиОшибкуОтчета(ошибка)) return;
            // Shortens the bank statement line labels wherever they occur in the reply, before it
            // is split.
            данные = данные.Replace("Строка выписки приход","Банк приход");
            данные = данные.Replace("Строка выписки расход", "Банк расход");
            Items = new System.Collections.ObjectModel.ObservableCollection<ЭлементОтчета>();
            string[] listDocument = данные.Split(new string[] { "#$#" }, StringSplitOptions.None);


            ЭлементОтчета item;
            int i = 0;
            decimal n=0;
            decimal n2=0;
            foreach (var itm in listDocument)
            {
                string[] datа = itm.Split(new string[] { "#-#" }, StringSplitOptions.None);

                // Records without the СТБ tag, empty ones included, are ignored, and i counts only
                // СТБ records.
                if (datа[0] == "СТБ")
                {

                    if (i > 1)
                    {
                        item = new ЭлементОтчета();
                        // ПолучитьССылку splits the link field into the display name at index 0
                        // and the document id at index 1.
                        var dataисп=WebServiceSOAP.ПолучитьССылку(datа[2]);
                        item.Наименование = dataисп[0];
                        item.РасшифровкаИД = dataисп[1];
                        // decimal.Parse uses the current culture, so the service's number format
                        // has to match it; a malformed field throws.
                        item.Показатель1 =decimal.Parse( datа[3]);
                        item.Показатель2 = decimal.Parse(datа[4]);
                        item.Показатель3 = decimal.Parse(datа[5]);
                        item.Показатель4 = decimal.Parse(datа[6]);
                        
                        item.Ширина4 = (GridLength)(int)Ширина4.Value;
                        item.Шапка4Видимоть = true;
                        item.Шапка3Видимоть = true;
                        item.Шапка2Видимоть = true;
                        // Ширина4 is copied to every row, so the row cells follow the width of the
                        // header's fourth column.
                        item.Ширина4 = Ширина4;

                        Items.Add(item);
                        // With the first two records skipped, i == 2 is the first data row. n
                        // takes its start value, and n2 ends up holding the last row's end value.
                        if (i == 2) { n = item.Показатель1; }
                        // All four columns are summed here; for movements, the start and end
                        // totals are replaced after the loop.
                        Показатель1 += item.Показатель1;
                        Показатель2 += item.Показатель2;
                        Показатель3 += item.Показатель3;
                        Показатель4 += item.Показатель4;
                        n2 = item.Показатель4;

                    }
                    i++;

                }

            }
            // Start and end are balances, so their sums mean nothing; the totals show the first
            // row's start and the last row's end instead. Example: rows (100, 20, 30, 90) and (90,
            // 10, 0, 100) give totals 100, 30, 30, 100.
            if (ВидОтчета == "Движения") { Показатель1 = n;
                Показатель4 = n2;
            }

               
            // Ends the wait state once the rows are in place.
            this.НеИдетФормированиеОтчета = true;
            this.ИдетФормированиеОтчета = false;

        }
        /// <summary>
        /// A failed request shows its error as the report's one row and ends the wait.
        /// </summary>
        private bool ВывестиОшибкуОтчета(string ошибка)
        {
            if (string.IsNullOrEmpty(ошибка)) return false;
            Items = new System.Collections.ObjectModel.ObservableCollection<ЭлементОтчета> { new ЭлементОтчета { Наименование = ошибка } };
            this.НеИдетФормированиеОтчета = true;
            this.ИдетФормированиеОтчета = false;
            return true;
        }

        /// <summary>
        /// Debt reply: same record format, but only the first СТБ record is skipped. The link is in
        /// field 1, and Показатель1, Показатель2 and Показатель3 are read from fields 3, 2 and 4 in
        /// that order.
        /// </summary>
        private void ПолученОтветДолги(string данные, string ошибка)
        {
            Показатель1 = 0;
            Показатель2 = 0;
            Показатель3 = 0;
            Показатель4 = 0;
            Показатель5 = 0;
            // The totals are zeroed first, so an error leaves them at zero.
            if (ВывестиОшибкуОтчета(ошибка)) return;
            данные = данные.Replace("Строка выписки приход", "Банк приход");
            данные = данные.Replace("Строка выписки расход", "Банк расход");
            Items = new System.Collections.ObjectModel.ObservableCollection<ЭлементОтчета>();
            string[] listDocument = данные.Split(new string[] { "#$#" }, StringSplitOptions.None);


            ЭлементОтчета item;
            int i = 0;
            decimal n = 0;
            decimal n2 = 0;
            foreach (var itm in listDocument)
            {
                string[] datа = itm.Split(new string[] { "#-#" }, StringSplitOptions.None);

                if (datа[0] == "СТБ")
                {

                    if (i > 0)
                    {
                        item = new ЭлементОтчета();
                        var dataисп = WebServiceSOAP.ПолучитьССылку(datа[1]);
                        item.Наименование = dataисп[0];
                        item.РасшифровкаИД = dataисп[1];


                        item.Показатель1 = decimal.Parse(datа[3]);

                        item.Показатель2 = decimal.Parse(datа[2]);
                        item.Показатель3 = decimal.Parse(datа[4]);

                        item.Ширина4 = (GridLength)(int)Ширина4.Value;
                        // The fourth column is hidden on every debt row, matching the hidden
                        // header.
                        item.Шапка4Видимоть = false;
                        item.Шапка3Видимоть = true;
                        item.Шапка2Видимоть = true;
                        

                        Items.Add(item);
                        if (i == 3) { n = item.Показатель1; }
                        // Only the first three columns are summed, so Показатель4 keeps the zero
                        // set above.
                        Показатель1 += item.Показатель1;
                        Показатель2 += item.Показатель2;
                        Показатель3 += item.Показатель3;
                        n2 = item.Показатель4;

                    }
                    i++;

                }

            }
            if (ВидОтчета == "Движения")
            {
                Показатель1 = n;
                Показатель4 = n2;
            }


            // Ends the wait state once the debt rows are in place.
            this.НеИдетФормированиеОтчета = true;
            this.ИдетФормированиеОтчета = false;

        }
        #endregion

    }
}

/*
 * Keeps a journal of order or return documents from the local SQLite store, filtered by a date
 * range, a counterpart and the journal type, and opens each document in ЗаявкаPage. Each filter
 * setter (the two dates and Контрагент) calls ОбновитьСписок. That call does nothing until
 * Инициализировать sets Инициирована; after that it rebuilds Items, the unsent count and the
 * total. The document page holds a reference to this view model and sets
 * ИдетРедактированиеДокумента while it is open, so reloads started from that page only mark the
 * current row instead of opening another page. Sending walks every unsent document in turn, driven
 * by the store's Ответ event.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.SaleModul.Data;
using evdetro.SaleModul.View;
using evdetro.ViewModels;
using KlientDB.API;
using SaleDB;
using SaleDB.API;
using ЗаявкиТовары = evdetro.SaleModul.Data.ЗаявкиТовары;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.SaleModul.ViewModel
{
    public class ЖурналЗаявокViewModel : BaseViewModel
    {
        
        public Models.Стиль СтильДанные
        {
            get => Models.Стиль.СтильСервиса;
        }
        /// <summary>
        /// Stays false until Инициализировать. Until then the parameterless ОбновитьСписок returns
        /// at once, so the date and type assignments made in the constructors do no database reads.
        /// </summary>
        public bool Инициирована;
        private SaleDB.Контрагенты контрагент;
        private string контрагентНаименования;

        /// <summary>
        /// Set by ЗаявкаViewModel while a document page is open. While it is true, selecting a row
        /// only marks that row as current and opens no second page.
        /// </summary>
        public bool ИдетРедактированиеДокумента;
        private Заявки selectItem;
        private Заявки текущийДокумент;
        private DateTime датаНачала;
        private DateTime датаКонца;
        private int типЖурнала;
        private int количествоНеотправленных;
        /// <summary>
        /// The date setters cut the start to midnight and stretch the end to 23:59:59.999 of the
        /// same day. They also call ОбновитьСписок, which returns at once here because Инициирована
        /// is still false.
        /// </summary>
        public ЖурналЗаявокViewModel()
        { Items = new ObservableCollection<Заявки>(); 
            ДатаНачала = DateTime.Now;
            ДатаКонца = ДатаНачала;             
        }

        /// <summary>
        /// Writes the date fields directly, bypassing the setters, but gives the same one-day range
        /// the setters would. The ОбновитьСписок call returns without loading, since Инициирована
        /// is false on a new object, so loading waits for Инициализировать.
        /// </summary>
        public ЖурналЗаявокViewModel(int Тип)
        {
            датаНачала = DateTime.Today;           
            датаКонца = датаНачала.AddDays(1).AddMilliseconds(-1);

            ТипЖурнала = Тип;
            ОбновитьСписок();
        }

        public void Инициализировать()
        {
            Инициирована = true;
            ОбновитьСписок();
        }
        /// <summary>
        /// Null clears the filter and shows an empty name. Either way the list reloads, and the
        /// counterpart is passed to GetItems as a filter.
        /// </summary>
        public SaleDB.Контрагенты Контрагент
        {
            get => контрагент;
            set
            {
                контрагент = value;
                if (контрагент != null)
                {
                    КонтрагентНаименование = контрагент.Наименование;                    
                }
                else
                {
                    КонтрагентНаименование = "";
                }
                ОбновитьСписок();
            }
        }

        public string КонтрагентНаименование { 
            get => контрагентНаименования;
            set
            {
                SetProperty(ref контрагентНаименования, value);
            }
        }
    
        /// <summary>
        /// A tap opens the row in ЗаявкаPage unless a document page is already open, and then marks
        /// it as ТекущийДокумент. The selection is then reset to null, so the list keeps no
        /// selection and tapping the same row again assigns a new value.
        /// </summary>
        public Заявки SelectItem
        {
            get => selectItem;
            set
            {
                SetProperty(ref selectItem, value);
                if (!ИдетРедактированиеДокумента)
                {
                    var page = new ЗаявкаPage(SelectItem, this);
                    Navigation.PushModalAsync(page);
                }
                ТекущийДокумент = value;
            
                SetProperty(ref selectItem, null);
            }
        }

        /// <summary>
        /// Keeps exactly one document flagged ЭтоТекущийЭлемент. The flag is removed from the old
        /// document before the new one is stored and flagged; assigning null only clears the flag.
        /// </summary>
        public Заявки ТекущийДокумент
        {
            get => текущийДокумент;
            set
            {
                if (текущийДокумент != null)
                {
                    текущийДокумент.ЭтоТекущийЭлемент = false;
                }
                SetProperty(ref текущийДокумент, value);
                if (текущийДокумент != null)
                {
                    текущийДокумент.ЭтоТекущийЭлемент = true;
                }

            }
        }
        /// <summary>
        /// Drops the time part, so 5 March 14:30 becomes 5 March 00:00.
        /// </summary>
        public DateTime ДатаНачала
        {
            get => датаНачала;
            set
            {
                DateTime знчиение = new DateTime(value.Year, value.Month, value.Day);
                SetProperty(ref датаНачала, знчиение);
                ОбновитьСписок();
            }
        }
        /// <summary>
        /// Stores the last millisecond of the chosen day so the range covers the whole day. For
        /// example, 5 March 14:30 becomes 6 March 00:00 minus 1 ms, which is 5 March 23:59:59.999.
        /// </summary>
        public DateTime ДатаКонца
        {
            get => датаКонца;
            set
            {
                DateTime знчиение = new DateTime(value.Year, value.Month, value.Day).AddDays(1);
                знчиение = знчиение.AddMilliseconds(-1);
                SetProperty(ref датаКонца, знчиение);
                ОбновитьСписок();
            }
        }
        /// <summary>
        /// A value of 0 sets the orders journal title and 1 sets the returns journal title; any
        /// other value keeps the previous Title. The setter does not reload the list. The type is
        /// passed to GetItems and copied into new documents.
        /// </summary>
        public int ТипЖурнала
        {
            get => типЖурнала;
            set
            {
                SetProperty(ref типЖурнала, value);
                if (типЖурнала == 0)
                { 
                    Title = "Журнал заявок";
                    return;
                }
                if (типЖурнала == 1)
                {
                    Title = "Журнал возвратов";
                    return;
                }

            }
        }

        public int КоличествоНеотправленных {
            get => количествоНеотправленных;            
            set
            {
                SetProperty(ref количествоНеотправленных, value);
            }
        }
  

        public ObservableCollection<Заявки> Items { get; set; }

        #region Object
        /// <summary>
        /// Each command is created on first read and cached, so bindings always get the same
        /// instance.
        /// </summary>
        private Command onClicZayvka;
        public ICommand OnClicZayvka
        {
            get
            {
                if (onClicZayvka == null)
                {
                    onClicZayvka = new Command(СоздатьЗавку);
                }
                return onClicZayvka;
            }
        }
        private Command onВыборКонтрагента;
        public ICommand OnВыборКонтрагента
        {
            get
            {
                if (onВыборКонтрагента == null)
                {
                    onВыборКонтрагента = new Command(ВыборКонтрагента);
                }
                return onВыборКонтрагента;
            }
        }
        private Command onОчиститьКонтрагента;
        public ICommand OnОчиститьКонтрагента
        {
            get
            {
                if (onОчиститьКонтрагента == null)
                {
                    onОчиститьКонтрагента = new Command(ОчиститьрКонтрагента);
                }
                return onОчиститьКонтрагента;
            }
        }

        private Command onClicОтправить;
        public ICommand OnClicОтправить
        {
            get
            {
                if (onClicОтправить == null)
                {
                    onClicОтправить = new Command(ОтправкиЗавки);
                }
                return onClicОтправить;
            }
        }


        /// <summary>
        /// Opens the counterpart list in selection mode. The chosen counterpart comes back through
        /// OnСобытиеВыбор to ОбработкаВыбораКонтрагента, which sets the filter and reloads.
        /// </summary>
        private async void ВыборКонтрагента()
        {
            if (IsBusy)
                return;
            var page = new КонтрагентыPage();
            (page.BindingContext as КонтрагентыViewModel).OnСобытиеВыбор += ОбработкаВыбораКонтрагента;
            (page.BindingContext as КонтрагентыViewModel).РежимВыбора = true;
            await Navigation.PushModalAsync(page);
        }

        /// <summary>
        /// Reads every stored document, ignoring the journal filters, and queues those not yet
        /// sent. Only the first send starts here; the Ответ handler refreshes the journal and sends
        /// the next one. With three unsent documents there are three sends and three refreshes, and
        /// an empty queue sends nothing.
        /// </summary>
        private async void ОтправкиЗавки()
        {
            if (IsBusy)
                return;

            ЗаявкиSQLLite<Заявки, ЗаявкиТовары> sQLLite = new();
            var Items = sQLLite.GetItems();
            // Unsent orders go one after another, each on the previous one's reply (the replies
            // write to the same base).
            var очередь = new System.Collections.Generic.Queue<Заявки>();

            foreach (var item in Items)
            {
                if (!item.Oтправлен)
                    очередь.Enqueue(item);
            }                       
            sQLLite.Ответ += (данные, ответ) => { ОбновитьСписок(); if (очередь.Count > 0) sQLLite.Отправить(очередь.Dequeue()); };
            if (очередь.Count > 0) sQLLite.Отправить(очередь.Dequeue());
        }

        private async void ОчиститьрКонтрагента()
        {
            if (IsBusy)
                return;

            Контрагент = null;
        }
        private void ОбработкаВыбораКонтрагента(SaleDB.Контрагенты значение)
        {
            Контрагент = значение;
        }
        public decimal СуммаДокументов { get;set; }
        /// <summary>
        /// Items is replaced by a new collection rather than edited, and СуммаДокументов is a plain
        /// auto-property, so both change notifications are raised by hand at the end. The total
        /// sums СуммаДокумента over the loaded rows: 100 and 250.50 give 350.50, and no rows give
        /// 0.
        /// </summary>
        public void ОбновитьСписок()
        {
            if (!Инициирована)
                return;
            ЗаявкиSQLLite<Заявки, ЗаявкиТовары> sQLLite = new();
            КоличествоНеотправленных = sQLLite.КоличествоНеотправленных();
            Items = new ObservableCollection<Заявки>(sQLLite.GetItems(ДатаНачала, ДатаКонца, Контрагент, ТипЖурнала));
            СуммаДокументов = 0;
            foreach (var item in Items)
            {
                СуммаДокументов = СуммаДокументов + item.СуммаДокумента;
            }
            OnPropertyChanged("Items");
            OnPropertyChanged("СуммаДокументов");
        }
        /// <summary>
        /// Does the same reload without the Инициирована check, then restores the current row by
        /// Id. On a match, the SelectItem assignment opens that document if no page is being
        /// edited; while a page is being edited it only marks the row. When no row matches, the
        /// earlier ТекущийДокумент is kept and still passed to SelectItem.
        /// </summary>
        public void ОбновитьСписок(string текущийЭлемент)
        {
            ЗаявкиSQLLite<Заявки, ЗаявкиТовары> sQLLite = new();
            КоличествоНеотправленных = sQLLite.КоличествоНеотправленных();
            Items = new ObservableCollection<Заявки>(sQLLite.GetItems(ДатаНачала, ДатаКонца, Контрагент, ТипЖурнала));
            СуммаДокументов = 0;
            foreach (var item in Items)
            {
                СуммаДокументов = СуммаДокументов + item.СуммаДокумента;
                if (текущийЭлемент == item.Id)
                {
                    ТекущийДокумент = item;
                }
            }
            if (ТекущийДокумент != null)
            {
                SelectItem = ТекущийДокумент;
            }
            OnPropertyChanged("Items");
            OnPropertyChanged("СуммаДокументов");
        }
        /// <summary>
        /// Builds an unsaved document with a fresh GUID Id, the current time and the journal's
        /// type. If a counterpart filter is set, the document is marked as a draft and takes that
        /// counterpart's id, name, price type and discount. Otherwise those fields stay empty and
        /// are filled in on the document page.
        /// </summary>
        private async void СоздатьЗавку()
        {
            if (IsBusy)
                return;

            Заявки заявка = new Заявки();
            заявка.Tip = ТипЖурнала;
            заявка.Id = Guid.NewGuid().ToString();
            заявка.Дата = DateTime.Now;
            if (Контрагент != null)
            {
                заявка.Черновик = true;
                заявка.КонтрагентИД = Контрагент.Id;
                заявка.КонтрагентНаименование = Контрагент.Наименование;
                заявка.ТипЦеныИД = Контрагент.ТипЦеныИД;
                заявка.Скидка = Контрагент.Скидка;
            }
            ТекущийДокумент = заявка;

            var page = new ЗаявкаPage(заявка, this);
            await Navigation.PushModalAsync(page);
        }
        #endregion
    }      

   
}

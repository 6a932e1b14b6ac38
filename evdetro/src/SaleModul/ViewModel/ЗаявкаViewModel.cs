/*
 * Edits one order or return document in a modal page. It shows the header, the totals taken from
 * the stored draft lines and the send state, and runs save, copy, delete, send, counterpart
 * choice, item picking and stock refresh. Заполнить loads the document, turns on the journal's
 * editing flag and records the document's id as the current draft before the draft totals are
 * read. Модифицирован is static and shared by all instances; header edits set it, Сохранить clears
 * it, and sending saves first while it is set. Child pages and the store report back through
 * events whose handlers clear IsBusy, reread totals and reload the journal by document Id.
 */
using evdetro.Models;
using evdetro.SaleModul.Data;
using evdetro.SaleModul.View;
using evdetro.ViewModels;
using KlientDB.API;
using SaleDB.API;
using SaleDB.JSON;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static SaleDB.ИсторияЗаказов;
using static Шифрование0.Обработки;

namespace evdetro.SaleModul.ViewModel
{
    public class ЗаявкаViewModel : BaseViewModel
    {
        #region Данные
        public Models.Стиль СтильДанные
        {
            get => Models.Стиль.СтильСервиса;
        }

        public static Заявки ТекущаяЗаявка;
        public static bool Модифицирован;
        /// <summary>
        /// The journal that opened this page. It may be null, and each use checks for that first.
        /// </summary>
        public ЖурналЗаявокViewModel Журнал;
        public Заявки Item;
       
        private int типДокумента;
        private string контрагентНаименование;
        private string типЦеныНаименование;
        private string комментарий;
        private decimal скидка;
        private bool идетОтправить;
        private string номер;
        private DateTime дата;
        private decimal сумма;
        private decimal количествоПозиций;
        private bool неОтправлен;
        private bool отправлен;
        private bool этоНеНовый;
        private bool этоНовый;

        /// <summary>
        /// Only reads the ДатаОбменаОстатки constant; Item stays null until Заполнить is called.
        /// </summary>
        public ЗаявкаViewModel()
        {
            ДатаОбменаОстатки = KlientDB.API.ConstantSQLite.ПолучитьДанные("ДатаОбменаОстатки");
        }
        public ЗаявкаViewModel(Заявки завка, ЖурналЗаявокViewModel журнал)
        {            
            Заполнить(завка, журнал);
        }

        public void Заполнить(Заявки завка, ЖурналЗаявокViewModel журнал)
        {
            // Each opened document starts unmodified. The flag is static, so without this reset it
            // would carry over from the previous page.
            Модифицирован = false;
            Журнал = журнал;
            ТипДокумента = завка.Tip;
            if (Журнал != null)
            {
                // While this flag is set, the journal's reloads mark the current row without
                // opening another page.
                Журнал.ИдетРедактированиеДокумента = true;
            }

            Item = завка;
            if (Item != null)
            {
                КонтрагентНаименование = Item.КонтрагентНаименование;
                ТипЦеныНаименование = Item.ТипЦеныНаименование;
                Скидка = Item.Скидка;
            }

            Models.ConstantSQLite constant = new();
            string контрольОстатков = constant.Получить("КонтрольОстатков");
            // Only the exact text "Да" turns stock control on; any other value, or none, turns it
            // off. The setting is a static field of ВводКоличестваViewModel, so it applies to
            // every quantity entry.
            if (контрольОстатков == "Да")
            {
                ВводКоличестваViewModel.КонтрольОстатков = true;
            }
            else
            {
                ВводКоличестваViewModel.КонтрольОстатков = false;
            }

            if (Item != null)
            {
                Models.ConstantSQLite сonstantSQLite = new();
                // Records this document as the current draft before ОбновитьИтоги runs, because
                // its static draft calls take no document argument.
                сonstantSQLite.SaveItem("ИДЧерновика", Item.Id);
                
                Номер = Item.Номер;                
                Дата = Item.Дата;
                НеОтправлен = !Item.Oтправлен;
                // Written to the field rather than the property, so loading a comment does not set
                // Модифицирован; the change is announced by hand on the next line.
                комментарий = Item.Комментарий;
                OnPropertyChanged("Комментарий");
            }

            ОбновитьИтоги();
            ДатаОбменаОстатки = KlientDB.API.ConstantSQLite.ПолучитьДанные("ДатаОбменаОстатки");
            OnPropertyChanged("ДатаОбменаОстатки");

        }
        /// <summary>
        /// Both values come from the stored draft lines, not from Item, so lines saved by the
        /// picking page show up here once it returns.
        /// </summary>
        public void ОбновитьИтоги()
        {
            Сумма = ЗаявкиТоварыSQLLite<ЗаявкиТовары>.СуммаТекущегоЧерновика();
            КоличествоПозиций = ЗаявкиТоварыSQLLite<ЗаявкиТовары>.КоличествоПоПозицииЧерновик<ЗаявкиТовары>();
            OnPropertyChanged("КоличествоПозиций");
            OnPropertyChanged("Сумма");
        }
        /// <summary>
        /// A value of 0 titles the page as a customer order and 1 as a customer return; other
        /// values leave Title unchanged.
        /// </summary>
        public int ТипДокумента
        {
            get => типДокумента;
            set
            {
                SetProperty(ref типДокумента, value);
                if (типДокумента == 0)
                {
                    Title = "Заявка покупателя";
                    return;
                }
                if (типДокумента == 1)
                {
                    Title = "Возврат от покупателя";
                    return;
                }
                
            }
        }
      

        public string КонтрагентНаименование
        {
            get => контрагентНаименование;
            set
            {
                SetProperty(ref контрагентНаименование, value);
            }
        }

        public string ТипЦеныНаименование
        {
            get => типЦеныНаименование;
            set
            {
                SetProperty(ref типЦеныНаименование, value);
            }
        }
        /// <summary>
        /// Marks the document modified only when a previous comment existed and the new text
        /// differs, so the first value set over null is not counted as an edit. The text is also
        /// copied into Item, which must be set.
        /// </summary>
        public string Комментарий
        {
            get => комментарий;
            set
            {
                if(комментарий!=null)
                { 
                    if (комментарий != value)
                    {
                        Модифицирован = true;
                    }
                }
                SetProperty(ref комментарий, value);
                Item.Комментарий = комментарий;
            }
        }
        public decimal Скидка
        {
            get => скидка;
            set
            {
                SetProperty(ref скидка, value);
            }
        }
        /// <summary>
        /// Mirrors into IsBusy, so while a send or stock refresh runs, every command that checks
        /// IsBusy returns at once.
        /// </summary>
        public bool ИдетОтправить
        {
            get
            {
                return идетОтправить;
                
            }
            set
            {
                SetProperty(ref идетОтправить, value);
                IsBusy = идетОтправить;
            }
        }

        public bool ЕстьОшибка {get;set;}
        public string Ошибка {get;set;}
        /// <summary>
        /// Clears the journal's editing flag before reloading it, so later row taps open pages
        /// again, then closes this modal page.
        /// </summary>
        private async void ПерехлжНаГлавнуюСтраницу()
        {
            if(Журнал!=null)
            { 
                Журнал.ИдетРедактированиеДокумента = false;
                Журнал.ОбновитьСписок();
            }
            await Navigation.PopModalAsync();
        }

        public string Номер
        {
            get => номер;
            set
            {
                SetProperty(ref номер, value);
            }
        }
        public DateTime Дата
        {
            get => дата;
            set
            {
                SetProperty(ref дата, value);
            }
        }
        public decimal Сумма
        {
            get => сумма;
            set
            {
                SetProperty(ref сумма, value); ;
            }
        }
        public decimal КоличествоПозиций
        {
            get => количествоПозиций;
            set
            {
                SetProperty(ref количествоПозиций, value); ;
            }
        }
        /// <summary>
        /// Keeps Отправлен as its inverse so the view can bind to either; ЭтоНовый and ЭтоНеНовый
        /// are paired the same way.
        /// </summary>
        public bool НеОтправлен
        {
            get => неОтправлен;
            set
            {
                SetProperty(ref неОтправлен, value);
                Отправлен = !value;
            }
        }
        public bool Отправлен
        {
            get => отправлен;
            set
            {
                SetProperty(ref отправлен, value); ;
            }
        }
        public bool ЭтоНеНовый
        {
            get => этоНеНовый;
            set
            {
                SetProperty(ref этоНеНовый, value);
            }
        }
        public bool ЭтоНовый
        {
            get => этоНовый;
            set
            {
                SetProperty(ref этоНовый, value);
                ЭтоНеНовый = !ЭтоНовый;
            }
        }
        public string ДатаОбменаОстатки { get; set; }
        #region Команды

        private Command onClicClose;
        /// <summary>
        /// An unsent document with at least one draft line asks whether to send. On yes the send
        /// starts and the page stays open, and the reply goes to ПолучитьОтветОтправки. A sent
        /// document, an empty draft or a no answer closes the page without saving.
        /// </summary>
        private async void ЗакрытьСтраницу()
        {
            if (IsBusy)
                return;
                        
            if (Item.Oтправлен==false) 
            {
                var count = ЗаявкиТоварыSQLLite<ЗаявкиТовары>.ПолучитьТекущийЧерновик().ToList().Count;
                if (count > 0)
                
                {
                    var answer = await App.Current.MainPage.DisplayAlert("Внимание", "Документ не отправлен. Отправить его?", "Да", "Нет");
                    if (answer == true)
                    {
                        ОтправитьЗаявку();
                        return;
                    }
                }                
            }           

            ПерехлжНаГлавнуюСтраницу();
        }
        public ICommand OnClicClose
        {
            get
            {
                if (onClicClose == null)
                {
                    onClicClose = new Command(ЗакрытьСтраницу);
                }
                return onClicClose;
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

        private Command onПодборНоменклатуры;
        public ICommand ОnПодборНоменклатуры
        {
            get
            {
                if (onПодборНоменклатуры == null)
                {
                    onПодборНоменклатуры = new Command(ПодборНоменклатуры);
                }
                return onПодборНоменклатуры;
            }
        }

        private Command onClicSave;
        public ICommand OnClicSave
        {
            get
            {
                if (onClicSave == null)
                {
                    onClicSave = new Command(СохранениеЗаявки);
                }
                return onClicSave;
            }
        }

        private Command onClicMessage;
        public ICommand OnClicMessage
        {
            get
            {
                if (onClicMessage == null)
                {
                    onClicMessage = new Command(ОтправитьЗаявку);
                }
                return onClicMessage;
            }
        }

        private Command onClicCopy;
        public ICommand OnClicCopy
        {
            get
            {
                if (onClicCopy == null)
                {
                    onClicCopy = new Command(Скоприровать);
                }
                return onClicCopy;
            }
        }

        private Command onClicDelete;
        public ICommand OnClicDelete
        {
            get
            {
                if (onClicDelete == null)
                {
                    onClicDelete = new Command(УдалитьДокумент);
                }
                return onClicDelete;
            }
        }

        private Command onClicUPDate;
        public ICommand OnClicUPDate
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
        /// <summary>
        /// Has no IsBusy check. ИдетОтправить blocks the other commands until Ответ reaches
        /// КонецОбновленияОстатков, which rereads ДатаОбменаОстатки and clears the busy state.
        /// </summary>
        private async void ОбновитьОстатки()
        {
            ИдетОтправить = true;
            ОбменViewModel обменViewModel = new();            
            обменViewModel.ОбновитьОстатки();
            обменViewModel.Ответ += КонецОбновленияОстатков;
            OnPropertyChanged("ИдетОтправить");
        }

        private void КонецОбновленияОстатков(string дата, string ответ)
        {
            
            ДатаОбменаОстатки = KlientDB.API.ConstantSQLite.ПолучитьДанные("ДатаОбменаОстатки");
            OnPropertyChanged("ДатаОбменаОстатки");
            ИдетОтправить = false;
            OnPropertyChanged("ИдетОтправить");
        }

        /// <summary>
        /// After confirmation, Item becomes the copy returned by Копировать. The shown number is
        /// cleared, the send state is taken from the copy, and the copy is saved at once and
        /// flagged modified. The page then edits the copy, and the source document stays stored.
        /// </summary>
        private async void Скоприровать()
        {
            if (IsBusy)
                return;

            var answer = await App.Current.MainPage.DisplayAlert("Вопрос", "Скопировать документ?", "Да", "Нет");

            if (answer == true)
            {
                Item = (Заявки)Item.Копировать();
                Номер = "";
                Дата = Item.Дата;
                НеОтправлен = !Item.Oтправлен;
                Модифицирован = true;
                ЗаявкиSQLLite<Заявки,ЗаявкиТовары> заявкиSQLLite = new();
                заявкиSQLLite.SaveItem(Item);
            }            
        }

        /// <summary>
        /// Any exception from DeleteItem is swallowed, so the journal refresh and the page close
        /// run whether or not the delete succeeded.
        /// </summary>
        private async void УдалитьДокумент()
        {
            if (IsBusy)
                return;

            var answer = await App.Current.MainPage.DisplayAlert("Вопрос", "Удалить документ?", "Да", "Нет");
            if (answer == true)
            {
                ЗаявкиSQLLite<Заявки, ЗаявкиТовары> заявкиSQLLite = new();
                try
                {
                    заявкиSQLLite.DeleteItem(Item.Id);
                }
                catch (Exception)
                {
                }

                Журнал?.ОбновитьСписок();
                ПерехлжНаГлавнуюСтраницу();
            }
        }

        /// <summary>
        /// Has no IsBusy check of its own; ЗакрытьСтраницу calls it after making its own check.
        /// Pending header edits are saved before sending. With no draft lines the busy state is
        /// undone and an error is shown; otherwise the reply comes through Ответ to
        /// ПолучитьОтветОтправки.
        /// </summary>
        private void ОтправитьЗаявку()
        {
            IsBusy = true;
            ИдетОтправить = true;
            ЕстьОшибка = false;
            Ошибка = "";
            OnPropertyChanged("ИдетОтправить");
            OnPropertyChanged("ЕстьОшибка");
            OnPropertyChanged("Ошибка");

            if (Модифицирован==true)
            {
                Сохранить();
            }

            // Counts the stored draft lines, so a document whose lines were never picked is
            // refused.
            var ПозицииДокумента = ЗаявкиТоварыSQLLite<ЗаявкиТовары>.КоличествоПоПозицииЧерновик<ЗаявкиТовары>();
            if (ПозицииДокумента != 0)
            {
                ЗаявкиSQLLite<Заявки, ЗаявкиТовары> заявкиSQLLite= new();
                заявкиSQLLite.Ответ += ПолучитьОтветОтправки;
                заявкиSQLLite.Отправить (Item);                       
            }

            else
            {
                IsBusy = false;
                ИдетОтправить = false;
                OnPropertyChanged("ИдетОтправить");
                App.Current.MainPage.DisplayAlert("ОШИБКА", "В документе нет подобранных позиций!!!", "Закрыть");
            }            
        }
        /// <summary>
        /// An empty reply means success; any other text is kept as the error. The send state and
        /// number are then read back from Item. The journal reload by Id marks this document as
        /// current without opening a page, because the editing flag is still on. IsBusy is cleared
        /// last.
        /// </summary>
        private void ПолучитьОтветОтправки(string данные, string ответ)
        {
            ИдетОтправить = false;
            ЕстьОшибка = false;
            if (ответ == "")
            {
                ЕстьОшибка = false;
            }
            else
            {
                ЕстьОшибка = true;
                Ошибка = ответ;
            }
            if (Item != null)
            { 
               НеОтправлен = !Item.Oтправлен;
            }
            OnPropertyChanged("ИдетОтправить");
            if (Журнал != null)
            {
                Журнал.ОбновитьСписок(Item.Id);
            }

            Номер = Item.Номер;
            OnPropertyChanged("Номер");
            OnPropertyChanged("ЕстьОшибка");
            OnPropertyChanged("Ошибка");            
            IsBusy = false;            
        }

        private void СохранениеЗаявки()
        {
            if (IsBusy)
                return;

            Сохранить();

        }

        /// <summary>
        /// Writes Item's header, clears the shared modified flag and reloads the journal with this
        /// document kept current. It has no IsBusy check, which lets ОтправитьЗаявку call it while
        /// busy.
        /// </summary>
        private void Сохранить()
        {

            ЗаявкиSQLLite<Заявки,ЗаявкиТовары> заявкиSQLLite= new();
            заявкиSQLLite.SaveItem(Item);
            Модифицирован =false;
            if(Журнал!=null)
            { 
               Журнал.ОбновитьСписок(Item.Id);
            }
        }

 
        /// <summary>
        /// Only an unsent document may change its counterpart. IsBusy stays on while the list page
        /// is open and is cleared either by the choice handler or by the list's ВозвратНаГлавную
        /// event.
        /// </summary>
        private async void ВыборКонтрагента()
        {
            if (IsBusy)
                return;

            if (НеОтправлен==false)
                return;

            IsBusy = true;
            
            DateTime НачалоПерехода =DateTime.Now;
            
            var page = new КонтрагентыPage();
            (page.BindingContext as КонтрагентыViewModel).OnСобытиеВыбор += ОбработкаВыбораКонтрагента;                  
            (page.BindingContext as КонтрагентыViewModel).ВозвратНаГлавную += Контрагент_ВозвратНаГлавную;            
            (page.BindingContext as КонтрагентыViewModel).РежимВыбора = true;
            long l = DateTime.Now.Ticks;
            long l2 = НачалоПерехода.Ticks;
            await Navigation.PushModalAsync(page);
        }
        /// <summary>
        /// Copies the counterpart's id, name, price type id and discount into Item and the
        /// displayed fields. Each stored draft line is repriced by Пересчитать with the document's
        /// price type and the new discount, then saved. Each line's returned value is added onto
        /// Item.СуммаДокумента, which keeps its earlier value. The header is saved only when lines
        /// exist. Totals are then reread and the document is flagged modified, so a later send
        /// saves the header first.
        /// </summary>
        private void ОбработкаВыбораКонтрагента(SaleDB.Контрагенты значение)
        {
            IsBusy = false;
            Item.КонтрагентИД = значение.Id;
            Item.КонтрагентНаименование = значение.Наименование;
            Item.ТипЦеныИД = значение.ТипЦеныИД;
            КонтрагентНаименование = Item.КонтрагентНаименование;
            ТипЦеныНаименование = Item.ТипЦеныНаименование;
            Скидка = значение.Скидка;
            Item.Скидка = значение.Скидка;

            List<ЗаявкиТовары> заявкиТовары = new List<ЗаявкиТовары>(ЗаявкиТоварыSQLLite<ЗаявкиТовары>.ПолучитьТекущийЧерновик());
            if (заявкиТовары.Count>0)
            { 
                foreach (var Item2 in заявкиТовары)
                {
                    Item.СуммаДокумента = Item.СуммаДокумента + Item2.Пересчитать(Item.ТипЦены, Item.Скидка);
                    ЗаявкиТоварыSQLLite<ЗаявкиТовары> заявкиТоварыSQLLite= new();
                    заявкиТоварыSQLLite.SaveItem(Item2);
                }
            ЗаявкиSQLLite<Заявки, ЗаявкиТовары> заявкиSQLLite = new();
            заявкиSQLLite.SaveItem(Item);
            }
            ОбновитьИтоги();
            Модифицирован = true;

        }

        /// <summary>
        /// Refuses to open without a document, or when the counterpart id is null or empty. The
        /// picking page gets the document and this view model as its header. IsBusy stays on until
        /// the picking page raises ВозвратНаГлавную.
        /// </summary>
        private async void ПодборНоменклатуры()
        {
            if (IsBusy)
                return;
            if (Item == null)
            {
                await App.Current.MainPage.DisplayAlert("Ошибка", "Выберите контрагента", "ОК");
                return;
            }
            if (Item.КонтрагентИД == "" || Item.КонтрагентИД == null)
            {
                await App.Current.MainPage.DisplayAlert("Ошибка", "Выберите контрагента", "ОК");
                return;
            }

            IsBusy = true;

            var page = new ПодборНоменклатурыPage(Item);
            (page.BindingContext as ПодборНоменклатурыViewModel).РежимВыбора = true;
            (page.BindingContext as ПодборНоменклатурыViewModel).Заявка = Item;
            (page.BindingContext as ПодборНоменклатурыViewModel).Шапка = this;
            (page.BindingContext as ПодборНоменклатурыViewModel).ВозвратНаГлавную += ЗаявкаViewModel_ВозвратНаГлавную;

            await Navigation.PushModalAsync(page);
        }

        private void Контрагент_ВозвратНаГлавную(string message, string error)
        {
            IsBusy = false;
        }

        /// <summary>
        /// After picking, the totals and Item.СуммаДокумента are taken from the stored draft,
        /// replacing whatever sum Item held; the header is not saved here.
        /// </summary>
        private void ЗаявкаViewModel_ВозвратНаГлавную(string message, string error)
        {
            IsBusy = false;
            ОбновитьИтоги();
            Item.СуммаДокумента = ЗаявкиТоварыSQLLite<ЗаявкиТовары>.СуммаТекущегоЧерновика();
            Models.ConstantSQLite constant = new();
        }
        #endregion
        #endregion
    }
}

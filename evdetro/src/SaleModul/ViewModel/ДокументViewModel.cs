/*
 * Shows one saved request document. Assigning Item subscribes to the document's Ответ and asks it
 * to load, and the answer sets the page title from the number and date. Tapping a row opens the
 * card of that row's nomenclature, copying opens a new request page prefilled from this document,
 * and the contractor command opens that contractor's page.
 */
using evdetro.Models;
using evdetro.SaleModul.Data;
using evdetro.SaleModul.View;
using evdetro.ViewModels;
using SaleDB;
using System;
using Xamarin.Forms;

namespace evdetro.SaleModul.ViewModel
{
    public class ДокументViewModel:BaseViewModel
    {
        SaleDB.Документ item;
        evdetro.SaleModul.Data.ЗаявкиТовары выбраннаяСтрока;
        evdetro.SaleModul.Data.ЗаявкиТовары selectItem;
        Command onКопировать;
        Command onОткрытьКонтрагента;

        public evdetro.Models.Стиль СтильДанные { get => Models.Стиль.СтильСервиса; }
        public SaleDB.Документ Item
        {
            get
            {
                return item;
            }
            set
            {
                SetProperty(ref item, value);

                // Each assignment of a non-null document subscribes ПолученОтвет and starts
                // loading; the title changes only when the answer arrives.
                if (item != null)
                {
                    item.Ответ += ПолученОтвет;
                    item.ПолучитьДокумент();
                }
            }
        }

        public evdetro.SaleModul.Data.ЗаявкиТовары SelectItem
        {
            get
            {
                return selectItem;
            }
            set
            {
                Models.НоменклатураSQLLite НоменклатураSQL = new Models.НоменклатураSQLLite();
                SetProperty(ref selectItem, value);
                // The row's nomenclature is looked up by id in the local table, and nothing opens
                // if it is missing. Selection is reset to null afterwards so the same row can be
                // tapped again.
                if (value != null)
                {
                    выбраннаяСтрока = value;
                    evdetro.Data.Номенклатура ВыбраннаяНоменклатура = НоменклатураSQL.GetItem(выбраннаяСтрока.Номенклатура);
                    if (ВыбраннаяНоменклатура != null)
                    {
                        НоменклатураКарточкаPage НоменклатураPage = new НоменклатураКарточкаPage();
                        НоменклатураКарточкаViewModel donam = НоменклатураPage.BindingContext as НоменклатураКарточкаViewModel;
                        donam.Item = ВыбраннаяНоменклатура;
                        Navigation.PushModalAsync(НоменклатураPage);
                    }
                }
                SetProperty(ref selectItem, null);
            }
        }
        public System.Windows.Input.ICommand OnКопировать
        {
            get
            {
                if (onКопировать == null)
                {
                    onКопировать = new Command(Копировать);
                }
                return onКопировать;
            }
        }

        /// <summary>
        /// Builds a new request filled from this document and opens it modally for editing.
        /// </summary>
        private async void  Копировать()
        {
            evdetro.SaleModul.Data.Заявки ЗаявкаКопия = new evdetro.SaleModul.Data.Заявки();
            ЗаявкаКопия.Заполнить(Item);
            ЗаявкаPage ЗаявкаPage = new ЗаявкаPage(ЗаявкаКопия,null);
            await Navigation.PushModalAsync(ЗаявкаPage);
        }




        public System.Windows.Input.ICommand OnОткрытьКонтрагента
        {
            get
            {
                if (onОткрытьКонтрагента == null)
                {
                    onОткрытьКонтрагента = new Command(ОткрытьКонтрагента);
                }
                return onОткрытьКонтрагента;
            }
        }

        private void ОткрытьКонтрагента()
        {
            // Uses the local contractor record when one exists, otherwise a minimal record built
            // from the document's contractor id and name. The page is pushed onto the navigation
            // stack, not shown modally.
            SaleDB.Контрагенты ВыбраныйКонтрагент = new SaleDB.API.КонтрагентыSQLLite().GetItem(Item.ИДКонтрагента) ?? new SaleDB.Контрагенты() { Id = Item.ИДКонтрагента, Наименование = Item.Контрагент };
            КонтрагентPage КонтрагентPage=new КонтрагентPage(ВыбраныйКонтрагент);
            Navigation.PushAsync(КонтрагентPage);

        }
      


        /// <summary>
        /// Handler for the document's Ответ; both arguments are ignored, and the title is built
        /// from the loaded Item.
        /// </summary>
        private void ПолученОтвет(string данные, string ошибка)
        {
            Title = "Заявка " + Item.Номер + " от " + Item.Дата;
            OnPropertyChanged(Title);
            OnPropertyChanged("Item");
        }
        public ДокументViewModel()
        {

        }

    }
}

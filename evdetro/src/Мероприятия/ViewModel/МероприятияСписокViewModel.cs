/*
 * Holds the list of events. The constructor sets up an empty list and shows the busy state.
 * ПередОткрытием starts ОбновитьДанные on a background task, so opening the page does not wait for
 * the data. Creating an event needs no check, and the ordinary and admin card pages are supplied
 * for opening an item.
 */
using System.Threading;
using System.Threading.Tasks;



using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evdetro.ViewModels;
using Xamarin.CommunityToolkit.ObjectModel;
using evdetro.Models;
using evdetro.Мероприятия.Data;
using KlientDB;
using evdetro.Мероприятия.View;
using evdetro.Data;
using KlientDB.API;

namespace evdetro.Мероприятия.ViewModel
{
    public class МероприятияСписокViewModel : BaseViewModelСписок0<Data.Мероприятия>
    {

        public Thread ОбновлениеДанные;


        public bool ПоказатьЕстьИзменения { get; set; }

        #region Методы_service


        public МероприятияСписокViewModel()
        {
            Список = new ObservableRangeCollection<Data.Мероприятия>();
            IsBusy = true;
        }

        public override void ПередОткрытием()
        {
            Task.Run(() =>
            {
                ОбновитьДанные();
            });
        }

        /// <summary>
        /// Every new event is allowed.
        /// </summary>
        public override async Task<bool> ПередСозданием(Data.Мероприятия объект)
        {

            return true;
        }
        #endregion

        #region Перегрузки_override
        public override ContentPage ПолучитьФормуКарточки()
        {
            return new КарточкаМероприятияИзбирательPage();
        }

        public override ContentPage ПолучитьФормуКарточкиАдмин()
        {
            return new КарточкаМероприятияPage();
        }

        #endregion

        #region РаботаСБД_SQLITE

        #endregion
    }

}

/*
 * Drives the card of a place (Места). Обновить fills the card's Документ either from the cache,
 * for a place without Id, or from a web refresh whose reply lands in ПолучитьОтвет. Saving stores
 * the returned Id, and leaving always calls СохранитьКэш and lets the page close.
 */
using evdetro.Models;
using evdetro.ViewModels;
using evdetro.Мероприятия.Data;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

using KlientDB;
using KlientDB.API;
using evdetro.Data;
using evdetro.Views;

namespace evdetro.Мероприятия.ViewModel
{
    public class КарточкаМестаViewModel : BaseViewModelКарточка<Места>
    {

        #region Свойства_elements
        #endregion Свойства_elements


        public КарточкаМестаViewModel()
        {
        }
        #region События_formelements
        /// <summary>
        /// Never consults base.ПередВыходом: the back action always leaves, after СохранитьКэш("").
        /// </summary>
        public async override Task<bool> ПередВыходом()
        {
            СохранитьКэш("");
            return true;
        }
        #endregion

        #region Кнопки_команды
        public override void Действие(object параметр)
        {
            base.Действие(параметр);
        }
        #endregion Кнопки_команды


        #region Команды_commands
        #endregion

        #region Методы_service

        #endregion

        #region Интернет_запросы_internet

        /// <summary>
        /// On success the returned string becomes Item.Id; an error leaves Id unchanged.
        /// </summary>
        public override void ОтветСохранить(string данные, string ошибка)
        {
            base.ОтветСохранить(данные, ошибка);
            if (!string.IsNullOrEmpty(ошибка)) return;
            Item.Id = данные;
        }

        public override void Обновить()
        {
            // A place without Id is filled from the cache and no request is sent.
            if (Item.Id == "" || Item.Id == null)
            {
                Item.Содержание = ВосстановитьКэш();
                (Документ as ДокументПросмотр).Заполнить(Item.Содержание);
                OnPropertyChanged("Документ");
                return;
            }

            var ВебЗапрос = new СправочникиWEB<Места>();
            ВебЗапрос.ОтветОбъект += ПолучитьОтвет;
            ВебЗапрос.UpDateItem(Item);
        }


        /// <summary>
        /// Only redraws: Item is not reassigned from данные here, and Документ is refilled from
        /// Item.Содержание.
        /// </summary>
        public override void ПолучитьОтвет(object данные, string ошибка)
        {

            OnPropertyChanged("Item");
            (Документ as ДокументПросмотр).Заполнить(Item.Содержание);
            OnPropertyChanged("Документ");
        }
        #endregion

        #region Навигация_navigation



        #endregion

        #region Перегрузки_override

        public override ContentPage ПолучитьФормуСписка()
        {
            return new СписокМестаPage();
        }
        #endregion

        #region РаботаСБД_SQLITE

        #endregion
    }
}

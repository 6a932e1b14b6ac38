/*
 * Holds the place list, which the event card also opens as a picker with РежимВыбора set. Loading
 * starts in the constructor on a background task, and replies come to ОтветНаОбновить.
 */
using evdetro.Data;
using evdetro.ViewModels;
using evdetro.Мероприятия.Data;
using evdetro.Мероприятия.View;
using evdetro.Models;
using evdetro.Views;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.ObjectModel;

namespace evdetro.Мероприятия.ViewModel
{
    public class МестаСписокViewModel : BaseViewModelСписок0<Места>
    {
        public Thread ОбновлениеДанные;

        public bool ПоказатьЕстьИзменения { get; set; }

        public bool РежимОжидания { get; set; }

        #region Методы_service


        public МестаСписокViewModel()
        {

            // ПроцедураОбновить is pointed at Обновить before the first load starts.
            ПроцедураОбновить = Обновить;
            РежимОжидания = true;
            OnPropertyChanged("РежимОжидания");


            Список = new ObservableRangeCollection<Места>();
            IsBusy = true;

            // Unlike the event list, loading starts at construction rather than in ПередОткрытием.
            Task.Run(() =>
            {

                ОбновитьДанные();
            });


        }


        #region Перегрузки_override
        public override ContentPage ПолучитьФормуКарточки()
        {
            return new КарточкаМестаИзбирательPage();
        }

        public override ContentPage ПолучитьФормуКарточкиАдмин()
        {
            return new КарточкаМестаPage();
        }

        /// <summary>
        /// The first reply, when СписокБазовый is empty, becomes the base list as is. Later replies
        /// only add places whose Id is not yet in СписокБазовый, and show them in Список when
        /// ФункцияОтбора passes and they are not already there. Existing entries are never updated
        /// or removed: base {A, B} with reply {B, C} adds only C. The merge is handed to the main
        /// thread because it changes the bound collections.
        /// </summary>
        public override void ОтветНаОбновить(List<Места> ответ, string ошибка, string ДатаОбновленияТХТ)
        {
            IsBusy = false;
            ПриОбновленииДанных(ответ, ошибка);
            if (СписокБазовый.Count == 0)
            {
                СписокБазовый = ответ;
                OnPropertyChanged("Список");
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    foreach (Места об in ответ)
                    {
                        if (СписокБазовый.FindAll(i => i.Id == об.Id).Count == 0)
                        {
                            СписокБазовый.Add(об);
                            if (ФункцияОтбора(об))
                            {
                                if (Список.FirstOrDefault(i => i.Id == об.Id) == null)
                                    Список.Add(об);
                            }

                        }
                    }

                });
            }

            ВерсияДанных = ДатаОбновленияТХТ;
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }

        #endregion

        #endregion

        #region РаботаСБД_SQLITE

        #endregion
    }

}

/*
 * Lists tickets and opens a ticket card on demand. The constructor hooks Обновить as
 * ПроцедураОбновить, creates the empty list and starts ОбновитьДанные on a background task.
 * Обновить asks СправочникиWEB for tickets with no filter, and ОтветНаОбновить stores the answer
 * in СписокБазовый, then announces Список and IsBusy.
 */
using evdetro.Data;
using evdetro.Мероприятия.Data;
using evdetro.Мероприятия.View;
using evdetro.SaleModul.Data;
using evdetro.ViewModels;
using SQLite;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using KlientDB;
using KlientDB.API;
using Шифрование0;
using evdetro.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace evdetro.Мероприятия.ViewModel
{
    public class БилетыПоГруппамViewModel : BaseViewModelСписок0<Билеты>
    {
        public bool ПоказатьЕстьИзменения { get; set; }
        /// <summary>
        /// The card gets the selected ticket and reports its closing to OnЗакрытиеКарточки through
        /// ВозвратНаГлавную; the push is not awaited.
        /// </summary>
        public override void ОткрытьКарточку()
        {
            var Страница = new БилетыКарточкаPage();
            (Страница.BindingContext as БилетКарточкаViewModel).Item = ВыбранныйЭлемент;
            (Страница.BindingContext as БилетКарточкаViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
            Navigation.PushAsync(Страница);

        }

        private void OnЗакрытиеКарточки(string ответ, string ошибка)
        {
            IsBusy = false;
            СчетчикОбновления = 250; //при возврате на список предусматриваем повторное обновление
        }


        public Thread ОбновлениеДанные;
        public БилетыПоГруппамViewModel()
        {
            ПроцедураОбновить = Обновить;
            IsBusy = true;
            OnPropertyChanged("IsBusy");
            Список = new ObservableRangeCollection<Билеты>();
            IsBusy = true;
            System.Threading.Tasks.Task.Run(() =>
            {
                ОбновитьДанные();
            });
        }

        public void Обновить()
        {
            var Обновить = new СправочникиWEB<Билеты>();
            Обновить.ОтветСписок += ОтветНаОбновить;
            Обновить.UpDate("", "", "");
        }

        public void ОтветНаОбновить(List<Билеты> ответ, string ошибка)
        {
            IsBusy = false;
            // The answer replaces СписокБазовый whole.
            СписокБазовый = ответ;

            OnPropertyChanged("Список");

            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }

        Command onМеню;

        public ICommand OnМеню
        {
            get
            {
                if (onМеню == null)
                {
                    onМеню = new Command(НажатиеМеню);
                }

                return onМеню;

            }
        }
        /// <summary>
        /// Создать opens the card on a fresh, unsaved ticket. Обновить only sets and announces
        /// IsBusy and makes no request in this method. Other parameters do nothing.
        /// </summary>
        void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Создать")
            {
                ВыбранныйЭлемент = new Билеты();
                ОткрытьКарточку();
                return;
            }
            if (параметр as string == "Обновить")
            {
                IsBusy = true;
                OnPropertyChanged("IsBusy");
                return;
            }

        }

        public override ContentPage ПолучитьФормуКарточки()
        {
            return new БилетыКарточкаPage();
        }

        void nh()
        {
            ОбновитьДанные();
        }
    }
}

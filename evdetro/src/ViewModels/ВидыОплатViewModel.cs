/*
 * Loads the list of payment kinds through СправочникиWEB and opens a card page to view or create
 * one. The constructor hands Обновить to the base class as its refresh procedure. Обновить
 * subscribes ОтветНаОбновить to a fresh request, and the reply fills СписокБазовый and clears the
 * waiting flags. Setting ВидыОплат starts a background ОбновитьДанные, while the menu's "Обновить"
 * sets the refresh counter instead of calling the service directly.
 */
using evdetro.Views;
using KlientDB;
using KlientDB.API;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class ВидыОплатViewModel : BaseViewModelСписокСправочник<Мероприятия.Data.ВидыОплат>
    {
        public System.Threading.Thread ОбновлениеДанные;
        private string видыОплат;
        public string ВидыОплат
        {
            get { return видыОплат; }
            set
            {
                видыОплат = value;
                // A null value is stored without starting a refresh.
                if (value != null)
                {
                    ПроцедураОбносить();
                }
            }
        }
        public bool ПоказатьЕстьИзменения { get; set; }
        public bool РежимОжидания { get; set; }
        public ВидыОплатViewModel()
        {
            ПроцедураОбновить = Обновить;
            РежимОжидания = true;
            OnPropertyChanged(nameof(РежимОжидания));
            // An empty collection exists before the first reply, so bindings start from an empty
            // list.
            Список = new ObservableRangeCollection<Мероприятия.Data.ВидыОплат>();
            IsBusy = true;
        }

        public void ПроцедураОбносить()
        {
            Task.Run(() =>
            {
                ОбновитьДанные();
            });
        }

        public void Обновить()
        {
            СправочникиWEB<Мероприятия.Data.ВидыОплат> СправочникиВидЦены = new СправочникиWEB<Мероприятия.Data.ВидыОплат>();
            СправочникиВидЦены.ОтветСписок += ОтветНаОбновить;
            // The result arrives through the ОтветСписок event, with ВидыОплат passed as the
            // request argument.
            СправочникиВидЦены.UpDate(ВидыОплат);
        }
        public void ОтветНаОбновить(List<Мероприятия.Data.ВидыОплат> ответ, string ошибка)
        {
            // Both IsBusy and РежимОжидания drop here, after every reply.
            IsBusy = false;
            СписокБазовый = ответ;
            
            OnPropertyChanged("Список");
            РежимОжидания = false;
            OnPropertyChanged(nameof(РежимОжидания));
        }
        ICommand onМеню;
        public ICommand OnМеню
        {
            get
            {
                return onМеню ?? (onМеню = new Command(НажатиеМеню));
            }
        }
        void НажатиеМеню(object параметр)
        {
            if ((параметр as string) == "Создать")
            {
                // A blank item becomes the selection before ОткрытьКарточку, so the card opens on
                // a new empty record.
                ВыбранныйЭлемент = new Мероприятия.Data.ВидыОплат();
                ОткрытьКарточку();
            }
            if ((параметр as string) == "Обновить")
            {
                // The refresh loop reads the counter and refreshes on its next tick.
                СчетчикОбновления = 4000;
                РежимОжидания = true;
                OnPropertyChanged(nameof(РежимОжидания));
            }
        }
        public override ContentPage ПолучитьФормуКарточки()
        {
            return new КарточкаВидОплатыPage();
        }
        /// <summary>
        /// The admin form is the same page as the regular one.
        /// </summary>
        public override ContentPage ПолучитьФормуКарточкиАдмин()
        {
            return new КарточкаВидОплатыPage();
        }
    }
}

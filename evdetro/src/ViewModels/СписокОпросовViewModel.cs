/*
 * Shows the list of surveys, opens a card page to view or create one, and reloads the list from
 * the server. Loading goes through the base class's ОбновитьДанные and ПроцедураОбновить, with
 * СчетчикОбновления set to 10000 at start and on the menu's refresh, 4000 after a card closes and
 * 0 after each reply. Errors leave the list as it is and show a closable error panel.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    class СписокОпросовViewModel : BaseViewModelСписок
    {
        public Thread ОбновлениеДанные;

        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }
        public bool ПоказатьОшибку { get; set; }

        private Опрос выбранныйСотрудник;
        public Опрос ВыбранныйСотрудник
        {
            get
            {
                return выбранныйСотрудник;
            }
            // A non-null value moves the Выделен mark from the old ТекущийЭлемент to the new one
            // and opens its card. ТекущийЭлемент is set first because ОткрытьКарточку reads it.
            set
            {
                if (value != null)
                {
                    if (ТекущийЭлемент != null)
                    {
                        ТекущийЭлемент.Выделен = false;
                    }
                    ТекущийЭлемент = value;
                    ОткрытьКарточку();
                    выбранныйСотрудник = value;
                    ВыбранныйСотрудник.Выделен = true;
                    // Re-enters the setter with null, which stores null and raises the change, so
                    // the list selection clears while Выделен still marks the item.
                    ВыбранныйСотрудник = null;
                    return;
                }
                выбранныйСотрудник = value;
                OnPropertyChanged("ВыбранныйСотрудник");
            }
        }
        internal void ОткрытьКарточку()
        {
            IsBusy = true;
            КарточкаОпросаPage ОткрытьКарточку = new КарточкаОпросаPage();
            (ОткрытьКарточку.BindingContext as КарточкаОпросаViewModul).Item = ТекущийЭлемент;
            (ОткрытьКарточку.BindingContext as КарточкаОпросаViewModul).ВозвратНаГлавную += OnЗакрытиеКарточки;
            Navigation.PushAsync(ОткрытьКарточку);
        }

        /// <summary>
        /// Handler for the card's ВозвратНаГлавную: clears IsBusy and sets СчетчикОбновления to
        /// 4000.
        /// </summary>
        private void OnЗакрытиеКарточки(string ответ, string ошибка)
        {
            IsBusy = false;
            OnPropertyChanged("IsBusy");
            СчетчикОбновления = 4000;
        }

        public Опрос ТекущийЭлемент { get; set; }


        public bool РежимОжидания { get; set; }

        public ObservableCollection<Опрос> Список { get; set; }

        public СписокОпросовViewModel()
        {
            ПроцедураОбновить = Обновить;

            РежимОжидания = true;
            OnPropertyChanged("РежимОжидания");
            Список = new ObservableCollection<Опрос>();

            СчетчикОбновления = 10000;
            IsBusy = true;
            Task.Run(() =>
            {
                ОбновитьДанные();
            });
        }


        public void Обновить()
        {
            ОпросWEB НСИ = new ОпросWEB();
            НСИ.ОтветОпросы += ОтветНаОбновить;
            НСИ.ПолучитьСписокОпросов();
        }

        /// <summary>
        /// The list is replaced whole when the reply carries no error, and the counter is reset to 0
        /// after each reply.
        /// </summary>
        public void ОтветНаОбновить(System.Collections.Generic.List<Опрос> ответ, string ошибка)
        {
            IsBusy = false;
            СчетчикОбновления = 0;
            // An error keeps the list shown and opens the page's error panel.
            if (ошибка != "")
            {
                ТекстОшибки = ошибка;
                ПоказатьОшибку = true;
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ПоказатьОшибку");
            }
            else
            {
                Список = new ObservableCollection<Опрос>(ответ);
                OnPropertyChanged("Список");
            }
            РежимОжидания = false;
            OnPropertyChanged("РежимОжидания");
        }

        private ICommand onМеню;
        public ICommand OnМеню
        {
            get
            {
                if (onМеню == null)
                    onМеню = new Command(НажатиеМеню);
                return onМеню;
            }
        }
        private void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Создать")
            {
                // A new, empty Опрос goes to the card without touching any Выделен mark.
                ТекущийЭлемент = new Опрос();
                ОткрытьКарточку();
            }
            else
                if (параметр as string == "Обновить")
            {
                // Does not call Обновить directly: it sets СчетчикОбновления to 10000 and shows
                // the waiting state.
                СчетчикОбновления = 10000;
                РежимОжидания = true;
                OnPropertyChanged("РежимОжидания");
            }
            else if (параметр as string == "ЗакрытьОшибку")
            {
                // ПоказатьОшибку is a plain auto-property, so each change has to raise
                // OnPropertyChanged by hand.
                ПоказатьОшибку = false;
                OnPropertyChanged("ПоказатьОшибку");
            }
        }
    }
}

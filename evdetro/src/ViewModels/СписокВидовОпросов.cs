/*
 * Lists Опрос items loaded through ОпросWEB and lets the user open one or pick one. The
 * constructor registers Обновить as the base refresh procedure and starts ОбновитьДанные on a
 * background task; answers arrive in ОтветНаОбновить. A tap goes through ВыбранныйСотрудник to
 * ОткрытьКарточку. That either pushes an editing card or, when a caller has subscribed to OnВыбор,
 * hands the item back and closes the modal list.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB.API;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class СписокВидовОпросов : BaseViewModelСписок
    {
        public Thread ОбновлениеДанные;

        public Стиль СтильДанные
        {
            get { return (Стиль.СтильСервиса); }
        }
        #region событие

        /// <summary>
        /// Hides the base event with new. ОткрытьКарточку checks only this event to choose between
        /// picker mode and card mode.
        /// </summary>
        public new event СобытиеВидаОпроса OnВыбор;

        #endregion

        #region свойства


        public bool ПоказатьОшибку { get; set; }

        private Опрос выбранныйСотрудник;

        public Опрос ВыбранныйСотрудник
        {

            get
            {
                return выбранныйСотрудник;
            }
            // A non-null value unmarks the previous item, opens the card, marks the new item and
            // then assigns null. That nested call takes the null branch, which clears the field
            // and raises the change, so the bound list drops its selection and the same item can
            // be tapped again.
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
                    ВыбранныйСотрудник = null;
                    return;
                }
                выбранныйСотрудник = value;
                OnPropertyChanged("ВыбранныйСотрудник");
            }
        }

        /// <summary>
        /// With no OnВыбор subscribers, it pushes a КарточкаВидаОпросаPage bound to ТекущийЭлемент
        /// and keeps IsBusy set until the card answers through ВозвратНаГлавную. With subscribers,
        /// it passes ТекущийЭлемент to them and pops the modal page.
        /// </summary>
        internal void ОткрытьКарточку()
        {
            if (OnВыбор == null)
            {
                IsBusy = true;
                КарточкаВидаОпросаPage nCard = new КарточкаВидаОпросаPage();
                (nCard.BindingContext as КарточкаВидаОпросаViewModel).Item = ТекущийЭлемент;
                (nCard.BindingContext as КарточкаВидаОпросаViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
                Navigation.PushAsync(nCard);
                return;
            }
            OnВыбор(ТекущийЭлемент);
            Navigation.PopModalAsync();
        }
        /// <summary>
        /// Reloads directly through Обновить rather than through the refresh counter, so the list
        /// is re-requested as soon as the card answers.
        /// </summary>
        private void OnЗакрытиеКарточки(string ответ, string ошибка)
        {
            IsBusy = false;
            Обновить();
        }

        public Опрос ТекущийЭлемент { get; set; }

        public bool РежимОжидания { get; set; }

        public ObservableCollection<Опрос> Список { get; set; }

        #endregion

        #region конструктор

        public СписокВидовОпросов()
        {

            ПроцедураОбновить = Обновить;
            РежимОжидания = true;
            OnPropertyChanged("РежимОжидания");
            Список = new ObservableCollection<Опрос>();
            IsBusy = true;
            Task.Run(() => ОбновитьДанные());
        }
        public void Обновить()
        {

            ОпросWEB Запрос = new ОпросWEB();
            Запрос.ОтветОпросы += ОтветНаОбновить;
            Запрос.ПолучитьВидыОпросов();
        }

        /// <summary>
        /// Replaces the list with the server result and clears the waiting mode; an error keeps the
        /// list shown.
        /// </summary>
        public void ОтветНаОбновить(List<Опрос> ответ, string ошибка)
        {
            IsBusy = false;
            // Only an empty string counts as success, so a null error also leaves the old list in
            // place.
            if (ошибка == "")
                Список = new ObservableCollection<Опрос>(ответ);

            OnPropertyChanged("Список");
            РежимОжидания = false;
            OnPropertyChanged("РежимОжидания");
        }


        #endregion

        #region Команды

        private Command onМеню;
        public ICommand OnМеню
        {
            get
            {
                return onМеню ?? (onМеню = new Command(НажатиеМеню));
            }
        }

        /// <summary>
        /// For "Создать", a blank Опрос becomes ТекущийЭлемент and follows the same ОткрытьКарточку
        /// path as a tapped item.
        /// </summary>
        private void НажатиеМеню(object параметр)
        {

            if (параметр as string == "Создать")
            {
                ТекущийЭлемент = new Опрос();

                ОткрытьКарточку();
            }
            else if (параметр as string == "Обновить")
            {
                // The refresh loop reads the counter and refreshes on its next tick.
                СчетчикОбновления = 4000;
                РежимОжидания = true;
                OnPropertyChanged("РежимОжидания");
            }
        }

        #endregion

    }


}

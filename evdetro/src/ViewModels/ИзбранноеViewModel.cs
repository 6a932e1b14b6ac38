/*
 * Shows favorite articles fetched through СтатьиWEB and opens one in the article page. The
 * constructor registers Обновить as the base class's refresh procedure and starts ОбновитьДанные
 * on a pool thread. The reply is merged by Id into СписокДанных and the bound Список. Picking an
 * article sets IsBusy to block further taps, and СбросОжидания clears it when the article page
 * raises ВозвратНаГлавную. When OnВыборСтатьи has a subscriber, the picked article is handed to it
 * instead of navigating.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB;
using KlientDB.API;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Шифрование0;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class ИзбранноеViewModel : BaseViewModelСписок
    {

        private evdetro.Data.Статьи выбранныйСотрудник;
        public System.Threading.Thread ОбновлениеДанные;
        public event KlientDB.API.СтатьиWEB<evdetro.Data.Статьи, evdetro.Data.Картинка, evdetro.Models.Цвет>.СобытиеСтатья OnВыборСтатьи;
        public Стиль СтильДанные
        {
            get
            {
                return Стиль.СтильСервиса;
            }
        }
        public evdetro.Data.Статьи ТекущийЭлемент { get; set; }
        public bool РежимОжидания { get; set; }
        public evdetro.Data.Статьи ВыбранныйСотрудник
        {
            get { return выбранныйСотрудник; }
            set
            {
                // Taps arriving while busy are dropped. The previous item loses its Выделен mark
                // and the new one gains it. The property is then reset to null through the else
                // branch, so the same article can be picked again.
                if (value != null)
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    if (ТекущийЭлемент != null)
                    {
                        ТекущийЭлемент.Выделен = false; //мигание при переходе
                    }
                    ТекущийЭлемент = value;
                    ОткрытьКарточку();
                    выбранныйСотрудник = value;
                    ВыбранныйСотрудник.Выделен = true;
                    ВыбранныйСотрудник = null;
                    OnPropertyChanged(nameof(ВыбранныйСотрудник));
                }
                else
                {
                    выбранныйСотрудник = value;
                    OnPropertyChanged(nameof(ВыбранныйСотрудник));
                }

            }
        }

        public ИзбранноеViewModel()
        {
            ПроцедураОбновить = Обновить;
            IsBusy = true;
            РежимОжидания = true;
            OnPropertyChanged(nameof(РежимОжидания));
            Список = new ObservableCollection<evdetro.Data.Статьи>();
            Task.Run(() =>
            {

                ОбновитьДанные();
            });
        }
               
        internal void ОткрытьКарточку()
        {
            // Without a subscriber, the article page is pushed and its return is hooked to
            // СбросОжидания. With one, the current article goes to the subscriber with an empty
            // string and no page opens.
            if (OnВыборСтатьи == null)
            {
                var page = new СтатьяPage();
                (page.BindingContext as СтатьяViewModel).Item = ТекущийЭлемент;
                (page.BindingContext as СтатьяViewModel).ВозвратНаГлавную += СбросОжидания;
                OnВозвратНаГлавную("", "");

                Navigation.PushAsync(page);
            }
            else
            {
                OnВыборСтатьи(ТекущийЭлемент, "");
            }
        }
        private void СбросОжидания(string ответ, string ошибка)
        {
            // A failure while refreshing the new-article status is swallowed, so IsBusy is still
            // cleared.
            try
            {
                ТекущийЭлемент.ОбновитьСтатусНоваяСтатья();
            }
            catch
            {

            }
            IsBusy = false;
            OnPropertyChanged(nameof(IsBusy));
        }

        public void Обновить()
        {
            var Статьи = new evdetro.Models.СтатьиWEB();
            Статьи.ОтветСтатьиДата += ОтветНаОбновить;
            Статьи.ПолучитьИзбранное("");
            
        }
        public void ОтветНаОбновить(List<evdetro.Data.Статьи> ответ, string ошибка, string Дата)
        {
            // A null or empty СписокДанных is replaced by the reply. Otherwise unknown Ids are
            // added to both lists and known ones are refilled through Заполнить; articles missing
            // from the reply stay. Example: held Ids 1 and 2, reply 2 and 3, gives 1, 2
            // (refilled), 3.
            if (СписокДанных == null)
            {
                СписокДанных = ответ;
                Список = new ObservableCollection<evdetro.Data.Статьи>(СписокДанных);
            }
            else if (СписокДанных.Count == 0)
            {
                СписокДанных = ответ;
                Список = new ObservableCollection<evdetro.Data.Статьи>(СписокДанных);
            }
            else
            {
                foreach (var item in ответ)
                {
                    var Тч = СписокДанных.Find(p => p.Id == item.Id);
                    if (Тч == null)
                    {
                        СписокДанных.Add(item);
                        Список.Add(item);
                    }
                    else
                    {
                        Тч.Заполнить(item);
                    }
                }

            }
            IsBusy = false;
            OnPropertyChanged(nameof(Список));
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
                var page = new СтатьяPage();
                (page.BindingContext as СтатьяViewModel).Item = ТекущийЭлемент;
                Navigation.PushAsync(page);
            }
            if ((параметр as string) == "Обновить")
            {
                // As in the payment-kind list, the refresh counter is set and the wait indicator
                // shown rather than calling the service.
                СчетчикОбновления = 4000;
                РежимОжидания = true;
                OnPropertyChanged(nameof(РежимОжидания));

            }
        }
        /// <summary>
        /// СписокДанных is the plain list searched by Id during merges; Список is the bound
        /// collection, and new items go into both together.
        /// </summary>
        public List<Статьи> СписокДанных { get; set; }
        public ObservableCollection<Статьи> Список { get; set; }
    }
}

/*
 * Shows a news list of Статьи that is loaded in the background and merged by Id when later
 * responses arrive. An article is opened either through the OnВыборСтатьи subscriber or by pushing
 * a СтатьяPage. Each response stores the date it returns, and that date is passed back on the next
 * ПолучитьНовости call. IsBusy guards selection, so further taps are ignored until СбросОжидания
 * clears it when the article page raises ВозвратНаГлавную.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB;
using KlientDB.API;
using Шифрование0;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class НовостиViewModel : BaseViewModelСписок
    {
        Статьи выбранныйСотрудник;
        public static int Счетчик;
        string ДатаСвязи;

        public event СтатьиWEB<Статьи,Картинка,Цвет>.СобытиеСтатья OnВыборСтатьи;



        public Стиль СтильДанные
        {
            get { return Стиль.СтильСервиса; }
        }

        /// <summary>
        /// A non-null value is ignored while IsBusy. Otherwise the previous item loses its
        /// highlight, the new one becomes ТекущийЭлемент and its card opens, and it is highlighted.
        /// The property is then set back to null through the else branch, so the same row can be
        /// tapped again and still fires this setter.
        /// </summary>
        public Статьи ВыбранныйСотрудник
        {
            get { return выбранныйСотрудник; }
            set
            {
                if (value != null)
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    if (ТекущийЭлемент != null)
                        ТекущийЭлемент.Выделен = false;
                    ТекущийЭлемент = value;
                    ОткрытьКарточку();

                    выбранныйСотрудник = value;
                    ВыбранныйСотрудник.Выделен = true;
                    ВыбранныйСотрудник = null;
                    OnPropertyChanged("ВыбранныйСотрудник");
                }
                else
                {
                    выбранныйСотрудник = value;
                    OnPropertyChanged("ВыбранныйСотрудник");

                }
            }
        }



        /// <summary>
        /// With no subscriber, pushes an article page bound to ТекущийЭлемент and hooks
        /// СбросОжидания to its return. With a subscriber, hands the item and an empty string to it
        /// instead and does not push a page.
        /// </summary>
        internal void ОткрытьКарточку()
        {
            if (OnВыборСтатьи == null)
            {
                СтатьяPage стр = new СтатьяPage();
                (стр.BindingContext as СтатьяViewModel).Item = ТекущийЭлемент;
                (стр.BindingContext as СтатьяViewModel).ВозвратНаГлавную += СбросОжидания;
                OnВозвратНаГлавную("", "");
                Navigation.PushAsync(стр);
            }
            else
                OnВыборСтатьи.Invoke(ТекущийЭлемент, "");
        }

        /// <summary>
        /// Runs when the article page returns. Any exception from the status update is swallowed,
        /// so IsBusy is still cleared and selection works again.
        /// </summary>
        void СбросОжидания(string ответ, string ошибка)
        {
            try
            {
                ТекущийЭлемент.ОбновитьСтатусНоваяСтатья();
            }
            catch { }
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }



        public Статьи ТекущийЭлемент { get; set; }

        public bool РежимОжидания { get; set; }

        public List<Статьи> СписокДанных { get; set; }

        public ObservableCollection<Статьи> Список { get; set; }


        /// <summary>
        /// Starts busy and in waiting mode with an empty Список, then loads on a thread-pool task
        /// so the constructor returns before any data arrives.
        /// </summary>
        public НовостиViewModel()
        {

            ПроцедураОбновить = Обновить;
            IsBusy = true;
            РежимОжидания = true;
            OnPropertyChanged("РежимОжидания");
            Список = new ObservableCollection<Статьи>();
            Task.Run(() =>
            {
                ОбновитьДанные();
                
            });
            
        }

        public void Обновить()
        {


            СтатьиWEB см = new СтатьиWEB();
            см.ОтветСтатьиДата += ОтветНаОбновить;
            // ДатаСвязи is null on the first call and afterwards holds the date from the latest
            // response.
            см.ПолучитьНовости(ДатаСвязи);
            
        }

        /// <summary>
        /// While СписокДанных is null or empty, the response is copied into both lists and Список
        /// is replaced, which is why "Список" is raised below. Later responses merge by Id: an
        /// unknown Id is appended to both lists, and a known one refills the existing object
        /// through Заполнить so bound instances stay the same. For example, holding Ids 1 and 2, a
        /// response of 2 and 3 refills 2 and appends 3.
        /// </summary>
        public void ОтветНаОбновить(List<Статьи> ответ, string ошибка, string Дата)
        {
            Счетчик = 0;
            ДатаСвязи = Дата;
            if (СписокДанных == null || СписокДанных.Count == 0)
            {
                СписокДанных = new List<Статьи>( ответ);
                Список = new ObservableCollection<Статьи>( СписокДанных);
            }
            else
            {
                foreach (var ст in ответ)
                {
                    var ст1 = СписокДанных.Find(p => p.Id == ст.Id);
                    if (ст1 == null)
                    {
                        СписокДанных.Add(ст);
                        Список.Add(ст);
                    }
                    else ст1.Заполнить(ст);


                }

            }

            OnPropertyChanged("Список");
            РежимОжидания = false;
            OnPropertyChanged("РежимОжидания");
            IsBusy = false;
            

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
        /// "Создать" pushes a СтатьяPage bound to ТекущийЭлемент without hooking СбросОжидания. Any
        /// other parameter than the two handled strings does nothing.
        /// </summary>
        private void НажатиеМеню(object параметр)
        {
            if ((параметр as string) == "Создать")
            {
                СтатьяPage стр = new СтатьяPage();
                (стр.BindingContext as СтатьяViewModel).Item = ТекущийЭлемент;
                Navigation.PushAsync(стр);
            }
            
            else if ((параметр as string) == "Обновить")
            {
                // Raises the refresh counter and shows the waiting indicator; this branch does not
                // call Обновить itself, the refresh loop does on its next tick.
                СчетчикОбновления = 10000;
                РежимОжидания = true;
                OnPropertyChanged("РежимОжидания");
            }

        }


    }
}

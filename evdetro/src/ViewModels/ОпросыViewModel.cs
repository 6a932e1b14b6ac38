/*
 * Lists surveys loaded from ОпросWEB on a worker thread started by the constructor, and tracks
 * which one the user picked. The base class calls Обновить through ПроцедураОбновить; the answer
 * replaces the whole list and turns off the waiting indicator. The "Обновить" menu command sets
 * the base refresh counter and turns waiting back on.
 */
using evdetro.Data;
using evdetro.Models;
using KlientDB;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms;
using evdetro.Views;
using System.Threading.Tasks;
using KlientDB.API;

namespace evdetro.ViewModels
{
    public class ОпросыViewModel : BaseViewModelСписок
    {
        public Thread ОбновлениеДанные;
        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }
        public ОпросыViewModel()
        {
            ПроцедураОбновить = Обновить;
            РежимОжидания = true;
            OnPropertyChanged("РежимОжидания");
            Список = new ObservableCollection<Опрос>();
            Task.Run(() => { ОбновитьДанные(); });
        }

        private Опрос выбранныйСотрудник;

        public Опрос ВыбранныйСотрудник
        {

            get
            {
                return выбранныйСотрудник;
            }
            // A tap marks the survey as current and highlighted, then sets the property back to
            // null. That nested call takes the else branch and notifies, so the list selection
            // clears while ТекущийЭлемент keeps the survey.
            set
            {
                if (value != null)
                {
                    var ТекущийЭлемент = this.ТекущийЭлемент;
                    // Tapping the current survey again does not call ОткрытьКарточку a second
                    // time; the previous survey loses its highlight only when a different one is
                    // chosen.
                    if (ТекущийЭлемент != value)
                    {
                        if (ТекущийЭлемент != null)
                        {
                            ТекущийЭлемент.Выделен = false;
                        }
                        this.ТекущийЭлемент = value;
                        ОткрытьКарточку();
                    }
                    выбранныйСотрудник = value;
                    ВыбранныйСотрудник.Выделен = true;
                    ВыбранныйСотрудник = null;
                }
                else
                {
                    выбранныйСотрудник = value;
                    OnPropertyChanged("ВыбранныйСотрудник");
                }
            }
        }
        internal void ОткрытьКарточку()
        {
        }
        public Опрос ТекущийЭлемент { get; set; }

        public bool РежимОжидания { get; set; }
        public ObservableCollection<Опрос> Список { get; set; }

        public void Обновить()
        {
            ОпросWEB СтатьиДанные = new ОпросWEB();
            СтатьиДанные.ОтветОпросы += ОтветНаОбновить;
            СтатьиДанные.ПолучитьСписокОпросов();
        }

        public void ОтветНаОбновить(System.Collections.Generic.List<Опрос> ответ, string ошибка)
        {
            // The list is replaced as a whole rather than merged, so every earlier entry,
            // including its highlight, is dropped.
            Список = new ObservableCollection<Опрос>(ответ);
            OnPropertyChanged("Список");

            РежимОжидания = false;
            OnPropertyChanged("РежимОжидания");
        }
        private Command onМеню;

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

        void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Обновить")
            {

                // Sets the base class refresh counter to 10000 and shows the waiting indicator
                // until ОтветНаОбновить clears it.
                СчетчикОбновления = 10000;
                РежимОжидания = true;
                OnPropertyChanged("РежимОжидания");
            }
        }
    }
}

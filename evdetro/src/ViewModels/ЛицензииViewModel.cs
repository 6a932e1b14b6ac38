/*
 * Lists licenses and lets one be viewed or deleted. The constructor marks the view busy and asks
 * ЛицензииWEB.UpDate for the list, which ОтветНаОбновить loads into Список. Tapping a row opens a
 * license panel for ВыбранноеСообщение. "УдалитьЛицензию" closes the panel and sends a delete, and
 * ПолучитьРезультатУдаления removes the row once it succeeds. Выход closes an open panel before
 * leaving.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB;
using KlientDB.API;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Лицензии = evdetro.Data.Лицензии;
using ConstantSQLite = evdetro.Models.ConstantSQLite;

namespace evdetro.ViewModels
{
    public class ЛицензииViewModel : BaseViewModel
    {
        public event ЛицензииWEB<Лицензии>.СобытиеЛицензии0 ОтветСотрудник;
        public Стиль СтильДанные
        {
            get
            {
                return Стиль.СтильСервиса;
            }
        }

        public ObservableCollection<Лицензии> Список { get; set; }


        private Лицензии selectedMessage;
        public Лицензии ВыбранноеСообщение { get; set; }
        /// <summary>
        /// The limit is read from ConstantSQLite on every get. For example, 3 rows and a stored
        /// value of 10 give "Количество лицензий: 3 из 10". The getter relies on Список, which the
        /// constructor sets.
        /// </summary>
        public string КоличествоЛицензий
        {
            get
            {
                ConstantSQLite consts = new ConstantSQLite();

                return "Количество лицензий: "+Список.Count.ToString()+" из "+ consts.Получить("КоличествоЛицензий");

            }
        }
        public System.Threading.Thread Поток0 { get; set; }

        public bool РежимВыбора { get; set; }

        public bool ПоказыватьЛицензию { get; set; }
        public Лицензии SelectedMessage
        {
            get { return selectedMessage; }
            set
            {
                // The tapped row is moved to ВыбранноеСообщение and the field is cleared, so the
                // same row can be tapped again. The last notification tells the view that the
                // selection is now null.
                SetProperty(ref selectedMessage, value, nameof(SelectedMessage));
                if (selectedMessage != null)
                {
                    ВыбранноеСообщение = selectedMessage;
                    selectedMessage = null;
                    ПоказыватьЛицензию = true;
                    OnPropertyChanged("ПоказыватьЛицензию");
                    OnPropertyChanged("ВыбранноеСообщение");
                    OnPropertyChanged(nameof(SelectedMessage));
                }
            }
        }

        Command onМеню;
        public ICommand OnМеню
        {
            get { return onМеню ?? (onМеню = new Command(НажатиеМеню)); }
        }
        private void НажатиеМеню(object параметр)
        {
            if (параметр as string == "ЗакрытьЛицензию")
            {
                ПоказыватьЛицензию = false;
                OnPropertyChanged("ПоказыватьЛицензию");
            }

            if(параметр as string == "УдалитьЛицензию")
            {
                ПоказыватьЛицензию = false;
                OnPropertyChanged("ПоказыватьЛицензию");
                IsBusy = true; 
                ЛицензииWEB вебОбъект = new ЛицензииWEB();
                вебОбъект.Ответ += ПолучитьРезультатУдаления;
                вебОбъект.Удалить(ВыбранноеСообщение);
            }
        }

        private void ПолучитьРезультатУдаления(string ответ, string ошибка)
        {

            // Only a successful delete removes the row and refreshes the count; IsBusy is cleared
            // in either case.
            if (ошибка == "")
            {
                Список.Remove(ВыбранноеСообщение);

                OnPropertyChanged("КоличествоЛицензий");
            }
            IsBusy = false;
            
        }

        public ЛицензииViewModel()
        {
            IsBusy = true;
            Список = new ObservableCollection<Лицензии>();
            ЛицензииWEB вебОбъект = new ЛицензииWEB();
            вебОбъект.СобытиеЛицензии += ОтветНаОбновить;
            вебОбъект.UpDate();

        }

        public void ОтветНаОбновить(List<Лицензии> ответ, string ошибка)
        {
            if (ошибка == "")
            {
                // The collection is replaced rather than filled, so the view needs the Список
                // notification to rebind.
                Список = new ObservableCollection<Лицензии>(ответ);
                OnPropertyChanged("Список");
                IsBusy = false;
                OnPropertyChanged("КоличествоЛицензий");
            }
        }

        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        public new void Выход()
        {
            // The first exit press only closes an open license panel; the next press leaves.
            if (ПоказыватьЛицензию)
            {
                ПоказыватьЛицензию = false;
                OnPropertyChanged("ПоказыватьЛицензию");
                return;
            }
            base.Выход();
        }

    }
}

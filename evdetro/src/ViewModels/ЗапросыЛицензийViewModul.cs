/*
 * Shows license requests from a web service and lets the user open one, request a new license by
 * name or revoke the selected one. The menu command takes a string and toggles the overlay flags
 * ПоказыватьЛицензию, НоваяЛицензия and ПоказатьОшибку, announcing each by name. Each call goes
 * out through a fresh ЗапросыЛицензийWEB, and replies come back through its events to the handlers
 * below. A successful new request reloads the whole list through Обновить.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Шифрование0;
using Xamarin.Essentials;
using Xamarin.Forms;
using ЗапросыЛицензий = evdetro.Data.ЗапросыЛицензий;

namespace evdetro.ViewModels
{
    public class ЗапросыЛицензийViewModul : BaseViewModel
    {

        private evdetro.Data.ЗапросыЛицензий selectedMessage;
        public Стиль СтильДанные
        {
            get
            {
                return Стиль.СтильСервиса;
            }
        }


        public ObservableCollection<ЗапросыЛицензий> Список { get; set; }
        public ЗапросыЛицензий ВыбранноеСообщение { get; set; }


        /// <summary>
        /// Built on each read from the list size and the stored constant "КоличествоЛицензий". With
        /// 3 requests and a stored 5, it reads "Количество лицензий: 3 из 5". It is re-announced
        /// after each list change.
        /// </summary>
        public string КоличествоЛицензий
        {
            get
            {
                var Константа = new ConstantSQLite();
                return $"Количество лицензий: {Список.Count.ToString()} из {Константа.Получить("КоличествоЛицензий")}";
            }
        }


        public Thread Поток0 { get; set; }

        public bool РежимВыбора { get; set; }
        public bool ПоказыватьЛицензию { get; set; }
        public bool НоваяЛицензия { get; set; }
        public bool ПоказатьОшибку { get; set; }

        public ЗапросыЛицензий SelectedMessage
        {
            get { return selectedMessage; }
            set
            {
                // The chosen item is copied to ВыбранноеСообщение and the backing field is
                // cleared, so the list selection resets and the same request can be opened again.
                SetProperty(ref selectedMessage, value);
                if (selectedMessage != null)
                {
                    ВыбранноеСообщение = selectedMessage;
                    selectedMessage = null;
                    ПоказыватьЛицензию = true;
                    OnPropertyChanged(nameof(ПоказыватьЛицензию));
                    OnPropertyChanged(nameof(ВыбранноеСообщение));
                    OnPropertyChanged(nameof(SelectedMessage));
                }


            }
        }

        ICommand onМеню;
        public ICommand OnМеню
        {
            get
            {
                return onМеню ?? (onМеню = new Command(НажатиеМеню));
            }
        }
        /// <summary>
        /// The branches are separate ifs but compare against distinct strings, so at most one runs;
        /// an unknown or non-string parameter does nothing.
        /// </summary>
        void НажатиеМеню(object параметр)
        {
            if ((параметр as string) == "ЗакрытьЛицензию")
            {
                ПоказыватьЛицензию = false;
                OnPropertyChanged(nameof(ПоказыватьЛицензию));
            }
            if ((параметр as string) == "ОтменитьЗапросЛицензию")
            {

                НоваяЛицензия = false;
                OnPropertyChanged(nameof(НоваяЛицензия));
            }

            if ((параметр as string) == "ЗакрытьОшибку")
            {

                ПоказатьОшибку = false;
                OnPropertyChanged(nameof(ПоказатьОшибку));
            }

            if ((параметр as string) == "ДобавитьЗапросЛицензии")
            {

                // A fresh request object backs the entry form; ЗапроситьЛицензию later sends its
                // Наименование.
                НоваяЛицензия = true;
                ВыбранноеСообщение = new evdetro.Data.ЗапросыЛицензий();
                OnPropertyChanged(nameof(НоваяЛицензия));
                OnPropertyChanged(nameof(ВыбранноеСообщение));
            }            if ((параметр as string) == "УдалитьЛицензию")
            {
                // The card closes, and IsBusy stays raised until ПолучитьРезультатУдаления
                // answers.
                ПоказыватьЛицензию = false;
                OnPropertyChanged(nameof(ПоказыватьЛицензию));
                IsBusy = true;

                var ЗапросыЛицензийWEB1 = new ЗапросыЛицензийWEB();
                ЗапросыЛицензийWEB1.Ответ += ПолучитьРезультатУдаления;
                ЗапросыЛицензийWEB1.Отозвать(ВыбранноеСообщение.Id);

            }            if ((параметр as string) == "ЗапроситьЛицензию")
            {

                var ЗапросыЛицензийWEB = new ЗапросыЛицензийWEB();
                ЗапросыЛицензийWEB.СобытиеЛицензия += ОтветНаЗапрос;
                ЗапросыЛицензийWEB.ЗапросЛицензии(ВыбранноеСообщение.Наименование);

            }
        }

        private void ОтветНаЗапрос(KlientDB.ЗапросыЛицензий ответ, string ошибка)
        {

            // Only an empty string counts as success; a null error also takes this branch.
            if (ошибка != "")
            {
                ТекстОшибки = ошибка;
                ПоказатьОшибку = true;
                OnPropertyChanged(nameof(ТекстОшибки));
                OnPropertyChanged(nameof(ПоказатьОшибку));
            }
            else
            {
                Обновить();
                НоваяЛицензия = false;
                OnPropertyChanged(nameof(НоваяЛицензия));
                // The as cast gives null when the reply is not an evdetro.Data.ЗапросыЛицензий.
                ВыбранноеСообщение = ответ as ЗапросыЛицензий;
                OnPropertyChanged(nameof(ВыбранноеСообщение));
                ПоказыватьЛицензию = true;
                OnPropertyChanged(nameof(ПоказыватьЛицензию));
            }
        }

        private void ПолучитьРезультатУдаления(string ответ, string ошибка)
        {
            if (ошибка == "")
            {
                // Removes the listed request with the revoked one's Id: after a new request the card
                // shows the server's reply, not the listed item.
                Список.Remove(Список.FirstOrDefault(з => з.Id == ВыбранноеСообщение.Id));
                OnPropertyChanged(nameof(КоличествоЛицензий));
            }
            // Busy is cleared after every reply; on an error the list is left unchanged and
            // nothing is shown.
            IsBusy = false;
        }

        public ЗапросыЛицензийViewModul()
        {
            // The page stays busy until the first successful list reply.
            IsBusy = true;
            Список = new ObservableCollection<ЗапросыЛицензий>();

            Обновить();
        }
        public void Обновить()
        {
            var ЗапросыЛицензийWEB = new ЗапросыЛицензийWEB();
            ЗапросыЛицензийWEB.СобытиеЛицензии += ОтветНаОбновить;
            ЗапросыЛицензийWEB.UpDate();
        }
        public void ОтветНаОбновить(List<evdetro.Data.ЗапросыЛицензий> ответ, string ошибка)
        {
            // On an error the list is kept and IsBusy stays raised; Выход clears it on the next
            // press.
            if (ошибка == "")
            {
                Список = new ObservableCollection<evdetro.Data.ЗапросыЛицензий>(ответ);
                OnPropertyChanged("Список");
                IsBusy = false;
                OnPropertyChanged(nameof(КоличествоЛицензий));
            }
        }
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        /// <summary>
        /// Each call undoes one layer. After ClicKey, it first drops the busy state, then closes an
        /// open card, and only when neither is showing passes to the base exit.
        /// </summary>
        public void Выход()
        {
            evdetro.Services.SQLiteBase.ClicKey();
            if (IsBusy)
            {
                IsBusy = false;
            }
            else
            if (ПоказыватьЛицензию)
            {
                ПоказыватьЛицензию = false;
                OnPropertyChanged(nameof(ПоказыватьЛицензию));
            }
            else
            {
                base.Выход();
            }

        }

    }
}

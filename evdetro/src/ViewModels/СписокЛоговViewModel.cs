/*
 * Shows Логи records from the local ЛогиSQLite store and lets the user reload or clear them. The
 * constructor reads the records on a background task. The resulting list is copied into СписокДата
 * and Список on the main thread, where the change is raised and busy is cleared.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class СписокЛоговViewModel : BaseViewModel
    {
        public ObservableCollection<Логи> Список { get; set; }
        public List<Логи> СписокДата { get; set; }
        public СписокЛоговViewModel()
        {
            IsBusy = true;
            Task.Run(() => Обновить());
        }
        public  void Обновить()
        {
            ЛогиSQLite sql = new ЛогиSQLite();
            List<Логи> данные = new List<Логи>(sql.GetItems());
            Device.BeginInvokeOnMainThread(() =>
            {
                СписокДата = данные;
                Список = new ObservableCollection<Логи>(СписокДата);

                OnPropertyChanged("Список");
                IsBusy = false;
            });
        }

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
        /// "Очистить" deletes every record and re-reads the store on the calling thread, so the
        /// list shows whatever remains. "Обновить" sets busy and calls Обновить directly, which
        /// still posts its result to the main thread.
        /// </summary>
        private void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Очистить")
            {
                ЛогиSQLite sql = new ЛогиSQLite();
                sql.DeleteItems();
                СписокДата = new List<Логи>(sql.GetItems());
                Список = new ObservableCollection<Логи>(СписокДата);
                OnPropertyChanged("Список");
            }
            else if (параметр as string == "Обновить")
            {
                IsBusy = true;
                Обновить();
            }
        }

        #endregion

    }


}

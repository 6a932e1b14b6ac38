/*
 * Base view model that raises property change notices through SetProperty and OnPropertyChanged.
 * It shows an error with a retry question through ВывестиОшибку, which the bound question panel
 * reads through ПоказыватьВопрос, ТекстОшибки and ТекстВопроса. It also runs the exit path. Выход
 * goes to Выход0, which can first be vetoed by ПередВыходом. It then raises ВозвратНаГлавную and
 * ends in ЗакрытьФорму, which picks one of three ways to close the page. Navigation always comes
 * from the application's current main page, not from the page this model is bound to.
 */
using evdetro.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Шифрование0;
using evdetro.Models;
namespace evdetro.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public Событие ЗакрытьФормуМодально;
        public bool СчетчикСтоп { get; set; }
        public bool РежимМодальноеОкно { get; set; }
        public string ПараметрыЗапроса = "";
        /// <summary>
        /// Reading this while tcs is still null throws a NullReferenceException. Set
        /// РежимОжиданияРезультата to true first, so that a source exists.
        /// </summary>
        public Task PageClosedTask { get { return tcs.Task; }  }
        public TaskCompletionSource<bool> tcs { get; set; }
        private bool режимОжиданияРезультата;
        public bool РежимОжиданияРезультата
        {
            get => режимОжиданияРезультата; 
            // Each set to true replaces tcs with a new source, so any task handed out earlier is
            // no longer the one PageClosedTask returns. A set to false keeps the current source.
            set 
            {
                режимОжиданияРезультата = value;
                if (режимОжиданияРезультата)
                    tcs = new TaskCompletionSource<bool>();
            }
        }
        public Стиль СтильДанные => Стиль.СтильСервиса;
        public bool ЭтоДизайн => Стиль.РежимДизайна;

        public event Событие ВозвратНаГлавную;
        public INavigation Navigation => Application.Current.MainPage.Navigation;
        /// <summary>
        /// Resolved from DependencyService on every read, not cached.
        /// </summary>
        public IDataStore<Models.Item> DataStore => DependencyService.Get<IDataStore<Models.Item>>();
        bool isBusy = false;
        public bool ПоказатьОшибку { get; set; }
        public bool ЭтоВопроса { get; set; }
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        string title = string.Empty;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        public void OnВозвратНаГлавную(string ответ, string ошибка)
        {
            isBusy = false;
            ВозвратНаГлавную?.Invoke(ответ, ошибка);
        }
        /// <summary>
        /// Returns false and does nothing when the new value equals the stored one under the
        /// default comparer. Otherwise it stores the value, runs onChanged and then raises the
        /// notice for the calling property's name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool ПоказыватьВопрос { get; set; }
        /// <summary>
        /// Кнопки "Нет" и "Да" вопроса страницы; страницы со своим ответом (фильтр по объекту) задают свои.
        /// </summary>
        Command onЗакрытьВопрос, onПрименитьВопрос;
        public ICommand OnЗакрытьВопрос => onЗакрытьВопрос ??= new Command(СкрытьВопрос);
        public ICommand OnПрименитьВопрос => onПрименитьВопрос ??= new Command(СкрытьВопрос);
        void СкрытьВопрос()
        {
            ПоказыватьВопрос = false;
            OnPropertyChanged("ПоказыватьВопрос");
        }
        public string ВидОшибки { get; set; }
        public string ТекстВопроса { get; set; }
        public string ТекстОшибки { get; set; }
        public string ТекстПредупреждения { get; set; }
        /// <summary>
        /// An empty message only records видОшибки and returns false, so callers can branch on the
        /// result. A null message throws at IndexOf. Any text containing "ConnectFailure" is
        /// replaced by a fixed connection-failure text. Other text is shown as it is. Both branches
        /// set a retry question.
        /// </summary>
        public bool ВывестиОшибку(string ошибка, string видОшибки)
        {
            ВидОшибки = видОшибки;
            if (ошибка != "")
            {
                IsBusy = false;
                if (ошибка.IndexOf("ConnectFailure") >= 0)
                {
                    ТекстВопроса = "Повторить попытку соединение?";
                    ТекстОшибки = "Сбой при соединение!!!";
                }
                else
                {
                    ТекстОшибки = ошибка;
                    ТекстВопроса = "Повторить соединение?";
                }
                ПоказыватьВопрос = true;
                // These texts are plain auto-properties, so the notices must be raised by hand for
                // the bindings to update.
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ТекстВопроса");
                OnPropertyChanged("ПоказыватьВопрос");
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Derived models override this and return false to cancel an exit. Выход0 skips it when
        /// БезКонтроля is true.
        /// </summary>
        public virtual async Task<bool> ПередВыходом()
        {
            return true;
        }

        public Command onВыход;
        /// <summary>
        /// The command is created once and cached in the public onВыход field, which a derived
        /// class can reuse.
        /// </summary>
        public ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        public async void Выход()
        {
            Выход0(false);
        }
        public async void Выход0(bool БезКонтроля = false)
        {
            evdetro.Services.SQLiteBase.ClicKey();
            // While busy, an exit press only clears IsBusy and stops. A second press then runs the
            // full exit.
            if (IsBusy)
            {
                IsBusy = false;
                return;
            }
            if (!БезКонтроля)
            {
                if (!await ПередВыходом())
                    return;
            }
            StartViewModel.СчетчикПотока = 1000;
            KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений = 1000;
            // Raises ВозвратНаГлавную with empty answer and error before the page is closed.
            OnВозвратНаГлавную("", "");
            ЗакрытьФорму();
        }

        public void ЗакрытьФорму()
        {
            // A subscribed ЗакрытьФормуМодально takes over the closing. Otherwise a page in
            // modal-window mode is left open here. Any other page is popped from the navigation
            // stack.
            СчетчикСтоп = true;
            if (ЗакрытьФормуМодально!=null)
            {
                ЗакрытьФормуМодально("", "");
                return;
            }
            if (РежимМодальноеОкно)
                return;
            try
            {
                // PopAsync is not awaited, so the catch only sees exceptions thrown before it
                // returns its task. In that case the modal stack is popped instead.
                Navigation.PopAsync();
            }
            catch
            {
                Navigation.PopModalAsync();
            }
        }
    }
}

/*
 * Runs the start screen. It shows one of several panels by setting ТекущаяСтраница, fills the list
 * of saved connections from the shared local database, and builds a numeric code from on-screen
 * keypad commands. Choosing a service goes through ПодключитьСервис, which saves the chosen ids
 * and requests the service style through the ConnectSQLite Ответ event. ОтветСтильПодключения then
 * opens ПодтверждениеPage on the main thread, and that page's ВозвратНаГлавную event reloads the
 * list and panel. IsBusy is the shared guard that drops overlapping requests, and the constructor
 * also starts one static background thread that forces garbage collection.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Services;
using Xamarin.Forms;
using SQLite;
using evdetro.Views;
using evdetro.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Xamarin.Essentials;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Values run from 0 without gaps, so they can be cast to and from page indices.
    /// </summary>
    public enum СтраницыНастроек
    {
        СтраницаВхода = 0,
        НастройкаСтраниц = 1,
        Каталог = 2,
        Меню = 3,
        Карточка = 4,
        Корзина = 5
    }


    public enum СтраницыКомпонентов
    {
        Основа = 0,
        Текст = 1,
        НастройкаКаталога = 2,
        НастройкаМеню = 3
    }

    /// <summary>
    /// Страница1 is 0, so the number in each name is one more than its value.
    /// </summary>
    public enum СтраницыПанели
    {
        Страница1 = 0,
        Страница2 = 1,
        Страница3 = 2,
        Страница4 = 3,
        Страница5 = 4,
        Страница6 = 5
    }

    public enum ТипыГрадиентов
    {
        Вертикаль = 0,
        ВертикальЦентр = 1,
        Горизонт = 2,
        ГоризонЦентр = 3,
        НаискосокВерхНиз = 4,
        НаискосокНизВерх = 5,
        Радиальный = 6
    }

    public enum ПолеВыбораЦвета
    {
        СтраницаВходаФон = 0,
        СтраницаВходаЗаголовок = 1,
        КнопкаФон = 2,
        КнопкаТекст = 3,
        ОбщаяФон = 4,
        Корзина = 5
    }

    /// <summary>
    /// Стартовая страница: подключение по коду (страница подключения к системе, ConnectPage) или
    /// выбор из списка сохраненных подключений, затем страница входа в сервис (ПодтверждениеPage).
    /// </summary>
    public class StartViewModel : BaseViewModel
    {
        /// <summary>
        /// ИД сервиса, к которому приложение подключается само ("" - сервис выбирает пользователь).
        /// </summary>
        public static string ИДПодключения = "";
        public static bool РежимДизайна => Стиль.РежимДизайна;
        /// <summary>
        /// Счетчик потока сборки мусора: растет каждые 100 мс, выше 600 запускается сборка.
        /// Установка 1000 или 4000 запускает сборку на следующем проходе.
        /// </summary>
        public static int СчетчикПотока;
        /// <summary>
        /// Static, so it is shared by all instances; the null check in ЗапуститьСборщикМусора
        /// reuses an existing thread rather than starting another.
        /// </summary>
        static Thread ПотокСборкиМусора;

        public INotificationManager notificationManager;

        public string ИмяКомплекса => App.ИМЯПРОДУКТА;
        public string ВЕРСИЯ => App.getVersion();
        public Картинка ЛоготипЦвет => Images.КартинкиРесурсы.ЛогоДизайнЦвет;

        private string текущаяСтраница;
        /// <summary>
        /// Holds the panel name the view switches on: "СтраницаЛичная", "Страница1" (welcome),
        /// "Страница2" (keypad) or "Страница3" (saved list).
        /// </summary>
        public string ТекущаяСтраница
        {
            get { return текущаяСтраница; }
            set { SetProperty(ref текущаяСтраница, value); }
        }

        public ObservableCollection<ConnectParam> Items { get; set; }
        public ConnectParam ТекущийСервис { get; set; }

        /// <summary>
        /// The getter always returns null, and the change is raised before connecting, so the bound
        /// list reads null back and the same item can be tapped again.
        /// </summary>
        public object SelectСервис
        {
            get { return null; }
            set
            {
                OnPropertyChanged("SelectСервис");
                if (value is ConnectParam сервис)
                    ПодключитьСервис(сервис);
            }
        }

        /// <summary>
        /// ЕстьОшибка and Код are plain auto-properties, so every write to them is followed by an
        /// explicit OnPropertyChanged.
        /// </summary>
        public bool ЕстьОшибка { get; set; }
        public string Код { get; set; }

        public StartViewModel()
        {
            ЗапуститьСборщикМусора();
            // The list must be filled first, because ОпределитьСтраницу reads Items.Count to
            // choose between the list and the welcome panel.
            ЗаполнитьСписок();
            ОпределитьСтраницу();
            // "ConnectList" only reloads the list, while "StartView" also chooses the panel again.
            MessagingCenter.Subscribe<BaseViewModel>(this, "ConnectList", sender => ЗаполнитьСписок());
            MessagingCenter.Subscribe<BaseViewModel>(this, "StartView", sender =>
            {
                ЗаполнитьСписок();
                ОпределитьСтраницу();
            });
        }

        static void ЗапуститьСборщикМусора()
        {
            if (ПотокСборкиМусора != null)
                return;
            ПотокСборкиМусора = new Thread(() =>
            {
                // The loop never ends, so with a 100 ms sleep the counter passes 600 after about
                // 601 ticks, roughly a minute, then collects and restarts from 0.
                while (true)
                {
                    СчетчикПотока++;
                    if (СчетчикПотока > 600)
                    {
                        GC.Collect();
                        СчетчикПотока = 0;
                    }
                    Thread.Sleep(100);
                }
            });
            // As a background thread, the endless loop does not keep the process alive on exit.
            ПотокСборкиМусора.IsBackground = true;
            ПотокСборкиМусора.Start();
        }

        /// <summary>
        /// Сохраненные подключения из общей базы.
        /// </summary>
        void ЗаполнитьСписок()
        {
            // Items is replaced with a new collection rather than cleared, which is why "Items" is
            // raised afterwards.
            Items = new ObservableCollection<ConnectParam>(new ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database).GetItems());
            var ИДТекущего = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase0.database).Получить("ИДТекущегоПодключения", null);
            // Null when no id was saved or the saved connection is gone; OnCurrentService then
            // does nothing, because ПодключитьСервис returns on null.
            ТекущийСервис = Items.FirstOrDefault(x => x.Id == ИДТекущего);
            OnPropertyChanged("Items");
            OnPropertyChanged("ТекущийСервис");
        }

        /// <summary>
        /// Сервис задан в приложении - страница с логотипом и подключение к нему;
        /// иначе список сохраненных подключений, а без них - приветствие с вариантами подключения.
        /// </summary>
        void ОпределитьСтраницу()
        {
            if (ИДПодключения != "")
            {
                ТекущаяСтраница = "СтраницаЛичная";
                ПодключениеСервисаИД(ИДПодключения);
            }
            else if (Items.Count > 0)
                ТекущаяСтраница = "Страница3";
            else
                ТекущаяСтраница = "Страница1";
        }

        Command onВводКода;
        public ICommand OnВводКода => onВводКода ??= new Command(ВводКода);
        void ВводКода()
        {
            Код = "";
            ЕстьОшибка = false;
            OnPropertyChanged("Код");
            OnPropertyChanged("ЕстьОшибка");
            // The code and error are reset before the keypad panel is shown, so a previous
            // attempt's digits and message do not carry over.
            ТекущаяСтраница = "Страница2";
        }

        Command onДобавитьСервис;
        public ICommand OnДобавитьСервис => onДобавитьСервис ??= new Command(() => ОткрытьПодключение(new ConnectViewModel()));

        /// <summary>
        /// Страница подключения к системе (ConnectViewModel): код, сервер лицензий или ручной ввод.
        /// </summary>
        void ОткрытьПодключение(ConnectViewModel подключение)
        {
            Navigation.PushAsync(new ConnectPage(подключение));
        }

        Command onМеню;
        public ICommand OnМеню => onМеню ??= new Command(НажатиеМеню);
        void НажатиеМеню(object параметр)
        {
            // The CommandParameter picks the action: "Логи" opens the log list, "Список" shows the
            // saved-list panel, and any other value is ignored.
            if ((параметр as string) == "Логи")
                Navigation.PushAsync(new СписокЛоговPage());
            else if ((параметр as string) == "Список")
                ТекущаяСтраница = "Страница3";
        }

        Command onCurrentService;
        public ICommand OnCurrentService => onCurrentService ??= new Command(() => ПодключитьСервис(ТекущийСервис));

        Command onОПрограмме;
        public ICommand OnОПрограмме => onОПрограмме ??= new Command(() => Navigation.PushAsync(new LoginPage()));

        void НажатиеКлавиши(string Клавиша)
        {
            // Код starts as null, and null plus "5" gives "5" in C#; later presses append, so "12"
            // plus "3" becomes "123".
            Код = Код + Клавиша;
            OnPropertyChanged("Код");
        }
        Command onClick0, onClick1, onClick2, onClick3, onClick4, onClick5, onClick6, onClick7, onClick8, onClick9, onClickС, onClickClose, onClickOK;
        public ICommand OnClick0 => onClick0 ??= new Command(() => НажатиеКлавиши("0"));
        public ICommand OnClick1 => onClick1 ??= new Command(() => НажатиеКлавиши("1"));
        public ICommand OnClick2 => onClick2 ??= new Command(() => НажатиеКлавиши("2"));
        public ICommand OnClick3 => onClick3 ??= new Command(() => НажатиеКлавиши("3"));
        public ICommand OnClick4 => onClick4 ??= new Command(() => НажатиеКлавиши("4"));
        public ICommand OnClick5 => onClick5 ??= new Command(() => НажатиеКлавиши("5"));
        public ICommand OnClick6 => onClick6 ??= new Command(() => НажатиеКлавиши("6"));
        public ICommand OnClick7 => onClick7 ??= new Command(() => НажатиеКлавиши("7"));
        public ICommand OnClick8 => onClick8 ??= new Command(() => НажатиеКлавиши("8"));
        public ICommand OnClick9 => onClick9 ??= new Command(() => НажатиеКлавиши("9"));
        public ICommand OnClickС => onClickС ??= new Command(() =>
        {
            Код = "";
            OnPropertyChanged("Код");
        });
        /// <summary>
        /// Close returns to whatever panel ОпределитьСтраницу picks, for example the list when
        /// saved connections exist.
        /// </summary>
        public ICommand OnClickClose => onClickClose ??= new Command(ОпределитьСтраницу);
        /// <summary>
        /// The typed code is handed to the connect page as Kod without any checks here.
        /// </summary>
        public ICommand OnClickOK => onClickOK ??= new Command(() => ОткрытьПодключение(new ConnectViewModel { Kod = Код }));

        /// <summary>
        /// Параметры сервиса по его ИД, затем его оформление и страница входа в сервис.
        /// </summary>
        void ПодключениеСервисаИД(string ИД)
        {
            // A second call while a request is pending is dropped; the reply arrives through the
            // Ответ event in ОтветНаПодключениеСервиса.
            if (IsBusy)
                return;
            IsBusy = true;
            var t = new ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
            t.Ответ += ОтветНаПодключениеСервиса;
            t.ПолучитьПараметрыСоединенияПоИД(ИД);
        }

        private void ОтветНаПодключениеСервиса(string message, string error)
        {
            // An empty error string means success; on failure the error panel state is set and
            // IsBusy is released so the user can retry.
            if (error != "")
            {
                ЕстьОшибка = true;
                ТекстОшибки = "ОШИБКА\n" + error;
                OnPropertyChanged("ЕстьОшибка");
                OnPropertyChanged("ТекстОшибки");
                IsBusy = false;
                return;
            }
            // IsBusy must be cleared before calling ПодключитьСервис, because that method returns
            // at once while IsBusy is true.
            IsBusy = false;
            ПодключитьСервис(new ConnectParam(KlientDB.API.SQLiteBase.DataBase0.database, message));
        }

        void ПодключитьСервис(ConnectParam сервис)
        {
            if (сервис == null || IsBusy)
                return;
            IsBusy = true;
            ТекущийСервис = сервис;
            // The previously selected service's database and style are reset to null before the
            // new service's style is requested.
            KlientDB.API.SQLiteBase.dataBase = null;
            Стиль.СтильСервиса = null;
            var z = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
            // The saved connection id is what ЗаполнитьСписок later uses to select ТекущийСервис
            // again.
            z.SaveItem("ИДТекущегоПодключения", сервис.Id);
            z.SaveItem("ИДТекущейБазы", сервис.IDLicenzia);
            var t = new ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
            t.Ответ += ОтветСтильПодключения;
            t.ПолучитьСтильПодключения(сервис);
        }

        private void ОтветСтильПодключения(string message, string error)
        {
            // The reply is unpacked on the calling thread, while the page is built and pushed
            // inside BeginInvokeOnMainThread, since UI work must run on the main thread.
            string s = KlientDB.Темы<Картинка>.РаспаковатьДанные(message);
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var page = new ПодтверждениеPage();
                var vm = page.BindingContext as ПодтверждениеViewModel;
                vm.Инициализировать(ТекущийСервис, s);
                // The handler reloads this screen when the user comes back from the service login
                // page.
                vm.ВозвратНаГлавную += ВозвратНаГлавную0;
                Navigation.PushAsync(page);
                // IsBusy stays set until the page has been pushed, so taps made while the style is
                // loading are ignored.
                IsBusy = false;
            });
        }

        private void ВозвратНаГлавную0(string ответ, string ошибка)
        {
            // IsBusy is cleared again on return, then the list and panel are rebuilt as in the
            // "StartView" message handler.
            IsBusy = false;
            ЗаполнитьСписок();
            ОпределитьСтраницу();
        }
    }
}

/*
 * Drives the connection confirmation screen, with a Стиль that the page binds to. Theme, logo and
 * caption text are loaded from the SQLite constants store. Connecting saves the ConnectParam,
 * calls SQLiteBase.ПодключитьБазу for the connection's license database, gets or creates a client
 * id and asks the server for the style through UpDateСтиль. Server answers arrive through Ответ
 * event handlers, which switch to the main thread to refresh bindings and push the shop,
 * appearance or main settings page. In design mode a license check and key request come before a
 * login overlay, shown through Авторизация, where a user is chosen and authorized with a password.
 * State is shared through the static MainViewModel.Пользователь and Стиль.СтильСервиса, IsBusy
 * blocks repeated taps, and each page opened here clears IsBusy through its ВозвратНаГлавную
 * event.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class ПодтверждениеViewModel : BaseViewModel
    {
        private Стиль стиль;
        /// <summary>
        /// Assigning a new style also publishes it as the shared Стиль.СтильСервиса, sets
        /// StartViewModel.СчетчикПотока to 4000 and copies ПодключениеЗаголовокНадпись. Loading
        /// data into the current instance with ЗагрузитьTXT or ЗагрузитьДанные skips this setter,
        /// so the copied caption then keeps its earlier value.
        /// </summary>
        public Стиль СтильДанные
        {
            get { return стиль; }
            set
            {
                SetProperty(ref стиль, value);
                if (стиль != null)
                {
                    Стиль.СтильСервиса = стиль;
                    var s = стиль.ФормаВходаКнопка;
                    StartViewModel.СчетчикПотока = 4000;
                    ПодключениеЗаголовокНадпись = стиль.ПодключениеЗаголовокНадпись;
                }
            }
        }
        /// <summary>
        /// These two flags are constants for bindings: ЕстьШапка is always true and БезШапка always
        /// false.
        /// </summary>
        public bool ЕстьШапка
        {
            get
            {
                return true;
            }
        }
        public bool БезШапка
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// The getter has a side effect. When the flag is on, no user is current and a saved
        /// ПользовательИД is non-empty, it rebuilds the user from the stored id and name and loads
        /// the password from SecureStorage. Example: flag true, user null, stored id "7" gives a
        /// new Сотрудники with Id "7".
        /// </summary>
        public bool СохранитьПараметрыВхода
        {
            get
            {
                var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                bool Сохранение = КонстантыSQLite.ПолучитьБулево("СохранитьПараметрыВхода", false);
                if (Сохранение && MainViewModel.Пользователь == null && КонстантыSQLite.Получить("ПользовательИД", "") != "") 
                {
                    MainViewModel.Пользователь = new Сотрудники();
                    MainViewModel.Пользователь.Id = КонстантыSQLite.Получить("ПользовательИД", "");
                    MainViewModel.Пользователь.Наименование = КонстантыSQLite.Получить("ПользовательНаименование", "");
                    OnPropertyChanged("Пользователь");
                    // Waits synchronously for the stored password and uses an empty string when
                    // none is stored.
                    Пароль = SecureStorage.GetAsync("Пароль").Result ?? "";
                    OnPropertyChanged("Пароль");
                }
                return Сохранение;
            }
            // Turning the flag on stores id, name and password only when a user with a non-empty
            // Id exists; otherwise only the flag is written. Turning it off blanks all three
            // stored values.
            set
            {
                var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                КонстантыSQLite.SaveItemBool("СохранитьПараметрыВхода", value);
                if (value)
                {
                    if (Пользователь != null && Пользователь.Id != "")
                    {
                        КонстантыSQLite.SaveItem("ПользовательИД", Пользователь.Id);
                        КонстантыSQLite.SaveItem("ПользовательНаименование", Пользователь.Наименование);
                        SecureStorage.SetAsync("Пароль", Пароль ?? "");
                    }
                }
                else
                {
                    КонстантыSQLite.SaveItem("ПользовательИД","");
                    КонстантыSQLite.SaveItem("ПользовательНаименование", "");
                    SecureStorage.SetAsync("Пароль", "");
                }
            }
        }
        /// <summary>
        /// Reads the static current user, so it has no change event of its own; callers raise
        /// "Пользователь" themselves after changing MainViewModel.Пользователь.
        /// </summary>
        public Сотрудники Пользователь
        {
            get
            {
                return MainViewModel.Пользователь;
            }
        }
        /// <summary>
        /// Set from Стиль.РежимДизайна in the constructor; ЕстьМодульДизайна just mirrors it for
        /// bindings.
        /// </summary>
        public bool ЭтоДизайн { get; set; }
        public bool ЕстьМодульДизайна { get { return ЭтоДизайн; } }
        public string ПодключениеЗаголовокНадпись { get; set; }
        /// <summary>
        /// These auto-properties raise no change events; Инициализация raises them after it sets
        /// НеРежимПросмотра.
        /// </summary>
        public bool РежимПросмотра { get; set; }
        public bool НеРежимПросмотра { get; set; }
        
        /// <summary>
        /// In view mode the shared style is assigned back through the setter, which republishes it
        /// and re-copies the caption. Otherwise the current style reloads from the "ТемаСостав" and
        /// "Логотип" constants.
        /// </summary>
        public void Инициализация()
        {
            // Makes НеРежимПросмотра the inverse of РежимПросмотра, so true gives false and false
            // gives true.
            НеРежимПросмотра =! РежимПросмотра;
            if(РежимПросмотра)
            {
                СтильДанные = Стиль.СтильСервиса;
            }
            else
            {
                var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                if (СтильДанные != null)
                {
                    СтильДанные.ЗагрузитьTXT( КонстантыSQLite.Получить("ТемаСостав", null));
                    СтильДанные.ЛоготипTXT = КонстантыSQLite.Получить("Логотип", null);
                }
            }
            OnPropertyChanged("СтильДанные");
            OnPropertyChanged("ПодключениеЗаголовокНадпись");
            OnPropertyChanged("РежимПросмотра");
            OnPropertyChanged("НеРежимПросмотра");
        }

        private ConnectParam подключение;
        /// <summary>
        /// Must be set before any connect, settings or delete command runs, because those paths use
        /// its fields without a null check.
        /// </summary>
        public ConnectParam Подключение
        {
            get { return подключение; }
            set 
            { 
                SetProperty(ref подключение, value); 
            }
        }
        
        /// <summary>
        /// Clears the static current user, so each new instance starts with nobody logged in until
        /// a user is restored or chosen.
        /// </summary>
        public ПодтверждениеViewModel()
        {
            MainViewModel.Пользователь = null;
            ЭтоДизайн = Стиль.РежимДизайна;
            НеРежимПросмотра = true;            
            // Goes through the setter, so the fresh style also becomes Стиль.СтильСервиса.
            СтильДанные = new Стиль();

            // Each "UpdateInTems" message from any BaseViewModel reloads the form; the reload is
            // sent to the main thread because the message can come from another thread.
            MessagingCenter.Subscribe<BaseViewModel>(this, "UpdateInTems", (sender) =>
            {
                ОбновитьФормуФоново();
            });
        }

        private void ОбновитьФормуФоново()
        {
            // The style is bound to the page, so it is changed on the main thread.
            MainThread.BeginInvokeOnMainThread(() => 
            {
                ОбновитьФорму();
            });
        }
        /// <summary>
        /// Reloads theme data from the "ДанныеТемы" key, not the "ДанныеВходаТемы" key used for the
        /// login theme, and also reloads the logo and the connection description. The setter runs
        /// only when no style exists yet.
        /// </summary>
        private void ОбновитьФорму()
        {
            if (СтильДанные == null)
            {
                СтильДанные = new Стиль();
            }            
            var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            СтильДанные.ЗагрузитьTXT( КонстантыSQLite.Получить("ДанныеТемы", null));
            СтильДанные.ЛоготипTXT = КонстантыSQLite.Получить("Логотип", null);
            СтильДанные.ПодключениеОписаниеНадпись = КонстантыSQLite.Получить("ПодключениеОписаниеНадпись", null);

            OnPropertyChanged("СтильДанные");
            OnPropertyChanged("Логотип");
            OnPropertyChanged("ПодключениеЗаголовокНадпись");
        }

        /// <summary>
        /// Entry point used with a connection and its appearance text. Errors while parsing
        /// Оформление are swallowed, and Инициализировать0 then loads the stored "ДанныеВходаТемы"
        /// over it, so the stored login theme wins wherever both set a value.
        /// </summary>
        public void Инициализировать(ConnectParam param, string Оформление)
        {
            Подключение = param;
            try
            {
                if (СтильДанные == null)
                {
                    СтильДанные = new Стиль(Оформление);
                }
                else
                {
                    СтильДанные.ЗагрузитьДанные(Оформление);
                }               
            }
            catch 
            {
              
            }            
            Инициализировать0();
        }

        /// <summary>
        /// Returns null when there is no style or no logo text, and also when
        /// ПолучитьКартинкуИзСтроки throws, so a bad logo string shows no image.
        /// </summary>
        public ImageSource Логотип
        {
            get
            {
                try
                {
                    return СтильДанные == null ? null : СтильДанные.ЛоготипTXT == null ? null : Стиль.ПолучитьКартинкуИзСтроки(СтильДанные.ЛоготипTXT);
                }
                catch 
                {
                    return null;
                }            }
        }

        /// <summary>
        /// Creates the style from "ДанныеВходаТемы" if none exists and otherwise loads it into the
        /// current instance, then sets the logo.
        /// </summary>
        private void Инициализировать0()
        {
            var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            var s = КонстантыSQLite.Получить("ДанныеВходаТемы", null);

            if (СтильДанные == null)
            {
                СтильДанные = new Стиль(s);
            }
            else
            {
                СтильДанные.ЗагрузитьДанные(s);
            }
            СтильДанные.ЛоготипTXT = КонстантыSQLite.Получить("Логотип", null);
            // Recolors the back-button icon with the back button's text colour, so the loaded
            // theme must provide КнопкаНазад with a text colour.
            СтильДанные.Иконки.ИзменитьЦветКнопкиНазад(СтильДанные.КнопкаНазад.Текст.Цвет);
            var s1 = СтильДанные.ФормаВходаКнопка;            
            OnPropertyChanged("СтильДанные");
            OnPropertyChanged("Логотип");
            OnPropertyChanged("ПодключениеЗаголовокНадпись");
        }

        public ICommand OnБазовыеНастройки
        {
            get
            {
                // Each command is created on first read and reused, so the page always binds to
                // the same instance.
                onБазовыеНастройки = onБазовыеНастройки ?? new Command(НажатиеБазовыеНастройки);
                return onБазовыеНастройки;
            }
        }

        Command onБазовыеНастройки;

        /// <summary>
        /// Subscribes the settings handler before the request so it gets the answer. A null result
        /// from Инициализировать means no client id, and then no style request is sent.
        /// </summary>
        private void НажатиеБазовыеНастройки()
        {
            var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
           КонстантыSQLite.Ответ += ПолучитьОтветНаПодключениеКСервисуОН;
            var s = Инициализировать();
            if (s != null)
            {
               КонстантыSQLite.UpDateСтиль(s);
            }
        }

        public ICommand OnConnectНастройка
        {
            get
            {
                onConnectНастройка = onConnectНастройка ?? new Command(ПодключениеКСервисуНастройка);
                return onConnectНастройка;
            }
        }
        Command onConnectНастройка;

        public ICommand OnConnect
        {
            get
            {
                onConnect = onConnect ?? new Command(ПодключениеКСервису0);
                return onConnect;
            }
        }
        Command onConnect;

        private string пароль;
        /// <summary>
        /// Holds "Внешний вид" when a successful login should open the appearance page; a normal
        /// connect sets it to "".
        /// </summary>
        public string Режим { get; set; }


        /// <summary>
        /// With a client id and a current user, the appearance page opens at once. With no user,
        /// the login overlay opens and Режим marks where to go after login.
        /// </summary>
        private void ПодключениеКСервисуНастройка()
        {
            var s = Инициализировать();
            if (s != null)
            {
                if (Пользователь != null)
                {
                        ОткрытьНастройкуВнешнегоВида();
                }
                else
                {
                    // открываем выбор пользователя
                    Режим = "Внешний вид";
                    Авторизация = true;
                    OnPropertyChanged("Авторизация");
                }
            }
        }

        /// <summary>
        /// Returns early when busy. The page is pushed on the main thread, and its ВозвратНаГлавную
        /// event clears IsBusy through СбросОжидания.
        /// </summary>
        private void ОткрытьНастройкуВнешнегоВида()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var CarPage0 = new Views.ВыборВнешнегоВидPage();
                ((CarPage0.BindingContext) as ВыборВнешнегоВидViewModel).ВозвратНаГлавную += СбросОжидания;
                Navigation.PushAsync(CarPage0);
            });
        }
        /// <summary>
        /// Order matters: the connection is saved with the style's brand, logo and button text,
        /// then ПодключитьБазу gets "dd" + IDLicenzia + ".db" (IDLicenzia 42 gives "dd42.db"), and
        /// only after that is the constants store opened and the connection saved again. Returns
        /// the stored ИДКлиента.
        /// </summary>
        private string Инициализировать()
        {
            Подключение.NameConnect = СтильДанные.ТорговаяМарка;
            Подключение.КартинкаСтрока = СтильДанные.ЛоготипTXT;
            Подключение.КнопкаВходаТХТ = СтильДанные.ФормаВходаКнопка.ПолучитьТХТ("#k#");
            Подключение.Save(KlientDB.API.SQLiteBase.DataBase0.database);
            SQLiteBase.ПодключитьБазу("dd" + Подключение.IDLicenzia + ".db");
            var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            Подключение.Save(KlientDB.API.SQLiteBase.DataBase.database);
            var ИДКлиента = КонстантыSQLite.Получить("ИДКлиента", null);
            if (ИДКлиента == null) 
            {
                // In design mode a missing client id shows the keypad for an activation code and
                // returns null. Outside design mode a new GUID is stored and returned instead.
                if (ЭтоДизайн)
                {
                    ПоказыватьКлавиатуру = true;
                    IsBusy = false;                    
                    OnPropertyChanged("ПоказыватьКлавиатуру");
                }
                else
                {
                    ИДКлиента = Guid.NewGuid().ToString();
                    КонстантыSQLite.SaveItem("ИДКлиента", ИДКлиента);
                }
            }
            else if (ЭтоДизайн)
            {
                // нужен  сеанс программиста
                КонстантыSQLite.ПолучитьПрава();
            }

            return ИДКлиента;
        }

        /// <summary>
        /// Handler for OnConnect. It sets IsBusy, clears Режим and turns off Стиль.РежимНастройки
        /// before the connect sequence. IsBusy stays set until a later handler or page clears it.
        /// </summary>
        internal void ПодключениеКСервису0()
        {
            if (IsBusy)
                return;            
            IsBusy = true;
            Режим = "";
            Стиль.РежимНастройки = false;
            ПодключениеКСервису();
        }

        private void ПодключениеКСервису()
        {
            var s = Инициализировать();
            if (s != null)
            {                
                ОбновитьСтиль(s);                
            }
        }

        /// <summary>
        /// Every call subscribes the answer handler on a new ConstantSQLite, so one request gets
        /// one ПолучитьОтветНаПодключениеКСервису call from that instance.
        /// </summary>
        private void ОбновитьСтиль(string ИДКлиента)
        {
            IsBusy = true;
            var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            КонстантыSQLite.Ответ += ПолучитьОтветНаПодключениеКСервису;
            КонстантыSQLite.UpDateСтиль(ИДКлиента);
        }

        /// <summary>
        /// Подключения к серверу загрузка темы
        /// </summary>
        private void ПолучитьОтветНаПодключениеКСервису(string ответ, string error)
        {
            // Only an exactly empty error string counts as success; any other value, null
            // included, goes to the error branch.
            if (error == "")
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                    СтильДанные.ЗагрузитьTXT( КонстантыSQLite.Получить("ДанныеВходаТемы", null));
                    СтильДанные.ЛоготипTXT = КонстантыSQLite.Получить("Логотип", null);
                    OnPropertyChanged("СтильДанные");
                    OnPropertyChanged("Логотип");

                    // Copies the loaded brand and logo to the connection and its stored
                    // appearance, then sends "ConnectList" so other subscribers can refresh.
                    Подключение.NameConnect = СтильДанные.ТорговаяМарка;
                    Подключение.КартинкаСтрока = СтильДанные.ЛоготипTXT;
                    KlientDB.API.ConnectSQLite.ОбновитьОФормлениеПодключения(СтильДанные.ЛоготипTXT, СтильДанные.ТорговаяМарка, СтильДанные.ФормаВходаКнопка.ПолучитьТХТ("#k#"));
                    MessagingCenter.Send<BaseViewModel>(this, "ConnectList");
                    // Sets the shared style directly, because the style was changed in place and
                    // the СтильДанные setter did not run.
                    Стиль.СтильСервиса = СтильДанные;
                    
                    // Design mode clears IsBusy and starts the license check. Otherwise main
                    // settings are loaded and the shop page opens, and IsBusy stays set until that
                    // page raises ВозвратНаГлавную.
                    if (Стиль.РежимДизайна)
                    {
                        IsBusy = false;
                        ПолучитьКлючиЛицензий();             
                    }
                    else
                    {
                        var param = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                        param.ПолучитьОсновныеНастройки();
                        var myPage = new Views.ShopPage();
                        ((myPage.BindingContext) as ShopViewModul).ВозвратНаГлавную += СбросОжидания;
                        Navigation.PushAsync(myPage);
                    }
                });
            }
            else
            {
                // Unlike the success path, the error is shown on the calling thread.
                ПоказыватьВопрос = true;
                ТекстОшибки = error;
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ПоказыватьВопрос");
                IsBusy = false;
            }
        }

        /// <summary>
        /// Starts stage one of the license check; the answer comes to ОтветНаПроверуЛицензии.
        /// </summary>
        private void ПолучитьКлючиЛицензий()
        {
            // проверка лицензии перед входом в программу
            var Connect0 = new ConnectSQLite();
            Connect0.Ответ += ОтветНаПроверуЛицензии;
            Connect0.ПроверкаЛицензииЭтап1();
        }

        private void ОтветНаПроверуЛицензии(string ответ, string ошибка)
        {
            // On the "Невозможно соединиться с удаленным сервером" error the message is shown and
            // the flow goes on to the keys and the login overlay. The license transfer message
            // instead shows the activation keypad and stops, and any other error stops with no
            // message.
            if (ошибка != "")
            {
                if (ошибка == "Невозможно соединиться с удаленным сервером")
                {
                    ТекстОшибки = ошибка;
                    OnPropertyChanged("ТекстОшибки");
                }
                else if(ошибка == "Нарушение лицензии!!! Обнаружен перенос программы!!!")
                {
                    ПоказыватьКлавиатуру = true;                    
                    OnPropertyChanged("ПоказыватьКлавиатуру");
                    return;
                }
                else
                {
                    return;
                }
            }
            // считывание кода для расшифровки данных
            var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            var Connect0 = new ConnectSQLite();
            var КлючШ = КонстантыSQLite.Получить("КлючШ", null);
            // A null or empty КлючШ starts key stage one. Otherwise stage two is requested only
            // when КлючШ1 differs from КлючШ.
            if ((КлючШ == "" || КлючШ == null))
            {
                // 1 - получение ключа
                Connect0.Ответ += ОтветКлюсШ;
                Connect0.ПолучитьКлючШЭтап1();
            }
            else
            {
                var КлючШ0 = КонстантыSQLite.Получить("КлючШ1", null);
         
                var Connect1 = new ConnectSQLite();
                Connect1.Ответ += ОтветКлюсШ0;
                if (КлючШ0 != КлючШ)
                {
                    // 2 получение следующего кода 
                    Connect1.ПолучитьКлючШЭтап2();
                }
            }

            // The login overlay opens after either key request is sent, without waiting for its
            // answer.
            Авторизация = true;
            OnPropertyChanged("Авторизация");            
        }
        
        public void ОтветКлюсШ(string ИмяСобытия, string Значение)
        {

        }

        public void ОтветКлюсШ0(string ИмяСобытия, string Значение)
        {

        }

        /// <summary>
        /// Matches the signature of the pages' ВозвратНаГлавную events; it clears IsBusy and raises
        /// the change itself.
        /// </summary>
        private void СбросОжидания(string ответ, string ошибка)
        {
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }

        /// <summary>
        /// Saves the connection and tries to reload "ДанныеТемы", ignoring load errors. It then
        /// opens the user list; a choice comes back to ОтветВыборпользователя and a return clears
        /// IsBusy.
        /// </summary>
        private void ВыборПользователя()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            Подключение.Save(KlientDB.API.SQLiteBase.DataBase.database);
            try
            {
                СтильДанные.ЗагрузитьTXT( КонстантыSQLite.Получить("ДанныеТемы", null));
            }
            catch { }
            var CarPage0 = new Views.СписокПользователейPage(true);
            ((CarPage0.BindingContext) as СписокПользователейViewModel).ОтветСотрудник += ОтветВыборпользователя;
            ((CarPage0.BindingContext) as СписокПользователейViewModel).ВозвратНаГлавную += СбросОжидания;
            Navigation.PushAsync(CarPage0);
        }

        /// <summary>
        /// The static user is replaced even by null. Only a non-null choice raises "Пользователь"
        /// and, when saving is on, stores its id and name; the password is not stored here.
        /// </summary>
        private void ОтветВыборпользователя(Сотрудники сотрудник, string ошибка)
        {
            MainViewModel.Пользователь = сотрудник;
            if (сотрудник != null)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged("Пользователь");
                    var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                    if (КонстантыSQLite.ПолучитьБулево("СохранитьПараметрыВхода", false))
                    {
                        КонстантыSQLite.SaveItem("ПользовательИД", Пользователь.Id);
                        КонстантыSQLite.SaveItem("ПользовательНаименование", Пользователь.Наименование);
                    }
                });
            }
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }

        public bool Авторизация { get; set; }

        /// <summary>
        /// The getter only returns the field. The setter writes to SecureStorage only while saving
        /// is on and raises no change event.
        /// </summary>
        public string Пароль
        {
            get
            {
                return пароль;
            }
            set
            {
                пароль = value;
                var КонстантыSQLite = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                if (КонстантыSQLite.ПолучитьБулево("СохранитьПараметрыВхода", false))
                {
                    SecureStorage.SetAsync("Пароль", пароль ?? "");
                }
            }
        }

        /// <summary>
        /// Does nothing without a current user. The answer goes to ОтветАвторизации.
        /// </summary>
        private void ВыполнитьАвторизацию()
        {
            if (Пользователь == null)
                return;

            IsBusy = true;
            var Connect = new СотрудникиWEB();
            Connect.Ответ += ОтветАвторизации;
            Connect.Авторизация(MainViewModel.Пользователь, Пароль);
        }

        private void ОтветАвторизации(string ответ, string ошибка)
        {
            // Login succeeds only when the answer equals the user's Id. The user is then refreshed
            // from the server, and its name and id are saved through a ConstantSQLite made with no
            // argument, whatever the saving flag says.
            if (MainViewModel.Пользователь.Id == ответ)
            {
                var Connect1 = new СотрудникиWEB();
                Connect1.ОтветСотрудник += ПользовательЗагружен;
                Connect1.UpDateItem(MainViewModel.Пользователь);
                ConstantSQLite Constant = new ConstantSQLite();
                Constant.SaveItem("ПользовательНаименование", MainViewModel.Пользователь.Наименование);
                Constant.SaveItem("ПользовательИД", MainViewModel.Пользователь.Id);
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // IsBusy is cleared before ОткрытьНастройкуВнешнегоВида so its busy check lets
                    // the page open. The shop path keeps IsBusy until that page returns.
                    if (Режим == "Внешний вид")
                    {
                        Авторизация = false;
                        OnPropertyChanged("Авторизация");
                        IsBusy = false;
                        OnPropertyChanged("IsBusy");
                        ОткрытьНастройкуВнешнегоВида();
                    }
                    else
                    {
                        var myPage = new Views.ShopPage();
                        ((myPage.BindingContext) as ShopViewModul).ВозвратНаГлавную += СбросОжидания;
                        Navigation.PushAsync(myPage);
                        Авторизация = false;
                        OnPropertyChanged("Авторизация");
                    }
                });
                return;
            }
            else
            {
                // Message order on failure is the error, then a non-empty answer, then "Ошибка
                // авторизации!!!"; an empty answer and an empty error give the last one.
                if (ошибка != "")
                {
                    ТекстОшибки = ошибка;
                    OnPropertyChanged("ТекстОшибки");
                }
                else
                {
                    if (ответ == "")
                    {
                        ТекстОшибки = "Ошибка авторизации!!!";
                    }
                    else
                        ТекстОшибки = ответ;

                    OnPropertyChanged("ТекстОшибки");
                }
                ПоказыватьВопрос = true;
                OnPropertyChanged("ПоказыватьВопрос");
            }
            IsBusy = false;
            OnPropertyChanged("IsBusy");
        }

        private void ПользовательЗагружен(KlientDB.Сотрудники сотруднк, string ошибка)
        {
        }

        /// <summary>
        /// Reads the themes from DataBase0 and loads "ДанныеТемы" then "ДанныеВходаТемы" into the
        /// same style, so the second load is applied last. After the "UpdateStart" broadcast, the
        /// main settings page opens only when the constant "ПанельВхода" equals "Да"; otherwise an
        /// alert is shown.
        /// </summary>
        private void ПолучитьОтветНаПодключениеКСервисуОН(string ответ, string error)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var param = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
                СтильДанные.ЗагрузитьTXT(param.Получить("ДанныеТемы", null));
                СтильДанные.ЗагрузитьTXT(param.Получить("ДанныеВходаТемы", null));

                KlientDB.API.ConnectSQLite.ОбновитьОФормлениеПодключения( СтильДанные.ЛоготипTXT, СтильДанные.ТорговаяМарка, СтильДанные.ФормаВходаКнопка.ПолучитьТХТ("#k#"));

                MessagingCenter.Send<BaseViewModel>(this, "UpdateStart");

                ConstantSQLite ConstantSQLite0 = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                if(ConstantSQLite0.Получить("ПанельВхода", null) == "Да")
                {
                    var myPage = new Views.ОсновныеНастройкиPage();
                    ((myPage.BindingContext) as ОсновныеНастройкиViewModel).Подключение = Подключение;
                    Navigation.PushAsync(myPage);
                }
                else
                {                    
                    Application.Current.MainPage.DisplayAlert("Ошибка", "Доступ к изменению основных настроек отсутствует!!!", "ОК");
                }
            });
        }

        public ICommand OnНажатиеУдалить
        {
            get
            {
                onНажатиеУдалить = onНажатиеУдалить ?? new Command(НажатиеУдалить);
                return onНажатиеУдалить;
            }
        }
        Command onНажатиеУдалить;

        /// <summary>
        /// Stops when the user answers "Нет". Otherwise it deletes the connection by Id from
        /// DataBase0, raises ВозвратНаГлавную with empty strings and pops this page.
        /// </summary>
        private async void НажатиеУдалить()
        {
            SQLiteBase.ClicKey();
            var d = await Application.Current.MainPage.DisplayAlert("Вопрос", "Удалить данный сервис?", "Да", "Нет");
            if (!d)
                return;
            ConnectSQLite Connect0 = new ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
            Connect0.DeleteItem(Подключение.Id);
            OnВозвратНаГлавную("","");
            Navigation.PopAsync();
        }

        public ICommand OnАктивация
        {
            get
            {
                onАктивация = onАктивация ?? new Command(АктивацияЛицензии);
                return onАктивация;
            }
        }
        Command onАктивация;

        /// <summary>
        /// Sends the code typed on the on-screen keypad; the answer goes to
        /// ОтветНаПолученияЛицензии.
        /// </summary>
        private void АктивацияЛицензии()
        {
            IsBusy = true;
            var Connect = new ConnectSQLite();
            Connect.Ответ += ОтветНаПолученияЛицензии;
            Connect.ПолучитьЛицензиюКоду(Код);
        }

        private void ОтветНаПолученияЛицензии(string ответ, string ошибка)
        {
            IsBusy = false;
            // A non-empty answer is stored as both ИДКлиента and ИДЛицензии. Clearing КлючШ,
            // КлючШ1, Ключ and Ключ1 makes the next license check start key stage one again.
            // Rights, style refresh, license check and main settings then run in that order.
            if (ответ != "")
            {
                ConstantSQLite param = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                param.SaveItem("ИДКлиента", ответ);
                param.SaveItem("ИДЛицензии", ответ);
                param.SaveItem("КлючШ", "");
                param.SaveItem("КлючШ1", "");
                param.SaveItem("Ключ","");
                param.SaveItem("Ключ1","");
                ПоказыватьКлавиатуру = false;
                OnPropertyChanged("ПоказыватьКлавиатуру");
                param.ПолучитьПрава();
                ОбновитьСтиль(ответ);
                ПолучитьКлючиЛицензий();
                param.ПолучитьОсновныеНастройки();                
            }
            else
            {
                // An empty answer with an empty error shows "Неверно введен код".
                if (ошибка != "")
                {
                    ТекстОшибки = ошибка;
                    OnPropertyChanged("ТекстОшибки");
                }
                else if (ошибка == "")
                {
                    ТекстОшибки = "Неверно введен код";
                    OnPropertyChanged("ТекстОшибки");
                }
            }
        }

        public bool ПоказыватьКлавиатуру { get; set; }

        public ICommand OnClick
        {
            get
            {
                onClick = onClick ?? new Command(НажатиеКлавиатура);

                return onClick;
            }
        }
        
        Command onClick;

        public string Код { get; set; }

        /// <summary>
        /// The "С" key clears the code and any other string is appended. Example: Код "12" plus key
        /// "3" gives "123"; a null Код plus "1" gives "1".
        /// </summary>
        private void НажатиеКлавиатура(object параметр)
        {
            string Клавиша = параметр as string;
            if (Клавиша == "С")
            {
                Код = "";
            }
            else
            {
                Код = Код + Клавиша;
            }
            OnPropertyChanged("Код");
        }

        public ICommand OnМеню
        {
            get
            {
                onМеню = onМеню ?? new Command(НажатиеМеню);

                return onМеню;
            }
        }
        
        Command onМеню;

        /// <summary>
        /// Runs one action for each known menu string, and any other parameter is ignored.
        /// </summary>
        private void НажатиеМеню(object параметр)
        {
            if ((параметр as string) == "Отмена")
            {
                Авторизация = false;
                OnPropertyChanged("Авторизация");
            }
            else if ((параметр as string) == "Выбор пользователя")
            {
                ВыборПользователя();
            }
            else if ((параметр as string) == "Войти")
            {
                ВыполнитьАвторизацию();
            }
            else if ((параметр as string) == "Закрыть ошибку")
            {
                ПоказыватьВопрос = false;
                OnPropertyChanged("ПоказыватьВопрос");
            }
        }
    }

}

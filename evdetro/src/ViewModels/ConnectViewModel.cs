/*
 * Backs the connection-settings screen: it loads server parameters either from stored constants or
 * from a saved ConnectParam, lets the user switch between license-server mode and manual entry,
 * and writes settings through Save into both SQLite databases. Connecting runs НажатиеПодключить,
 * which saves and then sends a SetAL SOAP request carrying the entered Kod. ПолученОтвет handles
 * the reply in one of two ways. A reply containing '#' names another server, so the model takes
 * that server's settings and repeats the request; any other non-empty reply is taken as a license
 * ID, whose database is attached before the view returns to the root page. Errors reach the view
 * through ТекстОшибки and IsVisibleError.
 */
using Xamarin.Forms;
using System;
using System.Windows.Input;
using evdetro.Models;
using evdetro.Data;
using evdetro.Services;

namespace evdetro.ViewModels
{
    public class ConnectViewModel : BaseViewModel
    {
        /// <summary>
        /// Connection record being edited; it is set by the ConnectParam constructor, otherwise
        /// Save creates it on first use.
        /// </summary>
        public ConnectParam item;
        bool isServerLicenziy;
        public string IPServer { set; get; }
        public string NameService { set; get; }
        public string NameClaster { set; get; }
        public string AdressCladter { set; get; }
        public string User { set; get; }
        public string Password { set; get; }

        public string Kod { set; get; }

        public string NameConnect { set; get; }
        /// <summary>
        /// Besides storing the flag, the setter rewrites ТипПодключения and sets РучнойВвод to the
        /// opposite value, so toggling through OnClicTip flips both bound values together.
        /// </summary>
        public bool IsServerLicenziy
        {
            set
            {
                SetProperty(ref isServerLicenziy, value);
                if(IsServerLicenziy) 
                {
                    ТипПодключения = "Через сервер лицензий";
                }
                else
                {
                    ТипПодключения = "Ручной ввод";
                }
                РучнойВвод = !value;
            }
            get
            {
                return isServerLicenziy;
            }
        }

        /// <summary>
        /// When true, НажатиеПодключить skips the initial Save and the license-server request uses
        /// the 'Лицензия' suffix. A returned ID is then stored only in DataBase0 instead of
        /// attaching a database.
        /// </summary>
        public bool РежимПолученияЛицензии { set; get; }
        public string ID { set; get; }
        public string IDЛицении { set; get; }

        /// <summary>
        /// True for a null or empty IDЛицении, which is the same test НажатиеПодключить uses to
        /// decide whether a request must be sent.
        /// </summary>
        public bool ТребуетсяКод
        {
            get
            {
                if (IDЛицении == null) return true;
                if (IDЛицении == "") return true;
                return false;
            }
        }
        /// <summary>
        /// ID comes from a ConnectParam or is generated by Save, so a non-empty ID marks a
        /// connection that has already been saved.
        /// </summary>
        public bool OldConnect
        {
            get
            {
                if (ID == null) return false;
                if (ID == "") return false;
                return true;
            }
        }

        public string ИмяКнопкиПодключения
        {
            get
            {
                if (ID == null || ID == "")
                {
                    return "Подключить";
                }
                return "Выбрать";
            }
        }

        /// <summary>
        /// Reads the last saved server settings from the given database's constants and starts in
        /// license-server mode; unlike the other constructors, it does not call
        /// УстановитьВерсиюШифрования.
        /// </summary>
        public ConnectViewModel(SQLite.SQLiteConnection dataBase)
        {
            var constanta = new ConstantSQLite(dataBase);
            Title = "Подключение к системе";
            IPServer = constanta.GetItem("IPServer");
            NameService = constanta.GetItem("NameService");
            NameClaster = constanta.GetItem("NameClaster");
            User = constanta.GetItem("User");
            Password = constanta.GetItem("Password");
            IsServerLicenziy = true;
        }
        /// <summary>
        /// Reads the same constants from KlientDB.API.SQLiteBase.DataBase.database, then applies
        /// the encryption version, which depends on the User value just loaded.
        /// </summary>
        public ConnectViewModel()
        {
            Title = "Подключение к системе";
            var constanta = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            IPServer = constanta.GetItem("IPServer");
            NameService = constanta.GetItem("NameService");
            NameClaster = constanta.GetItem("NameClaster");
            User = constanta.GetItem("User");
            Password = constanta.GetItem("Password");
            IsServerLicenziy = true;
            УстановитьВерсиюШифрования();
        }
        /// <summary>
        /// Edits an existing connection by copying every field from Item and keeping Item as item,
        /// so Save updates that same record. УстановитьВерсиюШифрования runs after User is assigned
        /// because it reads User.
        /// </summary>
        public ConnectViewModel(ConnectParam Item)
        {
            item = Item;
            Title = "Подключение к системе";
            IPServer = Item.IPServer;
            NameService = Item.NameService;
            NameClaster = Item.NameClaster;
            NameConnect = Item.NameConnect;
            IDЛицении = Item.IDLicenzia;
            ID = Item.Id;
            ВводСоединения = true;
            IsServerLicenziy = Item.IsServerLicenziy;
            User = Item.User;
            Password = Item.Password;
            Kod = Item.Kod;
            УстановитьВерсиюШифрования();

        }

        /// <summary>
        /// Sets the static МетодШифрования to 2 only when User is exactly 'Версия 2.0'; any other
        /// User leaves the current method unchanged.
        /// </summary>
        public void УстановитьВерсиюШифрования()
        {
            if (User == "Версия 2.0")
            {
                Шифрование0.Шифрование0.МетодШифрования = 2;
            }
        }

        bool ручнойВвод;
        public bool РучнойВвод 
        { 
            get 
            { 
                return ручнойВвод; 
            } 
            set 
            { 
                SetProperty(ref ручнойВвод, value); 
            } 
        }

        bool вводСоединения;
        public bool ВводСоединения
        {
            get
            {
                return вводСоединения;
            }
            set
            {
                SetProperty(ref вводСоединения, value);
            }
        }

        string типПодключения;
        public string ТипПодключения 
        { 
            get 
            { 
                return типПодключения; 
            } 
            set 
            { 
                SetProperty(ref типПодключения, value); 
            } 
        }
        /// <summary>
        /// Outside license mode, Save first records IDЛицении as ИДТекущейБазы in DataBase0 and
        /// calls ПодключитьБазуПоИД. Both happen before DataBase.database is read below, so the
        /// constants go to whatever database that call leaves in place.
        /// </summary>
        public void Save()
        {
            if (!РежимПолученияЛицензии)
            {
                var constanta0 = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
                constanta0.SaveItem("ИДТекущейБазы", IDЛицении);

                SQLiteBase.ПодключитьБазуПоИД(IDЛицении);
            }
            var constanta = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            constanta.SaveItem("IPServer", IPServer);
            constanta.SaveItem("NameService", NameService);
            constanta.SaveItem("NameClaster", NameClaster);
            constanta.SaveItem("User", User);
            constanta.SaveItem("Password", Password);
            constanta.SaveItem("Имя", NameConnect);

            // A new connection gets a GUID ID and, if unnamed, a name built from the fixed text
            // plus DateTime.Now. 'Имя' above is saved before this default applies, while
            // 'NameConnect' below gets the final value.
            if (ID == "" || ID == null)
            {
                if (NameConnect == null || NameConnect == "")
                {
                    NameConnect = "Настройка подключения от" + DateTime.Now.ToString();
                }
                ID = Guid.NewGuid().ToString();
            }
            constanta.SaveItem("NameConnect", NameConnect);
            constanta.SaveItem("ID", ID);
            // Creates the record when none was supplied, so item is non-null after the first Save;
            // ПолученОтвет relies on this when it writes item.IDLicenzia.
            if (item == null)
            {
                item = new ConnectParam();
            }
            if (item.IDLicenzia != null && item.IDLicenzia != "")
            {
                constanta.SaveItem("ИДЛицензии", IDЛицении);
            }
            item.IPServer = IPServer;
            item.Id = ID;
            item.NameClaster = NameClaster;
            item.NameConnect = NameConnect;
            item.NameService = NameService;
            item.Password = Password;
            item.IsServerLicenziy = IsServerLicenziy;
            item.User = User;

            // The same item is written to the connection tables of both DataBase and DataBase0.
            var connectSQLite = new ConnectSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            connectSQLite.SaveItem(item);
            var connectSQLite0 = new ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
            connectSQLite0.SaveItem(item);

        }

        bool идетПодключение;
        public bool ИдетПодключение
        {
            get
            {
                return идетПодключение;
            }
            set
            {
                SetProperty(ref идетПодключение, value);
            }
        }

        /// <summary>
        /// Each command is created on first read and reused afterwards.
        /// </summary>
        Command onClicTip;
        public ICommand OnClicTip
        {
            get
            {
                if (onClicTip == null)
                    onClicTip = new Command(НажатиеТипПодключения);
                return onClicTip;
            }
        }
        Command onClicDelete;
        public ICommand OnClicDelete
        {
            get
            {
                if (onClicDelete == null)
                    onClicDelete = new Command(НажатиеУдалитьПодключение);
                return onClicDelete;
            }
        }
        Command onClicConect;
        public ICommand OnClicConect
        {
            get
            {
                if (onClicConect == null)
                    onClicConect = new Command(НажатиеПодключить);
                return onClicConect;
            }
        }

        private void НажатиеТипПодключения()
        {
            IsServerLicenziy = !IsServerLicenziy;
        }

        bool isVisibleWite;
        bool isVisibleStopWite;
        /// <summary>
        /// The setter keeps isVisibleStopWite as the inverse of isVisibleWite; IsHideError returns
        /// that second field negated.
        /// </summary>
        public bool IsVisibleError
        {
            get
            {
                return isVisibleWite;
            }
            set
            {
                SetProperty(ref isVisibleWite, value);
                SetProperty(ref isVisibleStopWite, !value);
            }
        }

        public bool IsHideError
        {
            get
            {
                return !isVisibleStopWite;
            }
        }

        string текстОшибки;
        public string ТекстОшибки
        {
            get
            {
                // Returns an empty string instead of null until an error text has been set.
                if (текстОшибки == null) return "";
                return текстОшибки;
            }
            set
            {
                SetProperty(ref текстОшибки, value);
            }
        }

        /// <summary>
        /// If a license ID is already known, this goes straight to the main page. Otherwise it
        /// needs Kod and sends SetAL, and ИдетПодключение stays true until ПолученОтвет clears it.
        /// Example: with both IDЛицении and Kod empty, it shows 'Не указан код подключения!!!' and
        /// sends nothing.
        /// </summary>
        private void НажатиеПодключить()
        {
            if (!РежимПолученияЛицензии)
            {
                Save();
            }
            if (IDЛицении == null || IDЛицении == "")
            {
                if (Kod == null || Kod == "")
                {
                    IsVisibleError = true;
                    ТекстОшибки = "Не указан код подключения!!!";
                    return;
                }
                
                IsVisibleError = false;
                ИдетПодключение = true;
                // License-server mode sends the request to the server named by the
                // EVDETRO_LICENCE_SERVER environment variable, or the built-in default, and the
                // Kod suffix marks licensing versus activation. Manual mode sends to the entered
                // IPServer and NameService with the user's credentials.
                if (IsServerLicenziy)
                {
                    var webService = new WebServiceSOAP(Environment.GetEnvironmentVariable("EVDETRO_LICENCE_SERVER") ?? "203.0.113.10:26081", "sreda", "globalservice", "<SERVICE_USER>", "<SERVICE_PASSWORD>");
                    webService.Commanda = "SetAL";
                    if (РежимПолученияЛицензии)
                    {
                        webService.ДобавитьПараметр("Kod", Kod + "#Изберательный штаб Лицензия");
                    }
                    else
                    {
                        webService.ДобавитьПараметр("Kod", Kod + "#Изберательный штаб Активация");
                    }
                    webService.Ответ += this.ПолученОтвет;
                    webService.ВыполнитьФоново();
                    return;
                }
                var webService1 = new WebServiceSOAP(IPServer, NameService, "globalservice", User, Password);
                webService1.Commanda = "SetAL";
                webService1.ДобавитьПараметр("Kod", Kod + "#Изберательный штаб");
                webService1.Ответ += this.ПолученОтвет;
                webService1.ВыполнитьФоново();
                return;
            }
            ПерехлжНаГлавнуюСтраницу();
        }

        /// <summary>
        /// Sends the StartView and ConnectList messages before popping to the root page; because it
        /// is async void, callers do not wait for the navigation.
        /// </summary>
        async void ПерехлжНаГлавнуюСтраницу()
        {
            MessagingCenter.Send<BaseViewModel>(this, "StartView");
            MessagingCenter.Send<BaseViewModel>(this, "ConnectList");
            await Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Handles each SetAL reply. An empty данные counts as failure and shows ошибка, or a
        /// default 'code wrong' message when ошибка is empty. A reply containing '#' is a redirect;
        /// one without '#' is a license ID.
        /// </summary>
        public void ПолученОтвет(string данные, string ошибка)
        {
            ИдетПодключение = false;
            if (данные.Length > 0)
            {
                if (данные.IndexOf("#") >= 0)
                {
                    // Example: for 'a#K1#Изберательный штаб#h#s#u#p', list[2] matches the product,
                    // so the fields become IPServer=h, NameService=s, User=u, Password=p and
                    // Kod=K1.
                    var list = данные.Split(new string[] { "#" }, StringSplitOptions.None);
                    if (list[2] != "Изберательный штаб")
                    {
                        if (ошибка == "")
                        {
                            ТекстОшибки = "Лицензия привязанная к Коду не соответствует текущему продукту!!!";
                        }
                        else
                        {
                            ТекстОшибки = ошибка;
                        }
                        IsVisibleError = true;
                        return;
                    }
                    IPServer = list[3];
                    NameService = list[4];
                    User = list[5];
                    Password = list[6];
                    Kod = list[1];
                    // After saving the new parameters, SetAL is repeated against the server just
                    // received with this same handler, so the next reply comes back here.
                    Save();
                    var webService = new WebServiceSOAP(IPServer, NameService, "globalservice", User, Password);
                    webService.Commanda = "SetAL";
                    webService.ДобавитьПараметр("Kod", Kod + "#Изберательный штаб");
                    webService.Ответ += this.ПолученОтвет;
                    IsVisibleError = false;
                    webService.ВыполнитьФоново();
                    return;
                }
                // Outside license mode, the reply is the license ID. Example: a reply of 42
                // attaches dd42.db and records 42 in the constants and in item for both databases.
                // Save then runs with IDЛицении set, and the view returns to the main page.
                if (!РежимПолученияЛицензии)
                {
                    SQLiteBase.ПодключитьБазу("dd" + данные + ".db");
                    var constanta = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                    constanta.SaveItem("ИДЛицензии", данные);

                    item.IDLicenzia = данные;
                    var connectSQLite0 = new ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
                    connectSQLite0.SaveItem(item);

                    var constanta0 = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                    constanta0.SaveItem("ИДТекущейБазы", данные);

                    var connectSQLite = new ConnectSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                    connectSQLite.SaveItem(item);

                    IDЛицении = данные;
                    Save();
                    ПерехлжНаГлавнуюСтраницу();
                    return;
                }

                // In license mode, the ID is only stored in the DataBase0 constants and StartView
                // is signalled; no database is attached and no navigation happens.
                var constanta1 = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
                constanta1.SaveItem("ИДЛицензии", данные);
                MessagingCenter.Send<BaseViewModel>(this, "StartView");
                return;
            }
            if (ошибка == "")
            {
                ТекстОшибки = "Код подключения указан неверно!!!";
            }
            else
            {
                ТекстОшибки = ошибка;
            }
            IsVisibleError = true;
        }

        /// <summary>
        /// Asks for confirmation showing the connection name. On 'Да' it deletes the record with
        /// item.Id from DataBase0, refreshes the list through ConnectList and pops this page.
        /// </summary>
        private async void НажатиеУдалитьПодключение()
        {
            var del = await Application.Current.MainPage.DisplayAlert(this.Title, "Подключение: " + NameConnect, "Да", "Нет");
            if (del)
            {
                var SQLite = new ConnectSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
                SQLite.DeleteItem(item.Id);

                MessagingCenter.Send<BaseViewModel>(this, "ConnectList");
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// The finally block resets IsBusy even if the body throws.
        /// </summary>
        async System.Threading.Tasks.Task ExecuteLoadCommand()
        {
            IsBusy = true;

            try
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

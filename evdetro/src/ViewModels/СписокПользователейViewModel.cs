/*
 * Manages a list of employee accounts with an editable card, an error banner, a password dialog
 * and an access-roles panel, each shown or hidden through bool and string properties the view
 * binds to. Every server call creates a fresh СотрудникиWEB, subscribes a handler to its reply
 * event and only then starts the request. Replies clear IsBusy, and a non-empty error string fills
 * ТекстОшибки and raises ПоказатьОшибку. The list is requested through Обновить, which runs when
 * РежимВыбора is assigned, after a save or delete, and on the «Обновить» command. In selection
 * mode a tapped account is handed to ОтветСотрудник instead of opening a card.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using evdetro.Models;
using evdetro.Views;
using evdetro.Data;
using KlientDB.API;
using Шифрование0;
using static evdetro.Models.СотрудникиWEB;
using SaleDB;
using evdetro.CaldeLin;
using System.Timers;

namespace evdetro.ViewModels
{
    public class СписокПользователейViewModel : BaseViewModel
    {
        #region Переменные
        string пароль;
        string повторПароля;
        Сотрудники selectedMessage;
        bool режимВыбора;
        #endregion

        #region Классы
        /// <summary>
        /// Page removed from navigation once an account has been picked in selection mode; when it
        /// is null the pick is still reported but no page is removed.
        /// </summary>
        public evdetro.Views.СписокПользователейPage Форма { get; set; }
        #endregion

        #region События
        /// <summary>
        /// Raised in selection mode with the tapped account and an empty error string.
        /// </summary>
        public event СотрудникиWEB<Сотрудники>.СобытиеСотрудник ОтветСотрудник;
        #endregion

        public Стиль СтильДанные => Стиль.СтильСервиса;

        public ObservableCollection<Сотрудники> Список { get; set; }

        public Сотрудники ВыбранноеСообщение { get; set; }
        public Thread Поток0 { get; set; }

        public bool ПросмотрКарточки { get; set; }

        public bool ПоказатьОшибку { get; set; }
        public bool ИзменитьПароль { get; set; }

        public bool РолиДоступа { get; set; }

        /// <summary>
        /// Name of the open access-role sub-page, or an empty string when none is open; Выход and
        /// «ЗакрытьРоль» reset it to empty.
        /// </summary>
        public string РолиДоступаСтраница { get; set; }

        #region Детализация

        public string Пароль
        {
            get { return пароль; }
            set
            {
                SetProperty(ref пароль, value);
                // СовпаденияПароля is computed and has no setter, so each change of either field
                // announces it to make bindings read it again.
                OnPropertyChanged("СовпаденияПароля");
            }
        }
        public string ПовторПароля
        {
            get { return повторПароля; }
            set
            {
                SetProperty(ref повторПароля, value);
                OnPropertyChanged("СовпаденияПароля");
            }
        }

        /// <summary>
        /// True when both fields are equal and not empty, so an untouched dialog can't be
        /// confirmed.
        /// </summary>
        public bool СовпаденияПароля
        {
            get
            {
                if (Пароль == ПовторПароля && !string.IsNullOrEmpty(Пароль))
                    return true;
                else
                    return false;
            }
        }


        public Сотрудники SelectedMessage
        {
            get => selectedMessage;
            set
            {
                SetProperty(ref selectedMessage, value);
                if (selectedMessage != null)
                {
                    ВыбранноеСообщение = selectedMessage;

                    // Outside selection mode the tapped account opens as a card and is read again
                    // from the server; the reply comes to ПолучитьСотрудник.
                    if (!РежимВыбора)
                    {
                        ПросмотрКарточки = true;
                        OnPropertyChanged("ПросмотрКарточки");

                        IsBusy = true;

                        СотрудникиWEB _СотрудникиSQL = new evdetro.Models.СотрудникиWEB();
                        _СотрудникиSQL.ОтветСотрудник += ПолучитьСотрудник;
                        _СотрудникиSQL.UpDateItem(ВыбранноеСообщение);
                    }
                    else
                    {
                        // In selection mode the pick goes to the subscriber and the page is
                        // closed. The method returns before the selection is cleared.
                        ОтветСотрудник?.Invoke(ВыбранноеСообщение, "");
                        if(Форма != null) Navigation.RemovePage(Форма);
                        return;
                    }

                    // The field is cleared without going through the setter and then announced, so
                    // the list drops its highlight and the same row can be tapped again.
                    selectedMessage = null;
                    OnPropertyChanged("ВыбранноеСообщение");
                    OnPropertyChanged("SelectedMessage");
                }
            }
        }

        /// <summary>
        /// Reply to UpDateItem. The account object passed in is not used: the card keeps the
        /// instance taken from the list, and only its Изменен flag is reset.
        /// </summary>
        void ПолучитьСотрудник(KlientDB.Сотрудники сотрудник, string ошибка)
        {
            ВыбранноеСообщение.Изменен = false; OnPropertyChanged("ВыбранноеСообщение");
            IsBusy = false;
            // Only an exact empty string counts as success; a null error string also takes the
            // error branch.
            if(ошибка!="")
            {
                ТекстОшибки = ошибка;
                ПоказатьОшибку = true;
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ПоказатьОшибку");
                return;
            }


        }


        #endregion


        /// <summary>
        /// IsBusy stays true from construction until the first list reply. No request starts here,
        /// so loading waits for РежимВыбора to be set or for the «Обновить» command.
        /// </summary>
        public СписокПользователейViewModel()
        {
           
            IsBusy = true;

            РолиДоступаСтраница = "";
        }

        /// <summary>
        /// Reply handler for Обновить. On success the list is replaced as a whole and announced; on
        /// error the collection is left as it is and the error banner is shown.
        /// </summary>
        public void ОтветНаОбновить(List<Сотрудники> ответ, string ошибка)
        {
            if (ошибка == "")
            {
                Список = new ObservableCollection<Сотрудники>(ответ);
                OnPropertyChanged("Список");
                IsBusy = false;
            }
            else
            {
                IsBusy = false;

                ТекстОшибки = ошибка;
                ПоказатьОшибку = true;
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ПоказатьОшибку");
                return;
            }
        }

        void Обновить()
        {
            // The empty collection is assigned without notification, so bound views keep showing
            // the previous rows until ОтветНаОбновить announces the new ones.
            Список = new ObservableCollection<Сотрудники>();
            СотрудникиWEB _СотрудникиSQL = new evdetro.Models.СотрудникиWEB();
            _СотрудникиSQL.ОтветСотрудники += ОтветНаОбновить;
            // The «Выбор» argument asks the server for the selection-mode list; the normal mode
            // sends an empty string.
            if(РежимВыбора)
            {
                _СотрудникиSQL.UpDate("Выбор");
                
            }
            else
            {
                _СотрудникиSQL.UpDate("");
            }

        }

        /// <summary>
        /// Reply to Удалить. On success the card is closed and the list reloaded; on error the card
        /// stays open and the banner shows the text.
        /// </summary>
        void ПолучитьРезультатУдаления(string ответ, string ошибка)
        {
            IsBusy = false;

            if (ошибка != "")
            {
                ТекстОшибки = ошибка;
                OnPropertyChanged("ТекстОшибки");
                ПоказатьОшибку = true;
                OnPropertyChanged("ПоказатьОшибку");
                return;
            }

            ПросмотрКарточки = false;
            OnPropertyChanged("ПросмотрКарточки");
            Обновить();
        }

        #region Кнопочки

        ICommand onМеню;

        public ICommand OnМеню
        {
            get
            {
                if (onМеню == null) onМеню = new Command(НажатиеМеню);
                return onМеню;
            }
        }
        /// <summary>
        /// Dispatches on the parameter read as a string, so a non-string parameter matches no
        /// branch. The names are distinct, so at most one branch runs per call.
        /// </summary>
        void НажатиеМеню(object параметр)
        {

            if (параметр as string == "ЗакрытьКарточку")
            {
                ПросмотрКарточки = false;
                OnPropertyChanged("ПросмотрКарточки");
            }
            else if (параметр as string == "ЗакрытьОшибку")
            {
                ПоказатьОшибку = false;
                OnPropertyChanged("ПоказатьОшибку");

            }

            if (параметр as string == "Сохранить")
            {
                Записать();
            }
            if (параметр as string == "Обновить")
            {
                Обновить();
            }
            // The handler is attached before Удалить is called, and the account sent is the one on
            // the open card.
            if (параметр as string == "Удалить")
            {
                evdetro.Models.СотрудникиWEB _СотрудникиSQL = new evdetro.Models.СотрудникиWEB();
                _СотрудникиSQL.Ответ += ПолучитьРезультатУдаления;
                _СотрудникиSQL.Удалить(ВыбранноеСообщение);
            }
            // The new blank account becomes the card. It reaches the server only when «Сохранить»
            // runs, and the reply's id is then written onto it.
            if (параметр as string == "Добавить")
            {
                ВыбранноеСообщение = new Сотрудники();
                OnPropertyChanged("ВыбранноеСообщение");
                ПросмотрКарточки = true;
                OnPropertyChanged("ПросмотрКарточки");
            }

            // Opening the dialog does not clear Пароль and ПовторПароля, so text typed earlier is
            // still there.
            if(параметр as string == "ИзменитьПароль")
            {
                ИзменитьПароль = true;
                OnPropertyChanged("ИзменитьПароль");

            }

            if(параметр as string == "ИзменитьПарольОК")
            {
                // If the two entries differ or are empty, the dialog stays open and nothing is
                // changed. On a match, the new password and the ПарольИзменен flag are written onto
                // the account, and Записать sends them later.
                if (!СовпаденияПароля) return;
                ИзменитьПароль = false;
                ВыбранноеСообщение.Пароль = Пароль;
                ВыбранноеСообщение.ПарольИзменен = true;
                OnPropertyChanged("ИзменитьПароль");
            }
            if (параметр as string == "ИзменитьПарольОтмена")
            {
                ИзменитьПароль = false;
                OnPropertyChanged("ИзменитьПароль");
            }

            // РолиДоступа shows the roles panel; the «Роль…» commands below pick the sub-page
            // inside it through РолиДоступаСтраница.
            if(параметр as string == "РолиДоступа")
            {
                РолиДоступа = true;
                OnPropertyChanged("РолиДоступа");
            }

            if (параметр as string == "ЗакрытьРоль")
            {
                РолиДоступаСтраница = "";
                OnPropertyChanged("РолиДоступаСтраница");
            }
            if(параметр as string == "РольПрочее")
            {
                РолиДоступаСтраница = "РольПрочее";
                OnPropertyChanged("РолиДоступаСтраница");                
            }

            if (параметр as string == "РольСотрудники")
            {
                РолиДоступаСтраница = "РольСотрудники";
                OnPropertyChanged("РолиДоступаСтраница");
            }

            if (параметр as string == "РольЛицензии")
            {
                РолиДоступаСтраница = "РольЛицензии";
                OnPropertyChanged("РолиДоступаСтраница");
            }

            if (параметр as string == "РольИзбиратели")
            {
                РолиДоступаСтраница = "РольИзбиратели";
                OnPropertyChanged("РолиДоступаСтраница");
            }

            if (параметр as string == "РольВопросы")
            {
                РолиДоступаСтраница = "РольВопросы";
                OnPropertyChanged("РолиДоступаСтраница");
            }
            if (параметр as string == "РольОбсуждения")
            {
                РолиДоступаСтраница = "РольОбсуждения";
                OnPropertyChanged("РолиДоступаСтраница");
            }

            // Hides the whole roles panel but leaves РолиДоступаСтраница unchanged, so reopening
            // the panel shows the last sub-page.
            if (параметр as string == "РольДоступаЗакрыть")
            {
                РолиДоступа = false;
                OnPropertyChanged("РолиДоступа");
            }
        }
        #endregion Кнопочки

        #region Запись

        /// <summary>
        /// The Ответ handler is subscribed before Save is called, as in the delete path. The reply's id
        /// goes to the account sent, not to the card shown when it comes («Добавить» may have replaced it).
        /// </summary>
        void Записать()
        {
            IsBusy = true;
            evdetro.Models.СотрудникиWEB _СотрудникиSQL = new evdetro.Models.СотрудникиWEB();
            var сотрудник = ВыбранноеСообщение;
            _СотрудникиSQL.Ответ += (ответ, ошибка) => ПолучитьРезультатСохранения(сотрудник, ответ, ошибка);
            _СотрудникиSQL.Save(сотрудник);
        }

        /// <summary>
        /// On error the account keeps its old Id and the card stays open. On success the reply
        /// becomes the account's Id and the list is reloaded while the card stays open; the rows
        /// arrive later through ОтветНаОбновить.
        /// </summary>
        void ПолучитьРезультатСохранения(Сотрудники сотрудник, string ответ, string ошибка)
        {
            if (ошибка != "")
            {
                IsBusy = false;
                ТекстОшибки = ошибка;
                ПоказатьОшибку = true;
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ПоказатьОшибку");
                return;
            }

            сотрудник.Id = ответ;
            Обновить();
            IsBusy = false;

        }


        #endregion

        #region Выход
        /// <summary>
        /// Every assignment, even of the same value, starts a reload, because the server query
        /// depends on the mode.
        /// </summary>
        public bool РежимВыбора
        {
            get { return режимВыбора; }
            set
            {
                режимВыбора = value;
                Обновить();
                OnPropertyChanged("РежимВыбора");
            }
        }

        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        /// <summary>
        /// Declared with new, so a call made through a BaseViewModel reference reaches the base
        /// version. Each call closes one layer, innermost first: role sub-page, roles panel,
        /// password dialog, then card; base.Выход runs only when none is open. Example: with the
        /// card and the password dialog open, the first back closes the dialog, the second the
        /// card, and the third leaves through the base.
        /// </summary>
        public new void Выход()
        {

            if(РолиДоступаСтраница!="")
            {
                РолиДоступаСтраница = "";
                OnPropertyChanged("РолиДоступаСтраница");
                return;
                
            }

            if(РолиДоступа)
            {
                РолиДоступа = false;
                OnPropertyChanged("РолиДоступа");
                return;


            }

            if(ИзменитьПароль)
            {
                ИзменитьПароль = false;
                OnPropertyChanged("ИзменитьПароль");
                return;
            }

            if (ПросмотрКарточки)
            {
                ПросмотрКарточки = false;
                OnPropertyChanged("ПросмотрКарточки");

                return;

            }

            base.Выход();
        }
        #endregion

    }
}

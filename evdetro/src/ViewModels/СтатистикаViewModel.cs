/*
 * Shows view statistics for articles and discussions and lets the user drill into a row. Обновить
 * asks СтатистикаWEB for the totals, and ОтветСтатистика fills Список only while it is empty.
 * СписокСтатьи, СписокОбсуждения and СписокДанных are rebuilt from Список on each read. Tapping a
 * row opens a СтатистикаPopup whose own instance of this view model receives the row as
 * БазовыйЭлемент. That setter either requests a breakdown at once or shows a menu of the
 * breakdowns allowed for the row's period, and a menu choice sends a request whose reply lands in
 * the same ОтветСтатистика.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace evdetro.ViewModels
{
    public class СтатистикаViewModel : BaseViewModel
    {
        #region Классы
        Статистика базовыйЭлемент;

        public bool МенюОбъект { get; set; }
        public bool МенюДень { get; set; }
        public bool МенюНеделя { get; set; }
        public bool МенюМесяц { get; set; }

        public Статистика БазовыйЭлемент
        {
            get { return базовыйЭлемент; }
            // Assigning a row resets the menu page. The menu flags are only ever set to true here,
            // so they add up if one instance receives several rows.
            set {СтраницаМеню = ""; базовыйЭлемент = value; OnPropertyChanged("БазовыйЭлемент");
                if (базовыйЭлемент != null)
                {
                    if (базовыйЭлемент.ЭтоОбсуждение)ВидОбъекта = "По обсуждениям";
                    else ВидОбъекта = "По статьям";
                    OnPropertyChanged("ВидОбъекта");

                    // The branches are tested in order, so the Id-length test only applies when
                    // the period is none of the four names above, and «ВСЕГО» is reached only when
                    // the Id is 10 characters or shorter. Example: a «Неделя» row enables the
                    // object, day and week items; a row with a 20-character Id and another period
                    // name enables day, week and month but not the object item.
                    if (базовыйЭлемент.НаименованиеПериода == "ЗаТекущийДень")
                    {
                        // «ЗаТекущийДень» skips the menu and requests the «Статья» breakdown of
                        // the row at once.
                        СтраницаМеню = "";
                        evdetro.Models.СтатистикаWEB Смодель = new evdetro.Models.СтатистикаWEB();
                        Смодель.ОтветСтатистика += ОтветСтатистика;
                        Смодель.ПолучитьСтатистику(БазовыйЭлемент, "Статья", "", "", "");
                    }
                    else if (базовыйЭлемент.НаименованиеПериода == "День")
                    {
                        МенюОбъект = true; OnPropertyChanged("МенюОбъект");
                        МенюДень = true; OnPropertyChanged("МенюДень");
                        СтраницаМеню = "Выбор детализации";
                    }
                    else if (базовыйЭлемент.НаименованиеПериода == "Неделя")
                    {

                        МенюОбъект = true; OnPropertyChanged("МенюОбъект");
                        МенюДень = true; OnPropertyChanged("МенюДень");
                        МенюНеделя = true; OnPropertyChanged("МенюНеделя");
                        СтраницаМеню = "Выбор детализации";
                    }
                    else if (базовыйЭлемент.НаименованиеПериода == "Месяц")
                    {
                        МенюОбъект = true; OnPropertyChanged("МенюОбъект");
                        МенюДень = true; OnPropertyChanged("МенюДень");
                        МенюНеделя = true; OnPropertyChanged("МенюНеделя");
                        МенюМесяц = true; OnPropertyChanged("МенюМесяц");
                        СтраницаМеню = "Выбор детализации";
                    }
                    else if (базовыйЭлемент.Id.Length > 10)
                    {

                        МенюДень = true; OnPropertyChanged("МенюДень");
                        МенюНеделя = true; OnPropertyChanged("МенюНеделя");
                        МенюМесяц = true; OnPropertyChanged("МенюМесяц");
                        СтраницаМеню = "Выбор детализации";
                    }
                    else if (базовыйЭлемент.НаименованиеПериода == "ВСЕГО")
                    {
                        МенюОбъект = true; OnPropertyChanged("МенюОбъект");
                        МенюДень = true; OnPropertyChanged("МенюДень");
                        МенюНеделя = true; OnPropertyChanged("МенюНеделя");
                        МенюМесяц = true; OnPropertyChanged("МенюМесяц");
                        СтраницаМеню = "Выбор детализации";
                    }
                    else
                    {
                        МенюОбъект = true; OnPropertyChanged("МенюОбъект");
                        СтраницаМеню = "Выбор детализации";
                    }

                    OnPropertyChanged("СтраницаМеню");

                }
            }
        }


        #endregion

        #region Признаки
        public string СтраницаМеню { get; set; }
        #endregion

        #region Свойства

        public Стиль СтильДанные => Стиль.СтильСервиса;
        public List<Статистика> Список { get; set; }

        public string ВидОбъекта { get; set; }

        /// <summary>
        /// Each read builds a new collection by filtering Список, so announcing these names after
        /// Список changes makes bindings pick up the new rows.
        /// </summary>
        public ObservableCollection<Статистика> СписокСтатьи => new ObservableCollection<Статистика>(Список.FindAll(p => p.ЭтоОбсуждение == false));

        public ObservableCollection<Статистика> СписокОбсуждения => new ObservableCollection<Статистика>(Список.FindAll(p => p.ЭтоОбсуждение == true));
        public ObservableCollection<Статистика> СписокДанных => new ObservableCollection<Статистика>(Список);

        public Статистика ТекущийЭлемент { get; set; }

        Статистика выборВсего;
        public Статистика ВыборВсего
        {
            get
            { return выборВсего; }
            set
            {
                if (value != null)
                {
                    // While a load is running the tap is ignored and nothing is stored.
                    if (IsBusy) return;
                    if (ТекущийЭлемент != null) ТекущийЭлемент.Выделен = false;
                    ТекущийЭлемент = value;
                    ОткрытьКарточку();

                    выборВсего = value;
                    value.Выделен = true;
                    // Resetting through the setter takes the null branch, which stores and
                    // announces null. The list drops its selection and the same row can be tapped
                    // again, while the row stays marked through Выделен.
                    ВыборВсего = null;
                    OnPropertyChanged("ВыборВсего");
                }
                else{выборВсего = value; OnPropertyChanged("ВыборВсего");}
            }
        }

        /// <summary>
        /// Any exception while creating or showing the popup is caught and dropped, so the tap
        /// opens nothing.
        /// </summary>
        internal void ОткрытьКарточку()
        {
            try
            {

                var Элемент = new СтатистикаPopup();

                (Элемент.BindingContext as evdetro.ViewModels.СтатистикаViewModel).БазовыйЭлемент = ТекущийЭлемент;
                // Applies only when this instance is itself a popup's view model holding a row.
                // The popup holds the same row object as ТекущийЭлемент, so the row's period name
                // is overwritten with this level's. This happens after the popup's setter has
                // already chosen its menu from the row's own name.
                if (БазовыйЭлемент != null) (Элемент.BindingContext as evdetro.ViewModels.СтатистикаViewModel).БазовыйЭлемент.НаименованиеПериода = БазовыйЭлемент.НаименованиеПериода;
                Application.Current.MainPage.Navigation.ShowPopup((Xamarin.CommunityToolkit.UI.Views.BasePopup)Элемент);
            }
            catch (Exception ошибка)
            {

            }

        }
        #endregion

        #region Контрукторы
        public СтатистикаViewModel()
        {
            Список = new List<evdetro.Data.Статистика>();

        }

        public void Обновить()
        {
            IsBusy = true;
            evdetro.Models.СтатистикаWEB Смодель = new evdetro.Models.СтатистикаWEB();
            Смодель.ОтветСтатистика += ОтветСтатистика;
            // Default DateTime values and the «ИТОГИ» argument request the overall totals.
            // ОтветСтатистика ignores replies once Список has rows, so calling this again after a
            // load does not replace the data.
            Смодель.ПолучитьСтатистику(new DateTime(), new DateTime(), "", "", "ИТОГИ", "", "");
        }

        /// <summary>
        /// Clears IsBusy on every reply, and the error string is not examined. An empty reply
        /// leaves Список empty, so a later reply can still fill it.
        /// </summary>
        private void ОтветСтатистика(List<Статистика> ответ, string ошибка)
        {
            IsBusy = false;
            if (Список.Count == 0)
            {
                Список = new List<evdetro.Data.Статистика>(ответ);
                OnPropertyChanged("СписокСтатьи");
                OnPropertyChanged("СписокОбсуждения");
                OnPropertyChanged("СписокДанных");
            }
        }
        #endregion

        #region Периоды

        public string Период { get; set; }
        #endregion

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
        void НажатиеМеню(object параметр)
        {
            string Вид = "";
            string ОбъектID = "";
            // An object filter is sent only when the base row has an Id longer than 10 characters:
            // its Id, plus «Статья» or «Обсуждение». Otherwise both are sent as empty strings.
            if (БазовыйЭлемент != null && БазовыйЭлемент.Id.Length > 10)
            {
                if (БазовыйЭлемент.ЭтоОбсуждение) Вид = "Обсуждение"; else Вид = "Статья";
                ОбъектID = БазовыйЭлемент.Id;
            }

            if (параметр as string == "Скрыть меню")
            {
                СтраницаМеню = "";
            }
            else if (параметр as string == "ДетализацияПоОбъектам")
            {
                // Every option except «Скрыть меню» hides the menu, sets the Период caption and
                // requests a breakdown, passing «Статья» or «Дата» and, for dates, the period
                // name.
                СтраницаМеню = "";
                Период = "Статья";
                if (БазовыйЭлемент.ЭтоОбсуждение) Период = "Обсуждение";
                evdetro.Models.СтатистикаWEB Смодель = new evdetro.Models.СтатистикаWEB();
                Смодель.ОтветСтатистика += ОтветСтатистика;
                Смодель.ПолучитьСтатистику(БазовыйЭлемент, "Статья", "", Вид, ОбъектID);
            }
            else if (параметр as string == "День")
            {
                Период = "По дням";
                СтраницаМеню = "";
                evdetro.Models.СтатистикаWEB Смодель = new evdetro.Models.СтатистикаWEB();
                Смодель.ОтветСтатистика += ОтветСтатистика;
                Смодель.ПолучитьСтатистику(БазовыйЭлемент, "Дата", "День", Вид, ОбъектID);
            }
            else if (параметр as string == "Неделя")
            {
                Период = "По недельно";
                СтраницаМеню = "";
                evdetro.Models.СтатистикаWEB Смодель = new evdetro.Models.СтатистикаWEB();
                Смодель.ОтветСтатистика += ОтветСтатистика;
                Смодель.ПолучитьСтатистику(БазовыйЭлемент, "Дата", "Неделя", Вид, ОбъектID);
            }
            else if (параметр as string == "Месяц")
            {
                Период = "По месячно";
                СтраницаМеню = "";
                evdetro.Models.СтатистикаWEB Смодель = new evdetro.Models.СтатистикаWEB();
                Смодель.ОтветСтатистика += ОтветСтатистика;
                Смодель.ПолучитьСтатистику(БазовыйЭлемент, "Дата", "Месяц", Вид, ОбъектID);
            }


            OnPropertyChanged("СтраницаМеню");
            OnPropertyChanged("Период");
        }

        #endregion

    }
}

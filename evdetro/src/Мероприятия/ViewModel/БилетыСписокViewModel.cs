/*
 * Lists tickets, either for one event or across events, and prepares new tickets. Setting
 * Мероприятие titles the page and starts ОбновитьДанные on a background task. Обновить builds the
 * request filter, and ПриОбновленииДанных attaches each ticket's event in one extra request.
 * ПередСозданием fills the payer and phone from local settings and makes sure the new ticket has
 * an event, asking for one when the list has none.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Мероприятия.Data;
using evdetro.Мероприятия.View;
using evdetro.CaldeLin.СписокВыбора;
using evdetro.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using KlientDB;
using KlientDB.API;
using Шифрование0;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConstantSQLite = evdetro.Models.ConstantSQLite;

namespace evdetro.Мероприятия.ViewModel
{
    public class БилетыСписокViewModel : BaseViewModelСписок0<Билеты>
    {
        public Thread ОбновлениеДанные;
        Data.Мероприятия мероприятие;
        /// <summary>
        /// Only a non-null event retitles the page and starts a reload.
        /// </summary>
        public Data.Мероприятия Мероприятие { get { return мероприятие; }
            set
            {
                мероприятие = value;
                if (мероприятие != null)
                {
                    Title = мероприятие.Наименование;
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        ОбновитьДанные();
                    });

                }
            } 
        }


        /// <summary>
        /// An event set on the list always replaces the ticket's own.
        /// </summary>
        public override void ПередОткрытиемКарточки(ContentPage фр)
        {
            if (мероприятие != null)
            {
                ВыбранныйЭлемент.Мероприятие = мероприятие;
            }
            else if (ВыбранныйЭлемент.Мероприятие == null)
            {
                // A ticket whose event the list did not read knows only its event's id; the card reads the event by it.
                ВыбранныйЭлемент.УстановитьМероприятие(ВыбранныйЭлемент.МероприятиеИД);
            }
        }
        public БилетыСписокViewModel()
        {
            IsBusy = true;
            Список = new ObservableRangeCollection<Билеты>();
        }
        /// <summary>
        /// Filter example: for an event with Id E outside design mode, конд is
        /// "МероприятиеИД=E,ТолькоЛичные=Да". With no event it is "ТолькоЛичные=Да", and in design
        /// mode with no event it is empty. зап adds the comma only after a preceding part.
        /// </summary>
        public override void Обновить()
        {

            var Обновить = new СправочникиWEB<Билеты>();
            Обновить.ОтветСписок += ОтветНаОбновить;
            string конд = "";
            string зап = "";
            if (Мероприятие != null)
            {
                конд = "МероприятиеИД=" + Мероприятие.Id;
                зап = ",";
            }
            if (!ЭтоДизайн)
            {
                конд = конд + зап + "ТолькоЛичные=Да";
            }
            Обновить.UpDate("", конд, ВерсияДанных);

        }

        /// <summary>
        /// Each listed ticket gets its event (the row's name and date) by МероприятиеИД, read in one
        /// request with the list; the card reads the rest of the event as before.
        /// </summary>
        public override void ПриОбновленииДанных(System.Collections.Generic.List<Билеты> ответ, string ошибка)
        {
            // An empty answer sends no request.
            if (ответ.Count == 0) return;
            // A single request carries every ticket's event Id joined by commas, duplicates
            // included. A ticket whose event is not returned gets none here.
            var мероприятия = ЗапросWEB.Список<Data.Мероприятия>(ЗапросWEB.ВыполнитьСразу("ПолучитьМероприятия", ЗапросWEB.Пакет(null, "Ids", string.Join(",", ответ.Select(б => б.МероприятиеИД))), out _));
            foreach (var м in мероприятия)
                foreach (var билет in ответ.Where(б => б.МероприятиеИД == м.Id))
                    билет.УстановитьМероприятие(м.ПолучитьСсылку(), м.Дата.ToString("o"));
        }

        public override void Действие(object параметр)
        {
            base.Действие(параметр);
        }
        /// <summary>
        /// Returning false stops creation. In design mode the payer is MainViewModel.Пользователь;
        /// otherwise its Id and name come from the stored ИДКлиента and ФИО values. The phone
        /// always comes from Телефон.
        /// </summary>
        public override  async Task<bool> ПередСозданием(Билеты объект)
        {
            var Конст = new ConstantSQLite(SQLiteBase.DataBase.database);
            Справочник Плат = new Справочник();
            if (Стиль.РежимДизайна)
            {
                Плат = MainViewModel.Пользователь;
            }
            else
            {
                Плат.Id = Конст.Получить("ИДКлиента");
                Плат.Наименование = Конст.Получить("ФИО");
            }
            ВыбранныйЭлемент.Платильщик = Плат;
            ВыбранныйЭлемент.НомерТелефона = Конст.Получить("Телефон");
            if (Мероприятие != null)
            {
                ВыбранныйЭлемент.Мероприятие = Мероприятие;
            }
            else
            {
                // Cleared first so a pick from an earlier creation does not count;
                // ОтветВыборМероприятия sets it while the popup is open. Closing without a pick,
                // or picking a group of events, cancels creation.
                выбранноеМероприятие = null;
                var Список = new СписокВыбораМероприятия();
                (Список.BindingContext as МероприятияСписокViewModel).OnВыбор += ОтветВыборМероприятия;
                await Navigation.ShowPopupAsync(Список);
                if (выбранноеМероприятие == null)
                {
                    return false;
                }
                if (выбранноеМероприятие.ЭтоГруппа)
                {
                    return false;
                }
                ВыбранныйЭлемент.Мероприятие = выбранноеМероприятие;
                if (ВыбранныйЭлемент.Мероприятие == null)
                {
                    return false;
                }
            }
            return true;
        }

        public override ContentPage ПолучитьФормуКарточки()
        {
            return new БилетыКарточкаPage();
        }
        public override ContentPage ПолучитьФормуКарточкиАдмин()
        {
            return new БилетыКарточкаPage();
        }

        public override bool ЕстьГруппы()
        {
            // Tickets are not grouped in this list.
            return false;
        }

        /// <summary>
        /// Always lets the page close, first raising ВозвратНаГлавную with Обновить as the answer.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> ПередВыходом()
        {
            OnВозвратНаГлавную("Обновить", "");
            return true;
        }

        Data.Мероприятия выбранноеМероприятие;

        void ОтветВыборМероприятия(object объект, string error)
        {
            выбранноеМероприятие = объект as Data.Мероприятия;
        }
    }
}

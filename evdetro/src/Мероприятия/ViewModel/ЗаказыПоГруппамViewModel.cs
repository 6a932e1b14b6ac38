/*
 * Lists an event's order rows for one partner and groups them for display. Setting Партнер loads
 * that partner's payment list and starts a background refresh. Обновить requests the rows from the
 * web source filtered by event, partner and list options. ПриОбновленииДанных sorts the rows by
 * item name, links each row to its guest from the event's guest list, totals the amounts and
 * builds Группы. Leaving the page raises the return-to-main event.
 */
using KlientDB;
using System;
using System.Collections.ObjectModel;
using evdetro.Data;
using evdetro.Models;
using evdetro.Мероприятия.Data;
using evdetro.SaleModul.Data;
using evdetro.ViewModels;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Collections.Generic;
using evdetro.SaleModul.View;
using KlientDB.API;

namespace evdetro.Мероприятия.ViewModel
{
    public class ЗаказыПоГруппамViewModel : BaseViewModelСписокСправочник<ЗаявкиТовары>
    {

        /// <summary>
        /// Replaced wholesale on each answer and announced by hand, since the property raises no
        /// notice itself.
        /// </summary>
        public ObservableCollection<ГруппаСправочника<Гости, ЗаявкиТовары>> Группы { get; set; }

        private string методГруппировки;

        public string МетодГруппировки
        {
            get { return методГруппировки; }
            set { методГруппировки = value;
                OnPropertyChanged("МетодГруппировки");
            }
        }

        /// <summary>
        /// Обновить and ПриОбновленииДанных read this, so it must be set before the refresh that
        /// setting Партнер starts.
        /// </summary>
        public Data.Мероприятия Мероприятие { get; set; }
        public Thread ОбновлениеДанные;

        private decimal суммаЗаказа;

        public decimal CуммаЗаказа
        {
            get { return суммаЗаказа; }
            set { SetProperty(ref суммаЗаказа, value); }
        }


        private Партнеры партнер;

        public Партнеры Партнер
        {
            get { return партнер; }
            // The setter raises no change notice. A null partner is stored without loading
            // payments or refreshing.
            set
            {
                партнер = value;
                if(партнер is not null)
                {
                    Партнер.ПолучитьСписокОплат();
                    Task.Run(() => { ОбновитьДанные(); });
                }
            }
        }

        /// <summary>
        /// Only marks the page busy and opens no card.
        /// </summary>
        public override void ОткрытьКарточку()
        {
            IsBusy = true;
        }

        public override void Обновить()
        {
            if (ВнутреннийИсточник)
            {
                OnPropertyChanged("Список");
                IsBusy = false;
                return;
            }
            // Example: event 7 and partner 12, not groups, not design mode gives
            // "МероприятиеИД=7,ПартнерИД=12,ТолькоЛичные=Да".
            СчетчикСтоп = true;
            СправочникиWEB<ЗаявкиТовары> d = new();
            d.ОтветСписок += ОтветНаОбновить;
            string условие = "МероприятиеИД=" + Мероприятие.Id;
            if (ТолькоГруппы)
            {
                условие += ",ТолькоГруппы=Да";
            }
            условие += ",ПартнерИД=" + Партнер.Id;
            if (!ЭтоДизайн)
            {
                условие += ",ТолькоЛичные=Да";
            }
            d.UpDate(string.Empty, условие, string.Empty);
        }

        public void ОбновитьСумму()
        {
         
        }

        public override void ПриОбновленииДанных(List<ЗаявкиТовары> ответ, string ошибка)
        {
            // Sorting first keeps rows within each group ordered by item name.
            ответ = ответ.OrderBy(i => i.НоменклатураНаименование).ToList();

            // The total is reset before summing, so rows of 30 and 20 give 50 rather than adding
            // to the previous answer.
            CуммаЗаказа = decimal.Zero;
            foreach (var item in ответ)
            {
                // A row whose guest id is not in the event's guest list gets a null Гость.
                item.Гость = Мероприятие.СписокГостей.FirstOrDefault(i => i.Id == item.ГостьИД);
                CуммаЗаказа += item.Сумма;
            }

            // With named tickets, rows are grouped by the guest's parent. Otherwise they are
            // grouped by the guest. A row with no matching guest goes into a group with a null key.
            if (Мероприятие.ИменныеБилеты)
            {
                var результат = from p in ответ
                                group p by p.Гость?.Родитель into g//create the groupings   
                                select new ГруппаСправочника<Гости, ЗаявкиТовары>(g.Key, g, true);//select a result

                Группы = new(результат);
            }
            else
            {
                var результат = from p in ответ
                                group p by p.Гость into g//create the groupings   
                                select new ГруппаСправочника<Гости, ЗаявкиТовары>(g.Key, g, true);//select a result
                // If building the groups throws, Группы keeps its previous value.
                try
                {
                    Группы = new(результат);
                }
                catch (Exception)
                {

                }
            }
            // Re-links each grouped row to its guest by id after grouping.
            foreach (ГруппаСправочника<Гости, ЗаявкиТовары> группы in Группы)
            {
                foreach (ЗаявкиТовары item in группы)
                {
                    item.Гость = Мероприятие.СписокГостей.FirstOrDefault(i => i.Id == item.ГостьИД);
                }
            }

            OnPropertyChanged("Группы");
        }

        public override async void Действие(object параметр)
        {
        }

        /// <summary>
        /// Raises the return event with empty answer and error, then returns true so leaving
        /// proceeds.
        /// </summary>
        public override async Task<bool> ПередВыходом()
        {
            OnВозвратНаГлавную(string.Empty, string.Empty);
            return true;
        }

    }
}

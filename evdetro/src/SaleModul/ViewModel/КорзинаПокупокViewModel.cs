/*
 * Holds a partner's shopping cart, which may be tied to an event. Its lines are stored in
 * ЗаявкиТоварыSQLLite under a document id built from the partner and event ids. Assigning Партнер
 * starts a background reload, and Обновить reads the lines and the order total; for an event cart
 * it also groups the lines by guest into Группы. Editing a line in the popup card saves or deletes
 * it and recomputes its guest group and the total. The "Оформить заказ" action packs the lines
 * into a new Заявки for the checkout page.
 */
using evdetro.Data;
using evdetro.Мероприятия.Data;
using evdetro.Мероприятия.View;
using evdetro.Мероприятия.ViewModel;
using evdetro.SaleModul.Data;
using evdetro.SaleModul.View;
using evdetro.CaldeLin.КарточкаПозицииКорзины;
using KlientDB;
using SaleDB.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace evdetro.SaleModul.ViewModel
{
    public class КорзинаПокупокViewModel : ViewModels.BaseViewModelСписокСправочник<ЗаявкиТовары>
    {
        НоменклатураПартнеров позиция;
        public НоменклатураПартнеров Позиция
        {
            get
            {
                return позиция;
            }
            set
            {
                SetProperty(ref позиция, value);
            }
        }
        public ObservableCollection<ГруппаСправочника<Гости, ЗаявкиТовары>> Группы { get; set; }
        public Thread ОбновлениеДанные;
        string методГруппировки;
        public string МетодГруппировки
        {
            get
            {
                return методГруппировки;
            }
            set
            {
                методГруппировки = value;
                OnPropertyChanged("МетодГруппировки");
            }
        }
        decimal суммаЗаказа;
        public decimal CуммаЗаказа
        {
            get
            {
                return суммаЗаказа;
            }
            set
            {
                SetProperty(ref суммаЗаказа, value);
            }
        }
        public Заявки Документ;

        public string ГостьИД { get; set; }
        public Гости Гость { get; set; }

        public string ОтветственныйИД { get; set; }

        public Мероприятия.Data.Мероприятия Мероприятие { get; set; }
        Партнеры партнер;
        /// <summary>
        /// A non-null partner loads its payment list first and then reloads the cart on a
        /// thread-pool task, so the setter returns before the lines are in.
        /// </summary>
        public Партнеры Партнер
        {
            get
            {
                return партнер;
            }
            set
            {
                партнер = value;
                if (партнер != null)
                {
                    Партнер.ПолучитьСписокОплат();
                    Task.Run((() => { ОбновитьДанные(); }));
                }
            }
        }
        public bool ПоказатьЕстьИзменения { get; set; }

        /// <summary>
        /// Clears IsBusy before showing the popup, then waits for it to close and applies the
        /// edited quantity to storage, the lists and the totals.
        /// </summary>
        public override async void ОткрытьКарточку()
        {
            IsBusy = false;
            var popupPage = new КарточкаПозицииКорзиныPOP();
            (popupPage.BindingContext as КарточкаПозицииКорзиныViewModel).Item = ВыбранныйЭлемент;
            await Navigation.ShowPopupAsync(popupPage);

            ВыбранныйЭлемент.ОбновитьОтображение();
            // The popup changes the quantity only; the line's sum follows it before the line is saved.
            ВыбранныйЭлемент.Сумма = ВыбранныйЭлемент.Количество * ВыбранныйЭлемент.Цена;
            var source = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
            // A quantity of zero removes the line from storage and from the cart's lines (which the
            // order is made of) instead of saving it.
            if (ВыбранныйЭлемент.Количество == 0)
            {
                source.DeleteItem(ВыбранныйЭлемент.Id);
                СписокБазовый.Remove(ВыбранныйЭлемент);
                OnPropertyChanged("Список");
            }
            else
            {
                source.SaveItem(ВыбранныйЭлемент);
            }


            // The line's guest group is found by guest id. Группы stays empty unless
            // ПолучитьГостей filled it for an event cart, and then the group step is skipped.
            ГруппаСправочника<Гости, ЗаявкиТовары> гр =
            Группы.FirstOrDefault(i => (i.ГруппаИД== ВыбранныйЭлемент.ГостьИД));

            if (гр!=null)
            {
                // The line removed above leaves the event cart's guest group on screen too.
                if (ВыбранныйЭлемент.Количество == 0) гр.Remove(ВыбранныйЭлемент);
                // The group sum is recomputed from all remaining lines for that guest, so lines of
                // 100 and 250 give 350. When the edited line has no Гость object, lines are
                // matched by an empty ГостьИД instead.
                if (ВыбранныйЭлемент.Гость != null)
                    гр.Сумма = СписокБазовый.Where(i => i.ГостьИД == гр.ГруппаИД).Sum(i => i.Сумма);
                else
                    гр.Сумма = СписокБазовый.Where(i => i.ГостьИД == "").Sum(i => i.Сумма);
                OnPropertyChanged("гр");
            }

            // The order total is then read again from storage rather than adjusted by the
            // difference.
            ОбновитьСумму();
            OnPropertyChanged("Группы");
        }

        /// <summary>
        /// Starts grouped by guest, with no guest filter, and with IsBusy set until a load or the
        /// card clears it.
        /// </summary>
        public КорзинаПокупокViewModel()
        {
            Группы = new ObservableCollection<ГруппаСправочника<Гости, ЗаявкиТовары>>();
            МетодГруппировки = "По гостям";
            ГостьИД = "";
            IsBusy = true;

            Список = new ObservableRangeCollection<ЗаявкиТовары>();
            Документ = new Заявки();
        }

        public override void Обновить()
        {
            if (ВнутреннийИсточник)
            {
                OnPropertyChanged("Список");
                IsBusy = false;
                return;
            }
            this.СписокБазовый.Clear();
            this.Список.Clear();

            ЗаявкиТоварыSQLLite<ЗаявкиТовары> Источник = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
            // The document id is the partner id with the event id appended, so "P1" and "E7" give
            // "P1E7", and each partner and event pair has its own cart.
            Источник.идДокумента=Партнер.Id;
            if (Мероприятие != null)
                Источник.идДокумента += Мероприятие.Id;
            try
            {
                string Ид = null;
                if (Позиция!=null)
                {
                    Ид = Позиция.Id;
                }
                var car = new List<ЗаявкиТовары>(Источник.GetItems(Ид, ГостьИД));
                // The total is the sum of the loaded lines' Сумма, taken before they are handed to
                // ОтветНаОбновить.
                CуммаЗаказа = car.Sum(i => i.Сумма);
                OnPropertyChanged("CуммаЗаказа");
                ОтветНаОбновить(car, "", ВерсияДанных);
                if (Мероприятие != null)
                    ПолучитьГостей();

                // Event carts notify the view through Группы in ПолучитьГостей rather than through
                // Список.
                if (Мероприятие == null)
                    OnPropertyChanged("Список");
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// Reads the total again for the same document id as Обновить, with an empty item id and
        /// the current guest filter.
        /// </summary>
        public void ОбновитьСумму()
        {
            ЗаявкиТоварыSQLLite<ЗаявкиТовары> Источник = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
            Источник.идДокумента = Партнер.Id;
            if (Мероприятие != null)
                Источник.идДокумента += Мероприятие.Id;
            CуммаЗаказа = Источник.СуммаДокумента("", ГостьИД);

        }


        public override async void Действие(object параметр)
        {
            // Only the "Оформить заказ" parameter is handled, and any other value does nothing.
            // The new request carries the stored phone, the partner, the event, the current total
            // and a new collection holding the cart's line objects. The checkout page's return
            // event is wired to OnЗакрытиеКарточки before the page is pushed.
            if (параметр as string == "Оформить заказ")
            {
                IsBusy = true;
                Заявки Документ1 = new Заявки();
                evdetro.Models.ConstantSQLite Константа = new evdetro.Models.ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
                Документ1.НомерТелефона = Константа.Получить("Телефон");
                Документ1.Партнер = Партнер;
                Документ1.Мероприятие = Мероприятие;
                Документ1.СуммаДокумента = CуммаЗаказа;
                Документ1.ЭтоНовый = true;
                Документ1.Состав = new System.Collections.ObjectModel.ObservableCollection<ЗаявкиТовары>(СписокБазовый);
           

                ОформлениеЗаявкиPage newPage = new ОформлениеЗаявкиPage();
                (newPage.BindingContext as ОформлениеЗаявкиViewModel).Item = Документ1;
                (newPage.BindingContext as ОформлениеЗаявкиViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
      
                await Navigation.PushAsync(newPage);

            }

        }

        /// <summary>
        /// Fills in each line's missing Гость from the event's guest list by ГостьИД, then replaces
        /// Группы with one group per Гость. Lines still without a Гость share one group whose key
        /// is null.
        /// </summary>
        public void ПолучитьГостей()
        {
            foreach (ЗаявкиТовары стр in СписокБазовый)
            {
                if (стр.Гость == null)
                {
                    стр.Гость = Мероприятие.СписокГостей.FirstOrDefault(i => i.Id == стр.ГостьИД);
                }

            }

            IEnumerable<ГруппаСправочника<Гости, ЗаявкиТовары>> query = from p in СписокБазовый
                                                                        group p by p.Гость into g
                                                                        select new ГруппаСправочника<Гости, ЗаявкиТовары>(g.Key, g);

            Группы = new ObservableCollection<ГруппаСправочника<Гости, ЗаявкиТовары>>(query);
            OnPropertyChanged("Группы");
        }
        /// <summary>
        /// Signals "Обновить" to the main page before allowing this page to close.
        /// </summary>
        public async override Task<bool> ПередВыходом()
        {
            OnВозвратНаГлавную("Обновить", "");
            return true;
        }

        public override ContentPage ПолучитьФормуКарточки()
        {
            return new НоменклатураПартнерКарточкаИзбирательPage();
        }
    }
}

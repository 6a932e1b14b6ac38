/*
 * Shows the guests of an event, fetched from the web source filtered by event id and the list
 * options, and works out order figures for them when a partner is set. Setting Мероприятие runs
 * ОбновитьДанные on a background task, and each non-null answer goes to ОбновитьПоказатели.
 * ОбновитьПоказатели fills guest sums from local SQLite rows, asks the web source for order rows
 * that ОтветСписокЗаказов adds to guests and their groups, and counts the guests in each group.
 * Opening an item shows either a read-only guest card or, in partner-offer mode, the partner's
 * item list for that guest. Closing any page opened here recomputes the figures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using evdetro.Data;
using evdetro.Models;
using evdetro.Мероприятия.Data;
using evdetro.Мероприятия.View;
using evdetro.SaleModul.Data;
using evdetro.SaleModul.View;
using evdetro.ViewModels;
using KlientDB;
using KlientDB.API;
using SaleDB.API;
using Шифрование0;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using ConstantSQLite = evdetro.Models.ConstantSQLite;

namespace evdetro.Мероприятия.ViewModel
{
    public class ГостиСписокViewModel : BaseViewModelСписок0<Гости>
    {
        private bool режимПредложениеПартнера;
        /// <summary>
        /// Switching the mode also changes the page title, so a view bound to Титул follows the
        /// mode.
        /// </summary>
        public bool РежимПредложениеПартнера
        {
            get { return режимПредложениеПартнера; }
            set
            {
                SetProperty(ref режимПредложениеПартнера, value);
                if (режимПредложениеПартнера)
                {
                    Титул = "Подбор в разрезе по гостям";
                }
                else
                {
                    Титул = "Список гостей";
                }
            }
        }

        private Партнеры партнер;
        public Партнеры Партнер
        {
            get { return партнер; }
            set
            {
                SetProperty(ref партнер, value);
            }
        }
        private string титул;

        public string Титул
        {
            get { return титул; }
            set { SetProperty(ref титул, value); }
        }

        public Thread ОбновлениеДанные;
        private Data.Мероприятия мероприятие;

        /// <summary>
        /// The setter raises no change notice for Мероприятие itself, only for the derived order
        /// total. A null value sets the field without refreshing anything.
        /// </summary>
        public Data.Мероприятия Мероприятие
        {
            get { return мероприятие; }
            set
            {
                мероприятие = value;
                if (мероприятие is not null)
                {
                    OnPropertyChanged(nameof(СуммаЗаказа));
                    // The refresh runs on the thread pool, so the assignment returns before any
                    // data arrives.
                    Task.Run(() => { ОбновитьДанные(); });
                }
            }
        }

        /// <summary>
        /// Computed on every read from local SQLite rows whose document key is the partner id with
        /// the event id added by +=. With no partner the total is zero.
        /// </summary>
        public decimal СуммаЗаказа {
            get {
                if(Партнер is not null)
                {
                    ЗаявкиТоварыSQLLite<ЗаявкиТовары> t = new();
                    t.идДокумента = Партнер.Id;
                    if(Мероприятие is not null)
                    {
                        t.идДокумента += Мероприятие.Id;
                    }
                    // Any exception from the local read is swallowed and the total falls back to
                    // zero.
                    try
                    {
                        return new List<ЗаявкиТовары>(t.GetItems(null, "")).Sum(i=>i.Сумма);
                    }
                    catch
                    {

                    }
                }
                return decimal.Zero;
            }
        }

        public bool ПоказатьЕстьИзменения { get; set; }

        /// <summary>
        /// IsBusy starts true and is cleared when Обновить takes the internal-source path or when
        /// an opened page closes.
        /// </summary>
        public ГостиСписокViewModel()
        {
            IsBusy = true;
            Список = new ObservableRangeCollection<Гости>();
            СписокПозиций = new();
        }

        public override void ПередОткрытиемКарточки(ContentPage фр)
        {
            (фр.BindingContext as ГостиКарточкаViewModel).Мероприятие = Мероприятие;
        }

        /// <summary>
        /// With an internal source only Список is re-announced. Otherwise the web request's answer
        /// arrives later through ОтветНаОбновить. Мероприятие must be set here.
        /// </summary>
        public override void Обновить()
        {
            if (ВнутреннийИсточник)
            {
                OnPropertyChanged("Список");
                IsBusy = false;
                return;
            }

            СправочникиWEB<Гости> d = new();
            d.ОтветСписок += ОтветНаОбновить;
            // Example: event 7, groups only, not design mode gives
            // "МероприятиеИД=7,ТолькоГруппы=Да,ТолькоЛичные=Да".
            string условие = "МероприятиеИД=" + Мероприятие.Id;
            if (ТолькоГруппы)
            {
                условие += ",ТолькоГруппы=Да";
            }
            if (!ЭтоДизайн)
            {
                условие += ",ТолькоЛичные=Да";
            }
            d.UpDate(string.Empty, условие, string.Empty);
        }

        /// <summary>
        /// Both branches subscribe OnЗакрытиеКарточки to the opened page's return event, so closing
        /// it clears IsBusy and recomputes the figures.
        /// </summary>
        public override void ОткрытьКарточку()
        {
            if (!РежимПредложениеПартнера)
            {
                ContentPage p = null;
                // An empty guest id selects the admin form factory, although both factories here
                // return the same page type.
                if (ВыбранныйЭлемент.Id != "")
                {
                    p = ПолучитьФормуКарточки();
                }
                else
                {
                    p = ПолучитьФормуКарточкиАдмин();
                }
                (p.BindingContext as BaseViewModelКарточка<Гости>).ТолькоПросмотр = true;
                (p.BindingContext as BaseViewModelКарточка<Гости>).Item = ВыбранныйЭлемент;
                (p.BindingContext as BaseViewModelКарточка<Гости>).ВозвратНаГлавную += OnЗакрытиеКарточки;
                // Runs after the item is set and passes the current event to the guest card.
                ПередОткрытиемКарточки(p);
                Navigation.PushAsync(p);
            }
            else
            {
                // In partner-offer mode a modal list opens for the selected guest, carrying the
                // event, the partner and the guest's responsible id.
                НоменклатураПартнеровСписокPage p = new();
                (p.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).Мероприятие = Мероприятие;
                (p.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).Партнер = Партнер;
                (p.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).ГостьИД = ВыбранныйЭлемент.Id;
                (p.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).Гость = ВыбранныйЭлемент;
                (p.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).ОтветственныйИД = ВыбранныйЭлемент.ОтветственныйИД;
                (p.BindingContext as SaleModul.ViewModel.НоменклатураПартнеровСписокViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
                Navigation.PushModalAsync(p);
            }
        }

        public List<ЗаявкиТовары> СписокПозиций { get; set; }

        /// <summary>
        /// Receives the order rows requested in ОбновитьПоказатели. The error and date arguments
        /// are not used.
        /// </summary>
        public  void ОтветСписокЗаказов(List<ЗаявкиТовары> списокЗаявок, string ошибка, string дататхт)
        {
            
            // Every guest's order sum is zeroed first, so a repeated answer replaces the totals
            // instead of adding to them.
            foreach (Гости item in СписокБазовый)
            {
                item.СуммаЗаказа = decimal.Zero;
            }

            foreach (ЗаявкиТовары стр in списокЗаявок)
            {
                Гости гость = СписокБазовый.FirstOrDefault(i => i.Id == стр.ГостьИД);
                // Each order row is matched to a guest already in the base list. Rows with an
                // unmatched guest id are skipped.
                if (гость is null)
                {
                    continue;
                }
                // Example: guest A in group G with rows of 100 and 50 ends with A = 150 and G =
                // 150. This holds only if G is in the base list.
                гость.СуммаЗаказа += стр.Сумма;

                Гости группа = СписокБазовый.FirstOrDefault(i => i.Id == гость.IdParent);
                if (группа is not null)
                {
                    группа.СуммаЗаказа+= стр.Сумма;
                }

            }
        }

        /// <summary>
        /// Called with the web answer. A null answer leaves the current figures unchanged.
        /// </summary>
        public override void ПриОбновленииДанных(List<Гости> ответ, string данные)
        {
            if(ответ != null)
            {
                ОбновитьПоказатели(ответ);
            }
        }

        /// <summary>
        /// Starts an asynchronous web request whose rows fill СуммаЗаказа through
        /// ОтветСписокЗаказов. It then sets each guest's Сумма from local rows and the group counts
        /// synchronously, so the two kinds of sum can differ until the answer arrives.
        /// </summary>
        public void ОбновитьПоказатели(List<Гости> ответ)
        {
            if (ответ != null)
            {
                if (Партнер is not null)
                {
                    СправочникиWEB<ЗаявкиТовары> t = new();
                    t.ОтветСписок += ОтветСписокЗаказов;
                    // Unlike the local branch below, this condition reads Мероприятие.Id without a
                    // null check.
                    string Условия = "МероприятиеИД=" + Мероприятие.Id + ",ПартнерИД=" + Партнер.Id;
                    if (!ЭтоДизайн)
                    {
                        Условия += ",ТолькоЛичные=Да";
                    }
                    t.UpDate(string.Empty, Условия, string.Empty);
     
                }

                // Each guest's Сумма comes from local rows selected by that guest's id. A failing
                // read leaves that guest's Сумма as it was.
                foreach (Гости гость in ответ)
                {
                    if (Партнер is not null)
                    {
                        ЗаявкиТоварыSQLLite<ЗаявкиТовары> t = new();
                        t.идДокумента = Партнер.Id;
                        if (Мероприятие is not null)
                        {
                            t.идДокумента += Мероприятие.Id;
                        }
                        try
                        {
                            List<ЗаявкиТовары> r = new(
                                t.GetItems(null, гость.Id)
                                );
                            гость.Сумма = r.Sum(i => i.Сумма);
                        }
                        catch
                        {

                        }
                    }
                }
                //Группы
                foreach (Гости группаГостей in ответ.Where(i => i.ЭтоГруппа).ToList())
                {
                    // Only direct children that are not groups are counted. A group holding three
                    // guests and one subgroup gets 3.
                    группаГостей.КоличествоГостей = ответ.Where(i => !i.ЭтоГруппа && i.IdParent == группаГостей.Id).Count();
                }
            }
    }

        public override ContentPage ПолучитьФормуКарточки()
        {
            return new ГостиКарточкаPage();
        }

        public override ContentPage ПолучитьФормуКарточкиАдмин()
        {
            return new ГостиКарточкаPage();
        }

        /// <summary>
        /// «ОткрытьКорзину» opens the cart for the current client as the responsible person, with
        /// the same event and partner.
        /// </summary>
        public override async void Действие(object параметр)
        {
            if (параметр as string != "ОткрытьКорзину") return;
            // IsBusy stays true until the cart page closes and OnЗакрытиеКарточки clears it.
            IsBusy = true;
            КорзинаПокупокPage корзинаПокупокPage = new();
            (корзинаПокупокPage.BindingContext as SaleModul.ViewModel.КорзинаПокупокViewModel).Мероприятие = Мероприятие;
            (корзинаПокупокPage.BindingContext as SaleModul.ViewModel.КорзинаПокупокViewModel).ОтветственныйИД = ConstantSQLite.ПолучитьИДКлиента();
            (корзинаПокупокPage.BindingContext as SaleModul.ViewModel.КорзинаПокупокViewModel).Партнер = Партнер;
            (корзинаПокупокPage.BindingContext as SaleModul.ViewModel.КорзинаПокупокViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
            await Navigation.PushAsync(корзинаПокупокPage);
        }

        /// <summary>
        /// The order total is derived, so it is announced again after the indicators are recomputed
        /// over the base list.
        /// </summary>
        public override void OnЗакрытиеКарточки(string ответ, string ошибка)
        {
            IsBusy = false;
            base.OnЗакрытиеКарточки(ответ, ошибка);
            ОбновитьПоказатели(СписокБазовый);
            OnPropertyChanged(nameof(СуммаЗаказа));
        }

    }
}

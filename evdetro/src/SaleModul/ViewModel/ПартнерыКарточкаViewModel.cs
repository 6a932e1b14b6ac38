/*
 * Drives the partner card: it loads a Партнеры item from the web, shows the item's text content as
 * a document and keeps its list of payment kinds. Обновить either restores an item without an Id
 * from the local cache or asks СправочникиWEB for the item. The reply in ПолучитьОтвет fills the
 * document and then requests the payment kinds named in Item.ВидыОплат. Действие routes view
 * actions by their string parameter to pickers, lists and mode switches, and РежимВидыОплат marks
 * the payment kinds editing mode that ПередВыходом and Действие switch.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.SaleModul.View;
using evdetro.Views;
using evdetro.ViewModels;
using KlientDB;
using KlientDB.API;
using System;
using System.Collections.Generic;

namespace evdetro.SaleModul.ViewModel
{
    public class ПартнерыКарточкаViewModel : BaseViewModelКарточка<Партнеры>
    {
        public bool РедактироватьПредставление { get; set; }
        public bool РежимВидыОплат { get; set; }
        public ПартнерыКарточкаViewModel()
        {

        }

        /// <summary>
        /// In payment mode, going back only leaves that mode and returns false. Outside it,
        /// СохранитьКэш is called with an empty string and true is returned.
        /// </summary>
        public async override System.Threading.Tasks.Task<bool> ПередВыходом()
        {
            if (РежимВидыОплат)
            {
                РежимВидыОплат = false;
                OnPropertyChanged("РежимВидыОплат");
                return false;
            }

            СохранитьКэш("");

            return true;
        }

        /// <summary>
        /// Parameters are compared as exact strings, so they must match what the view sends. Each
        /// page-opening branch sets IsBusy and subscribes СбросОжидания to the page's
        /// ВозвратНаГлавную. base.Действие runs afterwards for every parameter, matched or not.
        /// </summary>
        public async override void Действие(object параметр)
        {
            if (параметр as string=="ВыборКартинки")
            {
                if (StartViewModel.РежимДизайна)
                {
                    ВыборКартинки(true);
                }
            }
            else if (параметр as string == "Виды оплат")
            {
                РежимВидыОплат = true;
                OnPropertyChanged("РежимВидыОплат");
            }
            else if (параметр as string == "Закрыть виды оплат")
            {
                Item.ЗаполнитьПоСпискуВидыОплат();
                РежимВидыОплат = false;
                OnPropertyChanged("РежимВидыОплат");
            }
            else if (параметр as string == "ДобавитьВидОплвты")
            {
                IsBusy = true;
                // The picker opens in selection mode; the chosen payment kind arrives in
                // ПартнерыКарточкаViewModel_OnВыбор, which clears IsBusy.
                ВидыОплатPage формаВыбора = new ВидыОплатPage();
                (формаВыбора.BindingContext as ВидыОплатViewModel).РежимВыбора = true;
                (формаВыбора.BindingContext as ВидыОплатViewModel).OnВыбор += ПартнерыКарточкаViewModel_OnВыбор;
                (формаВыбора.BindingContext as ВидыОплатViewModel).
                ВозвратНаГлавную += СбросОжидания;
                (формаВыбора.BindingContext as ВидыОплатViewModel).ВидыОплат = "";

                await Navigation.PushModalAsync(формаВыбора);
            }
            else if (параметр as string == "Номенклатура")
            {
                IsBusy = true;
                evdetro.SaleModul.View.НоменклатураПартнеровСписокPage форма = new View.НоменклатураПартнеровСписокPage();

                (форма.BindingContext as ViewModel.НоменклатураПартнеровСписокViewModel).Партнер = Item;
                (форма.BindingContext as ViewModel.НоменклатураПартнеровСписокViewModel).
                ВозвратНаГлавную += СбросОжидания;
                await Navigation.PushModalAsync(форма);
            }
            else if (параметр as string == "Заказы")
            {
                IsBusy = true;
                evdetro.SaleModul.View.ЗаявкиСписокPage заказы = new ЗаявкиСписокPage();
                (заказы.BindingContext as ViewModel.ЗаявкиСписокViewModel).
                ВозвратНаГлавную += СбросОжидания;
                // Orders are shown without groupings only outside design mode, and the list
                // receives this partner through Партнер.
                if (!ЭтоДизайн)
                {
                    (заказы.BindingContext as ViewModel.ЗаявкиСписокViewModel).БезГруппировок = true;
                }
                (заказы.BindingContext as ViewModel.ЗаявкиСписокViewModel).Партнер = Item;
                await Navigation.PushAsync(заказы);
            }
            base.Действие(параметр);
        }
        /// <summary>
        /// Ignores duplicates by Id: if a kind with the chosen one's Id is already listed, nothing
        /// changes. Otherwise the kind is appended and Item is announced again.
        /// </summary>
        private void ПартнерыКарточкаViewModel_OnВыбор(object объект, string error)
        {
            IsBusy = false;

            foreach (Мероприятия.Data.ВидыОплат стр in Item.СписокВидовОплат)
            {
                if (стр.Id == (объект as Мероприятия.Data.ВидыОплат).Id)
                {
                    return;
                }
            }
            Item.СписокВидовОплат.Add(объект as Мероприятия.Data.ВидыОплат);
            OnPropertyChanged("Item");

        }
        /// <summary>
        /// «Удалить» on a payment kind of the list; "Закрыть виды оплат" applies the list to the item.
        /// </summary>
        public System.Windows.Input.ICommand OnУдалитьМеню => onУдалитьМеню ??= new Xamarin.Forms.Command(НажатиеУдалитьМеню);
        Xamarin.Forms.Command onУдалитьМеню;
        void НажатиеУдалитьМеню(object объект)
        {
            Item.СписокВидовОплат.Remove(объект as Мероприятия.Data.ВидыОплат);
        }
        /// <summary>
        /// Keeps the document, stores its text from ПолучитьТХТ as Item.Содержание, and caches that
        /// same text.
        /// </summary>
        private void ПолучитьДокумент(evdetro.Data.ДокументПросмотр данные, string ошибка)
        {
            Документ = данные;
            OnPropertyChanged("Документ");
            Item.Содержание = (Документ as evdetro.Data.ДокументПросмотр).ПолучитьТХТ();
            СохранитьКэш(Item.Содержание);
        }
        /// <summary>
        /// A successful save returns the new Id in данные; once it is set, Обновить loads from the
        /// web instead of the cache.
        /// </summary>
        public override void ОтветСохранить(string данные, string ошибка)
        {
            base.ОтветСохранить(данные, ошибка);
            if (string.IsNullOrEmpty(ошибка))
            {
                Item.Id = данные;
            }
        }
        public override void Обновить()
        {
            // An empty or null Id takes the cache path: the content is restored from the cache and
            // parsed with the same markers that ПолучитьОтвет uses.
            if (Item.Id== "" || Item.Id == null)
            {
                Item.Содержание = ВосстановитьКэш();
                (Документ as evdetro.Data.ДокументПросмотр).
                 Заполнить(Item.Содержание, "#$$#", "#--#");
                OnPropertyChanged("Документ");
                return;
            }
            СправочникиWEB<Партнеры> за = new СправочникиWEB<Партнеры>();
            за.ОтветОбъект += ПолучитьОтвет;
            за.UpDateItem(Item, "");
        }
        /// <summary>
        /// Uses Item.Содержание and Item.Картинка as they are when the reply arrives. A null
        /// ВидыОплат also passes the != "" test, so only an empty string skips the payment kinds
        /// request.
        /// </summary>
        public override void ПолучитьОтвет(object данные, string ошибка)
        {
            OnPropertyChanged("Item");
            (Документ as evdetro.Data.ДокументПросмотр).
             Заполнить(Item.Содержание, "#$$#", "#--#");

            Картинка = Item.Картинка;
            OnPropertyChanged("Документ");
            OnPropertyChanged("Картинка");

            if (Item.ВидыОплат!="")
            {
                СправочникиWEB<Мероприятия.Data.ВидыОплат> costs = new СправочникиWEB<Мероприятия.Data.ВидыОплат>();
                costs.ОтветСписок += ОтветНаОбновитьВидыОплат;
                costs.UpDate(Item.ВидыОплат, "", "");
            }
        }
        void ОтветНаОбновитьВидыОплат(System.Collections.Generic.List<Мероприятия.Data.ВидыОплат> ответ,
            string ошибка, string ДатаОбмена = "")
        {
            // Replaces the collection instead of clearing it, so handlers attached to the old
            // collection no longer see later changes.
            Item.СписокВидовОплат = new System.Collections.ObjectModel.ObservableCollection<Мероприятия.Data.ВидыОплат>( ответ);
        }
        public override Xamarin.Forms.ContentPage ПолучитьФормуСписка()
        {
            return new ПартинерыСписокPage();
        }
    }
}

/*
 * Edits one guest and shows the partners linked to them. After the guest is read, ПолучитьОтвет
 * asks СправочникиWEB for the partners in ПартнерыИД, and ОтветНаОбновитьПартнеры shows them.
 * Picking a partner opens that partner's nomenclature page for this guest and event. Действие
 * handles only the group command, and ПолучитьФормуСписка supplies the event's groups as the list
 * to pick from.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Мероприятия.Data;
using evdetro.Мероприятия.Models;
using evdetro.Мероприятия.View;
using evdetro.SaleModul.Data;
using evdetro.SaleModul.ViewModel;
using evdetro.ViewModels;
using KlientDB;
using KlientDB.API;
using Xamarin.Forms;
using Шифрование0;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace evdetro.Мероприятия.ViewModel
{
    class ГостиКарточкаViewModel : BaseViewModelКарточка<Гости>
    {
        /// <summary>
        /// Starts empty and is replaced whole by each partner answer.
        /// </summary>
        public ObservableCollection<Партнеры> СписокПартеров { get; set; }

        public Партнеры ВыбранныйПартнер { get; set; }
        public Data.Мероприятия Мероприятие { get; set; }
        Партнеры выделенныйПартнер;

        /// <summary>
        /// Picking a partner marks it, resets the selection through the null branch and opens the
        /// nomenclature page modally with the event, the partner, the guest, its Id and
        /// ОтветственныйИД. IsBusy is set here, and the page's ВозвратНаГлавную is hooked to
        /// СбросОжидания. The push is not awaited.
        /// </summary>
        public Партнеры ВыделенныйПартнер {
            get { return выделенныйПартнер; }
            set
            {
                if (value != null)
                {
                    if (ВыбранныйПартнер != null)
                    {
                        ВыбранныйПартнер.Выделен = false;
                    }
                    ВыбранныйПартнер = value;
                    выделенныйПартнер = value;
                    выделенныйПартнер.Выделен = true;
                    ВыделенныйПартнер = null;
                    IsBusy = true;
                    var Страница = new evdetro.SaleModul.View.НоменклатураПартнеровСписокPage();
                    (Страница.BindingContext as НоменклатураПартнеровСписокViewModel).Мероприятие = Мероприятие;
                    (Страница.BindingContext as НоменклатураПартнеровСписокViewModel).Партнер = ВыбранныйПартнер;
                    (Страница.BindingContext as НоменклатураПартнеровСписокViewModel).ГостьИД = Item.Id;
                    (Страница.BindingContext as НоменклатураПартнеровСписокViewModel).Гость = Item;
                    (Страница.BindingContext as НоменклатураПартнеровСписокViewModel).ОтветственныйИД = Item.ОтветственныйИД;
                    (Страница.BindingContext as НоменклатураПартнеровСписокViewModel).ВозвратНаГлавную += СбросОжидания;
                    Navigation.PushModalAsync(Страница);
                }
                else
                {
                    выделенныйПартнер = value;
                    OnPropertyChanged("ВыделенныйПартнер");
                }
            }
        }

        public ГостиКарточкаViewModel()
        {
            СписокПартеров = new ObservableCollection<Партнеры>();
        }

        public override void Действие(object параметр)
        {
            // «Группа размещения» is the guest's parent: picked from the event's groups of guests.
            if (параметр as string == "ГруппаРазмещения") base.Действие("ВыбратьРодителя");
        }

        public override void ОтветСохранить(string данные, string ошибка)
        {
            base.ОтветСохранить(данные, ошибка);
            if (!string.IsNullOrEmpty(ошибка)) return;
            // The returned text becomes the guest's Id, so the next save updates this guest.
            Item.Id = данные;
        }

        public override void ПолучитьОтвет(object данные, string ошибка)
        {
            OnPropertyChanged("Item");
            // A guest whose ПартнерыИД is empty sends no request and keeps the empty list.
            if (Item.ПартнерыИД != "")
            {
                var Обновить = new СправочникиWEB<Партнеры>();
                Обновить.ОтветСписок += ОтветНаОбновитьПартнеры;
                Обновить.UpDate(Item.ПартнерыИД, "");
            }
        }

        void ОтветНаОбновитьПартнеры(List<Партнеры> ответ, string ошибка, string время = "")
        {
            // A new collection replaces the old one, so the change has to be announced for
            // bindings to see the new instance.
            СписокПартеров = new ObservableCollection<Партнеры>(ответ);
            OnPropertyChanged("СписокПартеров");
        }

        public override ContentPage ПолучитьФормуСписка()
        {
            // The event's groups of guests: set before the event, whose setter starts the load.
            var Страница = new ГостиСписокPage();
            (Страница.BindingContext as ГостиСписокViewModel).ТолькоГруппы = true;
            (Страница.BindingContext as ГостиСписокViewModel).Мероприятие = Мероприятие;
            return Страница;
        }
    }
}

/*
 * Article list view model that adds three toggleable filters (news, favourites, has discussion)
 * and a search mode to the base list. ФункцияОтбора0 keeps an article only if it passes every
 * filter that is switched on, and ФункцияОтбораТХТ0 extends the base text for an item with one
 * marker per active filter. Toggling a filter announces Список so the base reads it again. The
 * «ДобавитьСтатью» command builds a new article or group under the current group and opens it for
 * editing. The list is read again when it opens and after a card it opened closes.
 */
using evdetro.Data;
using evdetro.Views;
using KlientDB.API;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class СписокСтатейViewModel: BaseViewModelСписок0<evdetro.Data.Статьи>
    {
        public string ТекстОтбора0 { get; set; }

        public bool РежимПоиска { get; set; }

        /// <summary>
        /// Filters combine with AND, so with all three off every article passes. Example: with
        /// ФильтрНовость and ФильтИзбранное on, a news article not marked as a favourite is
        /// dropped.
        /// </summary>
        public override bool ФункцияОтбора0(Статьи объект)
        {
            bool Результат = true;

            if(ФильтрНовость)
            {
                Результат =Результат && объект.ЭтоНовость;
            }

            if(ФильтИзбранное)
            {
                Результат = Результат && объект.Избранное;
            }

            if (ФильтОбсуждение)
            {
                Результат = Результат && объект.ЕстьОбсуждение;
            }


            return Результат;
        }

        /// <summary>
        /// Example: with ФильтрНовость and ФильтОбсуждение on, a news article without a discussion
        /// yields the base text followed by «##1True##3False».
        /// </summary>
        public override string ФункцияОтбораТХТ0(Статьи объект)
        {
            string output = base.ФункцияОтбораТХТ0(объект);
            if (ФильтрНовость)
            {
                output = output + "##1" + объект.ЭтоНовость.ToString();
            }
            if (ФильтИзбранное)
            {
                output = output + "##2" + объект.Избранное.ToString();
            }
            if (ФильтОбсуждение)
            {
                output = output + "##3" + объект.ЕстьОбсуждение.ToString();
            }
            return output;

        }

        public Статьи ТекущийЭлемент { get; set; }


        public event KlientDB.API.СтатьиWEB<evdetro.Data.Статьи,evdetro.Data.Картинка,evdetro.Models.Цвет>.СобытиеСтатья OnВыборСтатьи;


        public СписокСтатейViewModel():base()
        {
        }

        #region Фильтры
        public bool ФильтрНовость { get; set; }
        public bool ФильтИзбранное { get; set; }
        public bool ФильтОбсуждение { get; set; }



        private void ОбновитьВидимость()
        {
            OnPropertyChanged("Список");
        }

        private void ОбновитьВидимостьФоново()
        {
            OnPropertyChanged("Список");
            IsBusy = false;
            ОжиданиеОтбора = false;
        }

        #endregion


        #region Другие кнопки

        public async override void Действие(object параметр)
        {

            if (параметр as string == "ЭтоНовость")
            {
                ФильтрНовость=!ФильтрНовость;
                OnPropertyChanged("ФильтрНовость");
                ОбновитьВидимость();
            }
            else if (параметр as string == "Избранное")
            {
                ФильтИзбранное=!ФильтИзбранное;
                OnPropertyChanged("ФильтИзбранное");
                ОбновитьВидимость();
            }
            else if (параметр as string == "Обсуждение")
            {
                ФильтОбсуждение = !ФильтОбсуждение;
                OnPropertyChanged("ФильтОбсуждение");
                ОбновитьВидимость();
            }
            else if (параметр as string == "Поиск")
            {
                // Leaving search mode clears both the local ТекстОтбора0 and the base ТекстОтбора.
                РежимПоиска = !РежимПоиска;
                OnPropertyChanged("РежимПоиска");
                if(!РежимПоиска)
                {
                    ТекстОтбора0 = "";
                    OnPropertyChanged("ТекстОтбора0");
                    ТекстОтбора = "";
                }
            }
            else if (параметр as string == "ДобавитьСтатью")
            {
                IsBusy = true;
                // The modal answer «Группа» makes the new item a group; any other answer creates a
                // plain article.
                string ответ= await evdetro.CaldeLin.МодальноеОкноPop.МодальноеОкно.ВыборГруппыЭлемент();

                // Both handlers are attached to the card's ВозвратНаГлавную before the page is
                // pushed, so closing the card also runs OnЗакрытиеКарточки and reloads this list.
                var Form = new СтатьяPage();
                ((Form.BindingContext as evdetro.ViewModels.СтатьяViewModel)).ВозвратНаГлавную += СбросОжидания;
                (Form.BindingContext as evdetro.ViewModels.СтатьяViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
                Статьи сообщение = new Статьи(); if (ответ == "Группа") сообщение.ЭтоГруппа = true;
                сообщение.ФорматСодержания = "ТХТ";
                сообщение.Родитель = this.ТекущаяГруппа;
                (Form.BindingContext as evdetro.ViewModels.СтатьяViewModel).Item = сообщение;

                (Form.BindingContext as evdetro.ViewModels.СтатьяViewModel).НачатьРедактировать();
                OnВозвратНаГлавную("", "");

                // PushAsync is not awaited, so Действие returns while the page is still being
                // shown.
                Navigation.PushAsync(Form);

            }

        }
        #endregion

        /// <summary>
        /// With a subscriber to OnВыборСтатьи the tapped article goes to it instead of opening.
        /// </summary>
        public override void ОткрытьКарточку()
        {
            if (OnВыборСтатьи == null) base.ОткрытьКарточку();
            else OnВыборСтатьи(ВыбранныйЭлемент, "");
        }

        public override ContentPage ПолучитьФормуКарточки()
        {
            return new СтатьяPage();
        }

        public override ContentPage ПолучитьФормуКарточкиАдмин()
        {
            return new СтатьяПолитикPage();
        }


        public System.Threading.Thread ОбновлениеДанные;
        private bool ОжиданиеОтбора;

        /// <summary>
        /// Each opening of the list reads it afresh.
        /// </summary>
        public override void ПередОткрытием()
        {
            Обновить();
        }

        /// <summary>
        /// No refresh loop runs for this list, so a card it opened reads the list again on return.
        /// </summary>
        public override void OnЗакрытиеКарточки(string ответ, string ошибка)
        {
            base.OnЗакрытиеКарточки(ответ, ошибка);
            Обновить();
        }

    }
}

/*
 * Lets the user edit one list entry's full name, short summary and its text, background and border
 * colours, all backed by the Item record held by the base view model. Обновить copies Item's
 * values into these editor properties on the main thread and takes the tile style's colours where
 * no colour text is stored. Действие then handles string commands from the view: it opens a colour
 * picker popup for each colour, or, on "ОК", writes the edited values back to Item and passes Item
 * to ItemBase.Заполнить.
 */
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using evdetro.Models;
using evdetro.CaldeLin.SelectColor;

using КлассБазыДанных = KlientDB.СправочникСКартинкой<evdetro.Data.Картинка, evdetro.Models.Цвет>;

namespace evdetro.CaldeLin.ПредставлениеКарточки
{
    public class ПредставлениеКарточкиВСпискеViewModel : evdetro.ViewModels.BaseViewModelСправоникСКартинкой<КлассБазыДанных>
    {
        /// <summary>
        /// These colour properties are plain auto-properties that raise no change notification, so
        /// any code that alters them calls OnPropertyChanged itself.
        /// </summary>
        public evdetro.Models.Цвет ФонЦвет { get; set; }
        public evdetro.Models.Цвет ТекстЦвет { get; set; }
        public evdetro.Models.Цвет РамкаЦвет { get; set; }

        string наименованиеПолное;
        public string НаименованиеПолное
        {
            get { return наименованиеПолное; }
            set { наименованиеПолное = value; OnPropertyChanged(nameof(НаименованиеПолное)); }
        }

        string краткоеСодержание;
        public string КраткоеСодержание
        {
            get { return краткоеСодержание; }
            set { краткоеСодержание = value; OnPropertyChanged(nameof(КраткоеСодержание)); }
        }

        /// <summary>
        /// Returns the group style when Item is a group and the element style otherwise, including
        /// while Item is still null.
        /// </summary>
        public СтильПлитка СтильПлитки
        {
            get
            {
                if (Item != null)
                {
                    if (Item.ЭтоГруппа) return evdetro.Models.Стиль.СтильСервиса.Группа;
                    else return evdetro.Models.Стиль.СтильСервиса.Элемент;
                }
                else return evdetro.Models.Стиль.СтильСервиса.Элемент;
            }
        }
        /// <summary>
        /// The three colour objects exist from the start, so Обновить and the picker handlers fill
        /// existing instances instead of replacing them.
        /// </summary>
        public ПредставлениеКарточкиВСпискеViewModel()
        {
            ФонЦвет = new Цвет();
            ТекстЦвет = new Цвет();
            РамкаЦвет = new Цвет();
        }
        public override async void Действие(object параметр)
        {
            if (параметр as string == "ВыборКартинки")
            {
                // The picture picker opens only when the design-mode flag is set; otherwise this
                // command does nothing.
                if (ViewModels.StartViewModel.РежимДизайна)
                    ВыборКартинки(true);
            }
            else if (параметр as string == "ОК")
            {
                // Edits reach Item only on "ОК"; each colour is stored back as text through
                // ПолучитьТХТ.
                Item.НаименованиеПолное = НаименованиеПолное;
                Item.КраткоеСодержание = КраткоеСодержание;
                Item.ЦветФонаТХТ = ФонЦвет.ПолучитьТХТ();
                Item.ЦветТекстаТХТ = ТекстЦвет.ПолучитьТХТ();
                Item.ЦветРамкаТХТ = РамкаЦвет.ПолучитьТХТ();
                ItemBase.Заполнить<КлассБазыДанных>(Item);
            }
            else if (параметр as string == "ЦветТекста")
            {
                // The picker gets the current text colour as its target. After the popup closes,
                // whatever the picker's view model then holds is copied into ТекстЦвет and the
                // binding is refreshed. The background and border branches follow the same
                // pattern.
                var popup = new SelectColorPopUp();
                (popup.BindingContext as SelectColorViewModel).ЦветПолучатель = ТекстЦвет;
                await Navigation.ShowPopupAsync(popup);
                ТекстЦвет.Заполнить((popup.BindingContext as SelectColorViewModel).ЦветПолучатель);
                OnPropertyChanged(nameof(ТекстЦвет));
            }
            else if (параметр as string == "ЦветФона")
            {
                var popup = new SelectColorPopUp();
                (popup.BindingContext as SelectColorViewModel).ЦветПолучатель = ФонЦвет;
                await Navigation.ShowPopupAsync(popup);
                ФонЦвет.Заполнить((popup.BindingContext as SelectColorViewModel).ЦветПолучатель);
                OnPropertyChanged(nameof(ФонЦвет));
            }
            else if (параметр as string == "ЦветРамки")
            {
                var popup = new SelectColorPopUp();
                (popup.BindingContext as SelectColorViewModel).ЦветПолучатель = РамкаЦвет;
                await Navigation.ShowPopupAsync(popup);
                РамкаЦвет.Заполнить((popup.BindingContext as SelectColorViewModel).ЦветПолучатель);
                OnPropertyChanged(nameof(РамкаЦвет));
            }
        }
        public override void Обновить()
        {
            // Runs on the main thread because it sets properties bound to the view.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                НаименованиеПолное = Item.НаименованиеПолное;
                КраткоеСодержание = Item.КраткоеСодержание;
                // An empty stored text means no saved colour, so the style's default applies: the
                // text colour here and the left stop of the background gradient below.
                if (Item.ЦветТекстаТХТ == "") ТекстЦвет.Заполнить(СтильПлитки.Текст.Цвет);
                else ТекстЦвет.ЗагрузитьTXT(Item.ЦветТекстаТХТ);
                if (Item.ЦветФонаТХТ == "") ФонЦвет.Заполнить(СтильПлитки.ГрадиентФона.Лево);
                else ФонЦвет.ЗагрузитьTXT(Item.ЦветФонаТХТ);
                // The border check treats null as unset too, as well as an empty string.
                if (Item.ЦветРамкаТХТ == "" || Item.ЦветРамкаТХТ == null) РамкаЦвет.Заполнить(СтильПлитки.ЦветРамки);
                else РамкаЦвет.ЗагрузитьTXT(Item.ЦветРамкаТХТ);
                OnPropertyChanged(nameof(ТекстЦвет));
                OnPropertyChanged(nameof(ФонЦвет));
                OnPropertyChanged(nameof(РамкаЦвет));
            });
        }
    }
}

/*
 * Drives one catalogue card screen of type F. The screen holds the edited Item, a picture and a
 * view document, and Действие dispatches named actions from the UI. Each action opens another page
 * or popup and subscribes a callback on that page's view model; the callback writes results back
 * into Item and raises property change notifications so the bindings refresh. ПередСохранением
 * moves the picture onto Item just before saving. ПередВыходом compares the hashes of Item and
 * ItemBase to decide whether leaving needs confirmation.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.CaldeLin.ПредставлениеКарточки;
using evdetro.CaldeLin.МодальноеОкноPop;
using evdetro.Views;
using KlientDB;
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using static evdetro.CaldeLin.МодальноеОкноPop.МодальноеОкно;

namespace evdetro.ViewModels
{
    /// <summary>
    /// F must be a card type that refers to itself, so a parent picked from a list of F can be
    /// assigned straight to Item.Родитель.
    /// </summary>
    public class BaseViewModelКарточка<F> : BaseViewModelСправоникСКартинкой<F> where F : СправочникКарточка<Картинка, Цвет, F>, new()

    {
        public string НаименованиеРодителя { get; set; }

        public object Документ { get; set; }

        /// <summary>
        /// Группа, выбранная в списке групп, становится родителем карточки.
        /// </summary>
        void ОтветВыборРодителя(object данные, string ошибка)
        {
            // If the list returns something that is not an F, such as null with an error, the
            // parent stays unchanged but IsBusy is still cleared, ending the wait started by the
            // "ВыбратьРодителя" action.
            if (данные is F родитель)
            {
                Item.Родитель = родитель;
                Item.IdParent = родитель.Id;
                НаименованиеРодителя = родитель.Наименование;
                OnPropertyChanged("НаименованиеРодителя");
            }
            IsBusy = false;
        }

        public BaseViewModelКарточка()
                                                               
        {
            // Created up front because ОбновитьФорму and the "Редактировать" action both cast
            // Документ to ДокументПросмотр.
            Документ = new ДокументПросмотр();
        }

        async public override void Действие(object параметр)
        {
            // The parameter is tested by two separate chains. For "РедактироватьПредставление" and
            // "ВыбратьРодителя" the second chain finds no match as well, so its final else also
            // passes the parameter to base.Действие.
            if (параметр as string == "РедактироватьПредставление")
            {
                var Конструктор = new ПредставлениеКарточкиВСписке();

                (Конструктор.BindingContext as ПредставлениеКарточкиВСпискеViewModel).Item = Item;
                (Конструктор.BindingContext as ПредставлениеКарточкиВСпискеViewModel).Картинка = Картинка;

                await Navigation.ShowPopupAsync(Конструктор);

                // Runs only after the popup closes, so the picture chosen in the popup is copied
                // back and the card display is refreshed.
                Картинка = (Конструктор.BindingContext as ПредставлениеКарточкиВСпискеViewModel).Картинка;
                OnPropertyChanged("Картинка");
                OnPropertyChanged("Item");
                (Item as Справочник).ОбновитьОтображение();
            }
            else if (параметр as string == "ВыбратьРодителя")
            {
                IsBusy = true;
                // The list opens in selection mode with groups only. A pick comes back through
                // ОтветВыборРодителя, and ВозвратНаГлавную is routed to СбросОжидания.
                var Форма = ПолучитьФормуСписка();
                (Форма.BindingContext as BaseViewModelСписок0<F>).OnВыбор += ОтветВыборРодителя;
                (Форма.BindingContext as BaseViewModelСписок0<F>).ВозвратНаГлавную += СбросОжидания;
                (Форма.BindingContext as BaseViewModelСписок0<F>).ПередОбновлением(Форма);
                (Форма.BindingContext as BaseViewModelСписок0<F>).ТолькоГруппы = true;
                (Форма.BindingContext as BaseViewModelСписок0<F>).РежимВыбора = true;
                (Форма.BindingContext as BaseViewModelСписок0<F>).ПередОткрытием();
                Navigation.PushModalAsync(Форма);
            }

            if (параметр as string == "Редактировать")
            {
                // The editor opens read-only on the current document, and its answer arrives in
                // ПолучитьДокумент.
                var Конструктор = new РедакторPage();
                (Конструктор.BindingContext as РедакторViewModel).Документ = Документ as ДокументПросмотр;
                (Конструктор.BindingContext as РедакторViewModel).ТолькоПросмотр = true;
                (Конструктор.BindingContext as РедакторViewModel).ОтветДокумент += ПолучитьДокумент;
                (Конструктор.BindingContext as РедакторViewModel).ВозвратНаГлавную += СбросОжидания;

                Navigation.PushAsync(Конструктор);


            }
            else if (параметр as string == "Изменить")
            {
                // A list view model is used only to obtain the admin card form, which is then
                // given the same Item instance rather than a copy.
                var Конструктор = (ПолучитьФормуСписка().BindingContext as BaseViewModelСписокСправочник<F>).ПолучитьФормуКарточкиАдмин();
                (Конструктор.BindingContext as BaseViewModelКарточка<F>).Item = Item;
                (Конструктор.BindingContext as BaseViewModelКарточка<F>).ВозвратНаГлавную += СбросОжидания; ;

                Navigation.PushAsync(Конструктор);
            }
            else base.Действие(параметр);
        }

        public void ОбновитьФорму(string message, string параметры)
        {
            // Any other message is ignored. "Обновить" rebuilds the document from the text in
            // Item.Содержание.
            if (message == "Обновить")
            {
                (Документ as ДокументПросмотр).Заполнить((Item as Справочник).Содержание);
                OnPropertyChanged("Документ");
            }
        }

        void ПолучитьДокумент(ДокументПросмотр данные, string ошибка)
        {
            // Keeps the edited document, turns it back into text in Item.Содержание and passes
            // that text to СохранитьКэш.
            Документ = данные;
            OnPropertyChanged("Документ");

            (Item as Справочник).Содержание = (Документ as ДокументПросмотр).ПолучитьТХТ();
            СохранитьКэш((Item as Справочник).Содержание);
        }

        public override void ПередОбновлением()
        {
            base.ПередОбновлением();

        }

        public override void ПолучитьОтвет(object sender, string e)
        {
            base.ПолучитьОтвет(sender, e);

        }

        public override void ПередСохранением()
        {
            Item.Картинка = Картинка;
            // Picture fields on Item are filled only when the picture has non-empty text. A
            // picture without an ID gets a new GUID first, so картинкиИД has something to
            // reference.
            if (Item.Картинка != null && Item.Картинка.КартинкаТХТ != "" && Item.Картинка.КартинкаТХТ != null)
            {
                if (Item.Картинка.ID == null || Item.Картинка.ID == "")
                {
                    Item.Картинка.ID = System.Guid.NewGuid().ToString();
                }

                Item.картинкиИД = Item.Картинка.ID;

                // Media type "1" is added to the reference: for example, ID "abc" becomes "abc#1".
                // Other types keep the bare ID.
                if (Картинка.ТипМедиа == "1")
                {
                    Item.картинкиИД += "#" + Картинка.ТипМедиа;
                }
            }
        }
        public override async Task<bool> ПередВыходом()
        {
            // Leaving is allowed without asking in view-only mode or when Item hashes the same as
            // ItemBase. Otherwise the page closes only if the warning is answered "ОК".
            if(ТолькоПросмотр || Item.GetHash() == ItemBase.GetHash()) return true;
            else if ( await МодальноеОкно.Вопрос("Предупреждение", "Имеются несохраненные изменения!!!", "Они будут утеряны!!!", ""  )  == "ОК")
                    return true;
            return false;
        }

    }
}

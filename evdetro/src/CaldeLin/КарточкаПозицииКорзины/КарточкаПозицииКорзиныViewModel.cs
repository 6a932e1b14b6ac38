/*
 * Changes the quantity of one cart line through string commands passed to Действие. Each command
 * edits Item.Количество directly, or opens a keypad popup seeded with the current quantity and
 * copies the keypad's value back once the popup closes.
 */
using evdetro.SaleModul.Data;
using evdetro.ViewModels;
using Xamarin.CommunityToolkit.Extensions;

namespace evdetro.CaldeLin.КарточкаПозицииКорзины
{
    public class КарточкаПозицииКорзиныViewModel : BaseViewModelСправочник<ЗаявкиТовары>
    {
        public КарточкаПозицииКорзиныViewModel()
        {
            ТолькоПросмотр = true;
        }

        public override async void Действие(object параметр)
        {
            // A parameter that is not a string, or matches no case, changes nothing.
            switch (параметр as string)
            {
                case "ДобавитьКоличество":
                    Item.Количество++;
                    break;
                case "УбратьКоличество":
                    // The quantity stops at zero; a line at zero leaves the cart when the popup closes.
                    if (Item.Количество > 0) Item.Количество = Item.Количество < 1 ? 0 : Item.Количество - 1;
                    break;
                case "ИзменитьКоличество":
                    var popup = new Клавиатура.Клавиатура();
                    (popup.BindingContext as Клавиатура.КлавиатураViewModel).КоличенствоПолучатель = Item.Количество;
                    // Awaiting keeps the read-back below from running until the popup closes, so
                    // an untouched keypad returns the original quantity.
                    await Navigation.ShowPopupAsync(popup);
                    Item.Количество = (popup.BindingContext as Клавиатура.КлавиатураViewModel).КоличенствоПолучатель;
                    break;
                case "УбратьИзКорзины":
                    Item.Количество = 0;
                    break;
            }
        }
    }
}

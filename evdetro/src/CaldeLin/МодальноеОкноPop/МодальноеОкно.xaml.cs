/*
 * Shows a modal popup whose view model holds the input text and the answer. Static helpers create
 * the popup, fill the view model, await ShowPopupAsync and read Результат once it is dismissed.
 * The view model can close the popup itself through a delegate handed over in the constructor.
 */
using Шифрование0;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.CaldeLin.МодальноеОкноPop
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class МодальноеОкно : Xamarin.CommunityToolkit.UI.Views.Popup
    {
        public МодальноеОкно()
        {
            // InitializeComponent must run first, because the BindingContext cast below needs a
            // МодальноеОкноViewModel; any other context makes the as-cast null and throws.
            InitializeComponent();
            (BindingContext as МодальноеОкноViewModel).ЗакрытьФормуМодально = new Событие(ЗакрытьФормуМодально);
        }
        public void ЗакрытьФормуМодально(string данные, string ошибка)
        {
            // Both close paths pass the same Dismiss value, and the helpers ignore it, so callers
            // get the answer only from Результат.
            Dismiss("Close button tapped");
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            Dismiss("Close button tapped");
        }

        public static async System.Threading.Tasks.Task<string> Вопрос(string Заголовок, string Содержание, string Последствия, string ТекстВопроса)
        {
            МодальноеОкно popup = new МодальноеОкно();
            (popup.BindingContext as МодальноеОкноViewModel).Заголовок = Заголовок;
            (popup.BindingContext as МодальноеОкноViewModel).Содержание = Содержание;
            (popup.BindingContext as МодальноеОкноViewModel).Последствия = Последствия;
            (popup.BindingContext as МодальноеОкноViewModel).ТекстВопроса = ТекстВопроса;

            await Xamarin.Forms.Application.Current.MainPage.Navigation.ShowPopupAsync(popup);

            // ShowPopupAsync finishes only after Dismiss, so Результат is read after the popup has
            // closed.
            return (popup.BindingContext as МодальноеОкноViewModel).Результат;
        }
        public static async System.Threading.Tasks.Task<string> ВыборГруппыЭлемент()
        {
            МодальноеОкно popup = new МодальноеОкно();
            // Fixed 300 by 150 size for this mode only; Вопрос keeps the default size.
            popup.Size = new Xamarin.Forms.Size(300, 150);
            (popup.BindingContext as МодальноеОкноViewModel).Режим = "ГруппаЭлемент";
            await Xamarin.Forms.Application.Current.MainPage.Navigation.ShowPopupAsync(popup);

            return (popup.BindingContext as МодальноеОкноViewModel).Результат;
        }
    }
}

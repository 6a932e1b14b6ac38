/*
 * Popup that puts the event-list view model from its binding context into selection mode, gives it
 * a callback that closes the popup, then refreshes it.
 */
using evdetro.Мероприятия.ViewModel;
using Шифрование0;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.CaldeLin.СписокВыбора
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокВыбораМероприятия : Popup
    {
        public СписокВыбораМероприятия()
        {
            // The lines below need BindingContext to be a МероприятияСписокViewModel after this
            // call, otherwise the as-cast yields null and they throw.
            InitializeComponent();

            (BindingContext as МероприятияСписокViewModel).ЗакрытьФормуМодально = new Событие(ЗакрытьФормуМодально);
            (BindingContext as МероприятияСписокViewModel).РежимВыбора = true;
            (BindingContext as МероприятияСписокViewModel).Обновить();
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            Dismiss("Close button tapped");
        }
        /// <summary>
        /// Both arguments are ignored, so any call from the view model simply dismisses the popup.
        /// </summary>
        public void ЗакрытьФормуМодально(string данные, string ошибка)
        {
            Dismiss("Close button tapped");

        }

    }

}

/*
 * Page that sends the device back button to its view model's Выход method instead of the default
 * navigation.
 */
using evdetro.Мероприятия.ViewModel;

using evdetro.ViewModels;



using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace evdetro.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class СписокМестаPage : ContentPage

    {

        public СписокМестаPage()

        {

            InitializeComponent();
        }



        /// <summary>
        /// BindingContext must be a МестаСписокViewModel when back is pressed.
        /// </summary>
        protected override bool OnBackButtonPressed()

        {
            (BindingContext as МестаСписокViewModel).Выход();



            // Returning true marks the press as handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }



    }

}

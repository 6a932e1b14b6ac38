/*
 * Sends the hardware back button to Выход on a BindingContext taken as ОпросViewModel, replacing
 * default navigation.
 */
using evdetro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПраваPage : ContentPage
    {
        public ПраваPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed() // здесь перехватывается кнопка назад
        {
            (BindingContext as ОпросViewModel).Выход();
            // True marks the press handled, so the page isn't popped automatically.
            return true;
        }
    }
}

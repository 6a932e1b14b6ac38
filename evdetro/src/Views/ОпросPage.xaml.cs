/*
 * Sends the hardware back button to Выход on the bound ОпросViewModel instead of default
 * navigation.
 */
using evdetro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОпросPage : ContentPage
    {
        public ОпросPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed() // здесь перехватывается кнопка назад
        {
            (BindingContext as ОпросViewModel).Выход();
            // True marks the press handled, so Xamarin.Forms won't pop the page itself.
            return true;
        }
    }
}

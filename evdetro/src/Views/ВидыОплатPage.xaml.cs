/*
 * A Xamarin.Forms page that hands hardware back-button presses to its view model's Выход method
 * instead of default navigation.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ВидыОплатPage : ContentPage
    {
        public ВидыОплатPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
    }
}

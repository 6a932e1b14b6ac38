/*
 * A Xamarin.Forms page that hands the hardware back button to its bound view model's Выход method
 * instead of default navigation.
 */
using evdetro.SaleModul.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КорзинаПокупокПокупательPage : ContentPage
    {
        public КорзинаПокупокПокупательPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as evdetro.ViewModels.BaseViewModel).Выход();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;

        }

    }
}

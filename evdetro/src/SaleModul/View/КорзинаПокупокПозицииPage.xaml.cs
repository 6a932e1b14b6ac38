/*
 * Xamarin.Forms page that hands the hardware back button to its bound view model's Выход method
 * instead of default navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SaleDB;
using evdetro.SaleModul.ViewModel;

namespace evdetro.SaleModul.View
{
    // Корзина 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КорзинаПокупокПозицииPage : ContentPage
    {
        public КорзинаПокупокПозицииPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must already be a BaseViewModel; returning true marks the press handled,
        /// so the platform does not pop the page itself.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as evdetro.ViewModels.BaseViewModel).Выход();
            return true;
        }

    }
}

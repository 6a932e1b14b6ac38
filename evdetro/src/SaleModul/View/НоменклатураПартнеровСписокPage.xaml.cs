/*
 * Xamarin.Forms page that hands the hardware back button to its bound view model's Выход method
 * instead of default navigation.
 */
using evdetro.ViewModels;
using evdetro.SaleModul.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class НоменклатураПартнеровСписокPage : ContentPage
    {
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();

            // Returning true marks the back press as handled, so Xamarin.Forms does not pop the
            // page itself.
            return true;
        }

        public НоменклатураПартнеровСписокPage()
        {
            InitializeComponent();
        }
    }
}

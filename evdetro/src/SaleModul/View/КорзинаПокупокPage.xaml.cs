/*
 * A Xamarin.Forms page that sends the hardware back button to its bound view model's Выход method
 * instead of the default navigation.
 */
using evdetro.SaleModul.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.ViewModels;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КорзинаПокупокPage : ContentPage
    {
        public КорзинаПокупокPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            // Returning true marks the back press as handled, so the platform does not pop this
            // page itself.
            return true;
        }
    }

}

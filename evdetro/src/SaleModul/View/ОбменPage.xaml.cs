/*
 * Loads compiled XAML and routes the hardware back button to the bound view model's Выход method.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОбменPage : ContentPage
    {
        public ОбменPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as BaseViewModel).Выход();
            // True marks the press handled, so default back navigation doesn't run.
            return true;
        }
    }
}

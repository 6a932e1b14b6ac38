/*
 * Code-behind for a page that loads its compiled XAML and routes the hardware back button to the
 * view model in its BindingContext.
 */
using Xamarin.Forms;
using evdetro.SaleModul.ViewModel;
using Xamarin.Forms.Xaml;
using evdetro.ViewModels;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПартинерыСписокPage : ContentPage
    {
        public ПартинерыСписокPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as BaseViewModel).Выход();
            // Returning true suppresses the default back navigation, so Выход alone decides what
            // happens.
            return true;
        }
    }
}

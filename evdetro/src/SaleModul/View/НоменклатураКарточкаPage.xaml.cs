/*
 * Compiled-XAML page handing the hardware back button to its view model's Выход method.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class НоменклатураКарточкаPage : ContentPage
    {
        public НоменклатураКарточкаPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var r = BindingContext as ViewModels.BaseViewModel;
            r.Выход();
            // Returning true marks the press handled, suppressing Xamarin.Forms' default back
            // navigation.
            return true;
        }
    }
}

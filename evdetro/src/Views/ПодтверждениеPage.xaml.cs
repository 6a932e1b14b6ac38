/*
 * A Xamarin.Forms page that hands the hardware back button to its bound view model's Выход method.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПодтверждениеPage : ContentPage
    {
        public ПодтверждениеPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as ViewModels.ПодтверждениеViewModel).Выход();
            // Returning true marks the back press as handled, so the platform does not pop the
            // page itself.
            return true;
        }

    }
}

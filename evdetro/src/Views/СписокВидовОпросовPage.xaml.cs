/*
 * Compiled XAML page whose back-button press is passed to its view model's Выход method.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокВидовОпросовPage : ContentPage {
        public СписокВидовОпросовPage() {
            this.InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as evdetro.ViewModels.СписокВидовОпросов).Выход();

            // Returning true marks the press as handled, so Xamarin.Forms does not pop this page
            // itself.
            return true;
        }
    }
}

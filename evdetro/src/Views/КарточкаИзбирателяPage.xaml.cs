/*
 * Page that intercepts the hardware back button, passing the exit to the bound view model's Выход
 * method instead of default navigation.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КарточкаИзбирателяPage : ContentPage
    {
        public КарточкаИзбирателяPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as КарточкаИзбирателяViewModel).Выход();

            // Returning true marks the press as handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }
    }
}

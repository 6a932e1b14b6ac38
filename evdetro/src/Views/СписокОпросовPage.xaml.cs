/*
 * Xamarin.Forms page that sends the hardware back button to its bound view model's Выход method
 * instead of the default navigation.
 */
using evdetro.ViewModels;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокОпросовPage : ContentPage
    {
        public СписокОпросовPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as СписокОпросовViewModel).Выход();
            // Returning true marks the press as handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }
    }
}

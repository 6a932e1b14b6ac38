/*
 * Xamarin.Forms page whose back button press is handed to its view model's Выход method instead of
 * the default navigation.
 */
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокОбратившихсяИзибирателейPage : ContentPage
    {
        public СписокОбратившихсяИзибирателейPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as evdetro.ViewModels.СписокОбратившихсяИзбирателейViewModul).Выход();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
    }
}

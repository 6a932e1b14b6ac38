/*
 * Code-behind for a compiled XAML page that sends the hardware back press to its view model's
 * Выход method.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ИзбранноеPage : ContentPage
    {
        public ИзбранноеPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be a BaseViewModel, or the as cast yields null and the call throws.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            // Returning true marks the press as handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }
    }
}

/*
 * Page that builds its XAML layout and sends the hardware back button to ПрофильViewModel.Выход
 * instead of default navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.ViewModels;
using evdetro.Views;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПрофильPage : ContentPage
    {
        public ПрофильPage ()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// BindingContext must be a ПрофильViewModel here.
        /// </summary>
        protected override bool OnBackButtonPressed ()
        {
            (this.BindingContext as ПрофильViewModel).Выход ();

            // True marks the press as handled, so Xamarin.Forms skips its own back navigation.
            return true;
        }
    }
}

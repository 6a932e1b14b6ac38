/*
 * Page that passes the hardware back button and the text typed in its entry to the
 * СписокСтатейViewModel held as its binding context.
 */
using evdetro.ViewModels;
using KlientDB;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокСтатейPage : ContentPage
    {
        public СписокСтатейPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as СписокСтатейViewModel).Выход();
            // Returning true stops the default back navigation, so leaving the page is left to
            // Выход.
            return true;

        }

        /// <summary>
        /// Every text change copies the entry's current text into ТекстОтбора.
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            (this.BindingContext as СписокСтатейViewModel).ТекстОтбора = (sender as Entry).Text;

        }
    }
}

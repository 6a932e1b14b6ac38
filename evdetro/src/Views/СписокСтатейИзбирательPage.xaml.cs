/*
 * Page forwarding its back button and filter text to its СписокСтатейViewModel binding context.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокСтатейИзбирательPage : ContentPage
    {
        public СписокСтатейИзбирательPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as СписокСтатейViewModel).Выход();
            // True marks the press handled, so the default page pop is skipped.
            return true;
        }
        /// <summary>
        /// Each edit copies the full Entry text into ТекстОтбора.
        /// </summary>
        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            (BindingContext as СписокСтатейViewModel).ТекстОтбора = (sender as Entry).Text;
        }
    }
}

/*
 * Page that overrides the hardware back button and hands the exit to its bound view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.Models;
using evdetro.Services;
using evdetro.Views;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОбсужденияИзбирателяPage : ContentPage
    {
        public ОбсужденияИзбирателяPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The binding context must be a СписокОбращенийИзбирателяViewModel, or the cast yields
        /// null and the call throws.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.СписокОбращенийИзбирателяViewModel).Выход();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
    }
}

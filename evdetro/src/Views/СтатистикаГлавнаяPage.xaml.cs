/*
 * Page whose hardware back press calls the bound view model's Выход instead of the default
 * navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using evdetro.ViewModels;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СтатистикаГлавнаяPage : ContentPage
    {
        public СтатистикаГлавнаяPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be a СтатистикаViewModel by the time back is pressed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((СтатистикаViewModel)BindingContext).Выход();
            // Returning true marks the press handled, so Xamarin.Forms skips its own pop.
            return true;
        }

    }
}

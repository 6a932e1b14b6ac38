/*
 * Code-behind for a Xamarin.Forms page that routes the back button to its bound view model's
 * Выход.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОпцииPage : ContentPage
    {
        public ОпцииPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as ОпцииViewModel).Выход();

            // Returning true marks the press handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }

    }
}

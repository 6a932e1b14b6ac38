/*
 * A code-behind page that loads its compiled XAML and passes back-button presses to its bound view
 * model.
 */
using evdetro.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class НоменклатураПартнерКарточкаPage : ContentPage
    {
        public НоменклатураПартнерКарточкаPage()
        {
            InitializeComponent ();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            // Returning true cancels the platform's default back navigation, so leaving the page
            // is left to Выход.
            return true;
        }
    }
}

/*
 * Page code-behind that sends the back button to its view model's Выход method.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class РедакторPage : ContentPage
    {
        public РедакторPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.РедакторViewModel).Выход();
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }        
    }

}

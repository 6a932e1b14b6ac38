/*
 * Page code-behind that gives its XAML list view to the bound view model and sends back-button
 * presses to that view model's exit method.
 */
using evdetro.ViewModels;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокОбсужденийPage : ContentPage
    {
        public СписокОбсужденийPage()
        {
            // This must run first because it builds customListView and, through the XAML, the
            // BindingContext that the next line casts.
            InitializeComponent();

            (BindingContext as СписокОбсужденийViewModel).SSList = customListView ;
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as СписокОбсужденийViewModel).Выход();
            // Returning true marks the press as handled, so the page is not popped by default.
            return true;
        }
    }
}

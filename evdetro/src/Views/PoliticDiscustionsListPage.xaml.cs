/*
 * Code-behind that gives the page's list view to its view model and sends the back button to the
 * view model's Выход method.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокОбсужденийПолитикPage : ContentPage
    {
        public СписокОбсужденийПолитикPage()
        {
            // This runs first because it creates customListView, which the next line passes to the
            // view model.
            InitializeComponent();
            (this.BindingContext as СписокОбсужденийПолитикViewModel).SSList = this.customListView;
        }
        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as СписокОбсужденийПолитикViewModel).Выход();
            // Returning true marks the back press as handled, so the default back navigation does
            // not run.
            return true;
        }
    }
}

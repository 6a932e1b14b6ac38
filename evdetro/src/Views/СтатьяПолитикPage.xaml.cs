/*
 * Policy article page: pressing back calls Выход on its BaseViewModel binding context and returns
 * true, keeping Xamarin.Forms from popping the page itself.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СтатьяПолитикPage : ContentPage
    {
        public СтатьяПолитикPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            return true;
        }
    }
}

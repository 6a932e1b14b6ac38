/*
 * A Xamarin.Forms page whose hardware back button calls its view model's Выход method instead of
 * the default navigation.
 */
using evdetro.ViewModels;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ВыборВнешнегоВидPage : ContentPage
    {
        public ВыборВнешнегоВидPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
    }
}

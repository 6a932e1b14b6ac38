/*
 * Page code-behind that clears the view model's Изменен flag once loaded and hands the hardware
 * back button to the view model's Выход method.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОсновныеНастройкиPage : ContentPage
    {
        public ОсновныеНастройкиPage()
        {
            InitializeComponent();
            (BindingContext as ОсновныеНастройкиViewModel).Изменен = false;
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ОсновныеНастройкиViewModel).Выход();
            // Returning true cancels the default back navigation, so any leaving of the page is
            // left to Выход.
            return true;
        }
    }
}

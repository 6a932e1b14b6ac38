/*
 * Compiled XAML page that sends the back button to its view model's Выход instead of default
 * navigation.
 */
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
namespace evdetro.Мероприятия.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ЗаказыПоГруппамPage : ContentPage
    {
        public ЗаказыПоГруппамPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.BaseViewModel).Выход();
            // True marks the press handled, suppressing the default page pop.
            return true;
        }
    }
}

/*
 * Xamarin.Forms page that passes the back button to its БилетыСписокViewModel binding context
 * instead of using default navigation.
 */
using evdetro.Мероприятия.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Мероприятия.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class БилетыСписокОбщийPage : ContentPage
    {
        public БилетыСписокОбщийPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as БилетыСписокViewModel).Выход();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
    }
}

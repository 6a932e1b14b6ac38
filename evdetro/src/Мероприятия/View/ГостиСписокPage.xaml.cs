/*
 * Xamarin.Forms page whose back button hands exit handling to the bound view model.
 */
using evdetro.Мероприятия.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Мероприятия.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ГостиСписокPage : ContentPage
    {
        public ГостиСписокPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ГостиСписокViewModel).Выход();
            // Returning true marks the press as handled, so the default back navigation is
            // suppressed.
            return true;
        }
    }
}

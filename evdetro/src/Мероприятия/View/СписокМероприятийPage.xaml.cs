/*
 * Forwards page lifecycle to the bound view model: disappearing completes a pending result, and
 * back presses call its exit method.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.ViewModels;
using evdetro.Мероприятия.ViewModel;

namespace evdetro.Мероприятия.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокМероприятийPage : ContentPage
    {
        public СписокМероприятийPage()
        {
            InitializeComponent();

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Completes tcs only while the view model is waiting for a result.
            if ((this.BindingContext as BaseViewModel).РежимОжиданияРезультата == true)
            {

                (this.BindingContext as BaseViewModel).tcs.SetResult(true);
            }

        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as МероприятияСписокViewModel).Выход();
            // Returning true marks the back press as handled, so Xamarin.Forms skips its default
            // pop.
            return true;
        }
    }
}

/*
 * Xamarin.Forms page that passes the hardware back button to its bound КарточкаМестаViewModel's
 * Выход method.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evdetro.Мероприятия.ViewModel;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КарточкаМестаPage : ContentPage
    {

        public КарточкаМестаPage ()
        {
            InitializeComponent ();
        }

        protected override bool OnBackButtonPressed()
        {

            КарточкаМестаViewModel model;

            // The BindingContext must be a КарточкаМестаViewModel, or this cast throws.
            model = (КарточкаМестаViewModel)this.BindingContext;

            model.Выход();


            // Returning true marks the press as handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }
    }
}

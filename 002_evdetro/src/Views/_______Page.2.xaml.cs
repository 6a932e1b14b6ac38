using Xamarin.Forms;
using evdetro.ViewModels;
using evdetro.Views;

namespace evdetro.Views
{
    public partial class ПрофильPage : ContentPage
    {
        public ПрофильPage ()
        {
            InitializeComponent ();
        }

        protected override bool OnBackButtonPressed ()
        {
            (this.BindingContext as ПрофильViewModel).Выход ();

            // Returning true suppresses the default back navigation, so only Выход runs.
            return true;
        }
    }
}

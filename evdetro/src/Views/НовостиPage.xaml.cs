/*
 * Xamarin.Forms page that loads its compiled XAML and routes hardware back presses to its view
 * model's Выход method.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class НовостиPage : ContentPage
    {
        public НовостиPage()
        {
            InitializeComponent();
        }
		protected override bool OnBackButtonPressed()
		{
            (BindingContext as НовостиViewModel).Выход();
            // Returning true marks the press as handled, so the platform does not close the page
            // by itself.
            return true;
        }
	}
}

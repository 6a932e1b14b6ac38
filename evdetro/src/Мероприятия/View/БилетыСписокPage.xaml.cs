/*
 * Page that sends the hardware back button to its view model instead of closing itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Мероприятия.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class БилетыСписокPage : ContentPage
	{
		public БилетыСписокPage()
		{
			InitializeComponent();
		}

		protected override bool OnBackButtonPressed()
		{
			(BindingContext as evdetro.Мероприятия.ViewModel.БилетыСписокViewModel).Выход();
			// Returning true marks the press as handled, so Xamarin.Forms does not pop the page
			// itself.
			return true;
		}
	}
}

/*
 * Page that fills its view model with an Контрагенты item and report kind, then refreshes it; the
 * back button is routed to the view model's Выход.
 */
using evdetro.SaleModul.ViewModel;
using SaleDB;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace evdetro.SaleModul.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OtchetPage : ContentPage
	{
		public OtchetPage()
		{
			InitializeComponent();
		}
		public OtchetPage(Контрагенты item, string видОтчета)
		{
			// Runs before the casts below, so the BindingContext loaded from XAML exists.
			InitializeComponent();
			(BindingContext as OtchetViewModel).Item = item;
			(BindingContext as OtchetViewModel).ВидОтчета = видОтчета;
			(BindingContext as OtchetViewModel).Обновить();
		}

		protected override bool OnBackButtonPressed()
		{
			(BindingContext as evdetro.ViewModels.BaseViewModel).Выход();
			// Returning true marks the press handled, so Xamarin.Forms skips its default back
			// navigation.
			return true;
		}

	}
}

/*
 * A Xamarin.Forms page that shows a record read-only by setting its view model's ТолькоПросмотр
 * flag, and hands the hardware back button to the view model's Выход. The static Открыть builds
 * and pushes a configured КарточкаМероприятияPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Мероприятия.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class КарточкаМероприятияИзбирательPage : ContentPage
	{
		public КарточкаМероприятияИзбирательPage()
		{
			InitializeComponent();
			(BindingContext as ViewModel.КарточкаМероприятияViewModel).ТолькоПросмотр = true;
			customListView.ItemTemplate = CreateCardTemplate();
		}

		protected override bool OnBackButtonPressed()
		{
			(BindingContext as ViewModel.КарточкаМероприятияViewModel).Выход();
			// Returning true marks the press as handled, so Xamarin.Forms does not pop the page
			// itself and leaving the page is up to Выход.
			return true;
		}

		public static void Открыть(Data.Мероприятия объект, Шифрование0.Событие ВозвратНаГлавную)
        {
			КарточкаМероприятияPage newPage = new КарточкаМероприятияPage();
			(newPage.BindingContext as ViewModel.КарточкаМероприятияViewModel).ТолькоПросмотр = true;
			(newPage.BindingContext as ViewModel.КарточкаМероприятияViewModel).Item = объект;
			(newPage.BindingContext as ViewModel.КарточкаМероприятияViewModel).ВозвратНаГлавную += ВозвратНаГлавную;
			// PushAsync is not awaited, so Открыть returns before navigation completes.
			Application.Current.MainPage.Navigation.PushAsync(newPage);
		}
	}
}

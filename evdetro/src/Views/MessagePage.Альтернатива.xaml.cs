using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views;

/// <summary>
/// Показ списка из таблицы Сообщения
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MessagePage : ContentPage
{
	/// <summary>
	/// Конструктор
	/// </summary>
	public MessagePage()
	{
		// Loads the XAML layout before anything else on the page runs.
		__InitComponentRuntime();
		// Tells the shared click handler another screen is active; the null-conditional skips this
		// when no handler is set.
		SystemConstants.OtherClickListener?.Invoke(true);
	}
}

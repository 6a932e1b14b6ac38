/*
 * Community Toolkit popup whose constructor only loads the layout compiled from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

using evdetro.ViewModels;
using evdetro.Models;

namespace evdetro.CaldeLin.ВыборВидаОплаты {
	// Определяет выбор
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ВыборВидаОплатыPage : Xamarin.CommunityToolkit.UI.Views.Popup {
		public ВыборВидаОплатыPage() {
			// Builds the popup content from the compiled XAML.
			InitializeComponent();
		}
    }
}

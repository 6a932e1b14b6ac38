/*
 * Shows a Community Toolkit popup from compiled XAML that closes with a text result when its click
 * handler runs.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.CaldeLin.Клавиатура
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Клавиатура : Popup
    {
        public Клавиатура()
        {
            InitializeComponent();
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            // Dismiss closes the popup and passes this string as the result to code awaiting it.
            Dismiss("Close button tapped");
        }
    }
}

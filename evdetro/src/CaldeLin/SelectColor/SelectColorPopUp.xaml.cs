/*
 * A XAML-compiled toolkit popup that loads its markup when constructed and closes itself from a
 * click handler.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.CaldeLin.SelectColor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectColorPopUp : Popup
    {
        public SelectColorPopUp()
        {
            InitializeComponent();
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            // The string becomes the popup's result for any awaiting caller.
            Dismiss("Close button tapped");
        }

    }
}

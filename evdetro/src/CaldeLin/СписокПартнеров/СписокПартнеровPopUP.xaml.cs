/*
 * Shows a toolkit popup whose button handler closes it, returning a fixed string to whoever awaits
 * its result.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.CaldeLin.СписокПартнеров
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокПартнеровPopUP : Popup
    {
        public СписокПартнеровPopUP()
        {
            // Builds the XAML-declared content, which the compiled XAML attribute lets the build
            // check in advance.
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // The string becomes the popup's result.
            Dismiss("Close button tapped");
        }
    }
}

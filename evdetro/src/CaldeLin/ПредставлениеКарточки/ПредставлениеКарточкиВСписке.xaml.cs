/*
 * Popup that closes itself when its button is tapped, returning a fixed text as its result.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms.Xaml;

namespace evdetro.CaldeLin.ПредставлениеКарточки
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПредставлениеКарточкиВСписке : Popup
    {
        public ПредставлениеКарточкиВСписке()
        {
            InitializeComponent();
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            // The string becomes the popup's result for whoever awaited it.
            Dismiss("Close button tapped");
        }

    }
}

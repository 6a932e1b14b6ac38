/*
 * A Community Toolkit popup that builds its layout from XAML and closes itself when a button is
 * tapped, returning a fixed text result.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.CaldeLin.КарточкаПозицииКорзины
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КарточкаПозицииКорзиныPOP : Popup
    {
        public КарточкаПозицииКорзиныPOP()
        {
            InitializeComponent();
        }
        void Button_Clicked(object sender, EventArgs e)
        {
            // Dismiss closes the popup and passes this string as the result to any caller awaiting
            // it.
            Dismiss("Close button tapped");
            
        }
    }
}

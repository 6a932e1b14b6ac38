/*
 * A XAML-compiled toolkit popup whose button closes it.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.CaldeLin.SelectTipGradient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectTipGradientPopUp : Popup
    {
        public SelectTipGradientPopUp()
        {
            // Builds the XAML layout; named elements are null before this runs.
            InitializeComponent();            
        }
        /// <summary>
        /// Dismiss returns this string as the popup's result.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
            => Dismiss("Close button tapped");
    }
}

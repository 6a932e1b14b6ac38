/*
 * A popup that takes the base window's size when created and calls PIN.ОбработкаДейстия whenever
 * its image changes size.
 */
using SkiaSharp;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КартинкаPopup : Popup
    {
        bool polling = true;
        public КартинкаPopup()
        {
            InitializeComponent();

            // The base window's width and height are read only once, so the popup keeps this size
            // if that window later resizes.
            this.Size = new Size(StartPage.БазовоеОкно.Width, StartPage.БазовоеОкно.Height);


        }


        private void IMG_SizeChanged(object sender, System.EventArgs e)
        {
            // Runs on every size change of the image.
            PIN.ОбработкаДейстия();
        }
    }
}

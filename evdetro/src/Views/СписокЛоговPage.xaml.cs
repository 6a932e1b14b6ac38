/*
 * A Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокЛоговPage : ContentPage
    {
        public СписокЛоговPage()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}

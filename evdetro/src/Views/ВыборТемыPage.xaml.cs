/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in build-compiled XAML.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ВыборТемыPage : ContentPage
    {
        public ВыборТемыPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}

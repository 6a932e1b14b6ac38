/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КарточкаВидОплатыPage : ContentPage
    {
        public КарточкаВидОплатыPage()
        {
            // Creates the XAML-declared controls; they are unset until this runs.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from its XAML at build time.
 */
using evdetro.Мероприятия.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Мероприятия.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class БилетыПоГруппамPage : ContentPage
    {
        public БилетыПоГруппамPage()
        {
            // Builds the XAML-declared elements; named elements are null until this call runs.
            InitializeComponent();
        }
    }
}

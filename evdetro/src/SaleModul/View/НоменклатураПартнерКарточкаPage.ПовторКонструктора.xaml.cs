/*
 * Content page whose layout comes from XAML compiled at build time and loaded on construction.
 */
using evdetro.SaleModul.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class НоменклатураПартнерКарточкаPage : ContentPage {

        public НоменклатураПартнерКарточкаPage() {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

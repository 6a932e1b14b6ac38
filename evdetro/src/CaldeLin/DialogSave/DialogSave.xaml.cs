/*
 * Xamarin.Forms content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.CaldeLin.DialogSave
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogSave : ContentView
    {
        public DialogSave()
        {
            // Builds the XAML-declared elements, which are unusable before this runs.
            InitializeComponent();
        }
    }
}

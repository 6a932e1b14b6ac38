using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОбращениеИзбирателяPage : ContentPage
    {
    }
}

/*
 * Page whose constructor builds its XAML layout and binds it to a NewItemViewModel of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.ViewModels;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewItemPage : ContentPage
    {
        public NewItemPage()
        {
            InitializeComponent();
            BindingContext = new NewItemViewModel();
        }
    }
}

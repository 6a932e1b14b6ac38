/*
 * Page whose back button calls the bound view model's Выход instead of the default navigation.
 */
using evdetro.ViewModels;
using Шифрование0;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace evdetro.Views 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ЗвпросыЛицензийPage : ContentPage
    {
        public ЗвпросыЛицензийPage()
        {
            InitializeComponent();
        }

 

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ЗапросыЛицензийViewModul).Выход();
            // Returning true marks the press handled, which suppresses the platform's default back
            // navigation.
            return true;
        }
    }
}

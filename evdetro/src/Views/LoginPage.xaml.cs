using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    /// <summary>
    /// "О программе": логотип, версия, сайт программы (LoginViewModel).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }
    }
}

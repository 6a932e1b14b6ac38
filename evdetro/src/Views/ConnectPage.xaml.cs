using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    /// <summary>
    /// Подключение к системе: профиль через сервер лицензий или ручной ввод (сервер, сервис,
    /// пользователь, пароль) и код подключения (ConnectViewModel).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectPage : ContentPage
    {
        public ConnectPage(ConnectViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }
    }
}

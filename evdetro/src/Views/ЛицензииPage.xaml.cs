using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    /// <summary>
    /// Страница для отображения списка лицензий
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ЛицензииPage : ContentPage
    {
        /// <summary>
        /// The view model is created by the XAML BindingContext element, so it exists once
        /// InitializeComponent returns.
        /// </summary>
        public ЛицензииPage()
        {
            InitializeComponent();

        }


        /// <summary>
        /// Выполняется по нажатию на системную кнопку назад
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            (BindingContext as ЛицензииViewModel).Выход();

            // Returning true stops the platform from handling back itself, so leaving the page
            // depends entirely on the view model's Выход.
            return true;

        }

    }

}

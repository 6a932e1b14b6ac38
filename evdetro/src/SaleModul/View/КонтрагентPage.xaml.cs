using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View
{
/// <summary>
/// Форма для просмотра детальной информации о контрагенте на отдельной странице
/// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КонтрагентPage : ContentPage
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public КонтрагентPage()
        {
            // SelectItem stays unset here, so the customer fields have nothing to show.
            InitializeComponent();
        }
        public КонтрагентPage(SaleDB.Контрагенты item)
        {
            // The XAML creates the view model inside InitializeComponent, so SelectItem can only
            // be set after this call.
            InitializeComponent();
            (BindingContext as SaleModul.ViewModel.КонтрагентViewModel).SelectItem = item;

        }
        /// <summary>
        /// Обработчик событий при нажатии аппаратной кнопки Назад
        /// </summary>
        /// <returns> Возвращаем False, если разрешается выполнить действия по умолчанию кнопкой Назад, в данном случае это закрывать форму, а при значении True кнопка блокируется, моно реализовать свою логику в теле обработчика</returns>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            // Returning true suppresses the default back action, so the page closes only through
            // Выход, the same path the on-screen back button's OnВыход command uses.
            return true;
        }
    }
}

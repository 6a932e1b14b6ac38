/*
 * Code-behind for a compiled XAML page that sends the hardware back button to its view model's
 * Выход method instead of the default navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SaleDB;

namespace evdetro.SaleModul.View
{
    /// <summary>
    /// Справочник контрагенты.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КонтрагентыPage : ContentPage
    {
        public КонтрагентыPage()
        {
            InitializeComponent();
            
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.BaseViewModel).Выход();
            // Returning true marks the back press as handled, so the platform does not pop the
            // page itself.
            return true;
        }
    }



}

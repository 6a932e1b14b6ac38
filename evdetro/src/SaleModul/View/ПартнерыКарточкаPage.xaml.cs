/*
 * Page whose list renders items through PartnerTileTemplate and passes back-button presses to the
 * bound view model's Выход.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПартнерыКарточкаPage : ContentPage
    {
        public ПартнерыКарточкаPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates customListView.
            customListView.ItemTemplate = new DataTemplate(new PartnerTileTemplate { root = this }.LoadDataTemplate);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as evdetro.ViewModels.BaseViewModel).Выход();
            // Returning true suppresses default back navigation.
            return true;
        }
    }
}

/*
 * Page that sets its list's item template in code and hands the back button to its view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.ViewModels;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class НоменклатураПартнерКарточкаИзбирательPage : ContentPage
    {
        public НоменклатураПартнерКарточкаИзбирательPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates customListView from the XAML.
            customListView.ItemTemplate = CreateКартинкаЭлементаTemplate();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            // True marks the press as handled, so Xamarin.Forms skips its default pop.
            return true;
        }


    }
}

/*
 * A page that passes an item and a packaging flag to its view model when built, and hands the
 * hardware back button to that view model's Выход.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ВводКоличестаPage : ContentPage
    {
        public ВводКоличестаPage()
        {
            InitializeComponent();
        }
        public ВводКоличестаPage(evdetro.Data.Номенклатура номенклатура,bool вУпаковках)
        {
            InitializeComponent();

            // This reads the binding context only after InitializeComponent has run, because the
            // cast expects that context to be in place.
            var model = BindingContext as ViewModel.ВводКоличестваViewModel;
            model.Заполнить(номенклатура, вУпаковках);
        }

        protected override bool OnBackButtonPressed()
        {
            var model = BindingContext as BaseViewModel;
            model.Выход();
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop the
            // page itself.
            return true;
        }
    }
}

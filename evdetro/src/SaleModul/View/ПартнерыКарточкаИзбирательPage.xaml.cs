using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.CaldeLin.ViewDoc;
using evdetro.SaleModul.ViewModel;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПартнерыКарточкаИзбирательPage : ContentPage
    {
        /// <summary>
        /// Code-behind only builds the XAML; the view model is created in XAML as BindingContext,
        /// and overlays stack above content by declaration order.
        /// </summary>
        public ПартнерыКарточкаИзбирательPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's Выход decides
        /// whether the page closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.BaseViewModel).Выход();
            return true;
        }
    }
}

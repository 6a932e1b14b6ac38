using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ЗаявкиСписокPage : ContentPage
    {
        /// <summary>
        /// Binding context, the view model, is created by the XAML, not here.
        /// </summary>
        public ЗаявкиСписокPage()
        {
            // Must run first; it builds the controls and creates the view model.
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

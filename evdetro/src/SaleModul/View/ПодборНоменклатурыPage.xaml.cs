/*
 * Page that hands a Заявки object to its binding-context view model for filling and routes the
 * back button to the view model's Выход.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.SaleModul.ViewModel;
using evdetro.SaleModul.Data;
using System.Runtime.CompilerServices;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПодборНоменклатурыPage : ContentPage
    {
        // конструкторы 
        public ПодборНоменклатурыPage()
        {
            InitializeComponent();
        }

        public ПодборНоменклатурыPage(Заявки заявки)
        {
            // InitializeComponent loads the XAML first, so the binding context this cast relies on
            // is in place.
            InitializeComponent();
            (BindingContext as ПодборНоменклатурыViewModel).Заполнить(заявки);
        }

        // наследуемые вызовы
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.BaseViewModel).Выход();
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop the
            // page itself.
            return true;
        }
    }
}

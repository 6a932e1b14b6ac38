using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evdetro.SaleModul.ViewModel;
using SaleDB;
using evdetro.ViewModels;
using Xamarin.Essentials;

namespace evdetro.SaleModul.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /// <summary>
    /// Страница для отображения списка заявок
    /// </summary>
    public partial class ЖурналЗаявокPage : ContentPage
    {
        /// <summary>
        /// Страница для отображения списка заявок
        /// </summary>
        public ЖурналЗаявокPage()
        {
            
            InitializeComponent ();          
        }
        /// <summary>
        /// Страница для отображения списка заявок
        /// </summary>
        /// <param name="типДокумнта">тип журнала заявок</param>
        public ЖурналЗаявокPage(int типДокумнта, Контрагенты контрагент)
        {

            // BindingContext stays null until this call creates the view model from the XAML. The
            // counterparty and journal type must be set before Инициализировать runs.
            InitializeComponent();

            if (контрагент != null)
                (BindingContext as ЖурналЗаявокViewModel).Контрагент = контрагент;
            
            (BindingContext as ЖурналЗаявокViewModel).ТипЖурнала = типДокумнта;
            (BindingContext as ЖурналЗаявокViewModel).Инициализировать();

        }
        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as BaseViewModel).Выход();         
            // Returning true cancels the default back navigation, so leaving the page is left to
            // Выход.
            return true;

        }

    }
}

/*
 * A Xamarin.Forms page whose overloaded constructor builds a new Документ from a given kind and ID
 * and hands it to the page's view model.
 */
namespace evdetro.SaleModul.View
{
    using evdetro.SaleModul.ViewModel;
    using SaleDB;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ДокументPage : ContentPage
    {
        public ДокументPage()
        {
            InitializeComponent();
        }

        public ДокументPage(string виддокумента, string ИД)
        {
            // This must run first, because the cast below expects InitializeComponent to have set
            // BindingContext to a ДокументViewModel; otherwise `as` yields null and the assignment
            // throws.
            InitializeComponent();
            Документ newItem = new Документ();
            newItem.ВидДокумента = виддокумента;
            newItem.ИДДокумента = ИД;
            (BindingContext as ДокументViewModel).Item = newItem;
        }
    }
}

/*
 * Builds the page from its compiled XAML, then binds it to a newly created view model.
 */
using evdetro.ViewModels;
using SaleDB;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using SkiaSharp;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПодтверждениеPage : ContentPage
    {
        public ПодтверждениеPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model instance.
            BindingContext = new ПодтверждениеViewModel();
        }
    }
}

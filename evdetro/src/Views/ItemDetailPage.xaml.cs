/*
 * Detail page that loads its compiled XAML and uses a new ItemDetailViewModel as its binding
 * context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.ViewModels;
using evdetro.Models;


#pragma warning disable CS0618 // Type or member is obsolete
namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailPage : ContentPage
    {
        public ItemDetailPage()
        {
            InitializeComponent();

            // Set after InitializeComponent, so the XAML bindings attach to this view model.
            BindingContext = new ItemDetailViewModel();
        }
    }
}
#pragma warning restore CS0618 // Type or member is obsolete

/*
 * Builds the Shell from its XAML, then registers two page routes under their class names so
 * navigation can resolve them.
 */
using evdetro.Views;
using Xamarin.Forms;

namespace evdetro
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            // Страницы, которые открываются через Shell.GoToAsync.
            Routing.RegisterRoute(nameof(ItemDetailPage), typeof(ItemDetailPage));
            Routing.RegisterRoute(nameof(NewItemPage), typeof(NewItemPage));
        }
    }
}

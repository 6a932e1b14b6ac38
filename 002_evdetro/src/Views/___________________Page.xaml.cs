using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОбращениеИзбирателяPage : ContentPage
    {
        public ОбращениеИзбирателяPage()
        {
            InitializeComponent();
            customListView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            customListView1.ItemTemplate = new DataTemplate(new ElementGridTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
        }
    }
}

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

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's Выход decides
        /// whether the page closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.ОбращениеИзбирателяViewModel).Выход();
            return true;
        }
    }
}

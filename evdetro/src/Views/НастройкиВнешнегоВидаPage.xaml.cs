/*
 * Page whose constructor assigns item templates to three list views, and whose back-button
 * handling depends on the view model's ГлобаальнаяСтраница value.
 */
using evdetro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class НастройкиВнешнегоВидаPage : ContentPage
    {
        public НастройкиВнешнегоВидаPage()
        {
            // Must run before the template assignments, since newsView and the custom list views
            // only exist after the XAML is loaded.
            InitializeComponent();
            newsView.ItemTemplate = new DataTemplate(new ШаблонПлиткиНовости().LoadDataTemplate);
            customListView.ItemTemplate = new DataTemplate(new ШаблонПлитки().LoadDataTemplate);
            customListView1.ItemTemplate = СоздатьШаблонПлитки();
        }

        protected override bool OnBackButtonPressed()
        {
            // BindingContext must be a НастройкиВнешнегоВидаViewModel, or the cast yields null and
            // this throws.
            if ((BindingContext as НастройкиВнешнегоВидаViewModel).ГлобаальнаяСтраница != "Редактировать")
            {
                (BindingContext as НастройкиВнешнегоВидаViewModel).СборМусора();
                // Returning false lets the default back navigation proceed.
                return false;
            }
            else
            {
                (BindingContext as НастройкиВнешнегоВидаViewModel).ВыйтиИзРежимаРедактирования();
                // Returning true consumes the back press, so the page stays open after leaving
                // edit mode.
                return true;
            }
        }

   
    }
}

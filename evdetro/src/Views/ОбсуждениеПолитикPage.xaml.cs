/*
 * Code-behind for a discussion page. The constructor gives three list views their item templates
 * and switches off the static РежимОтложенногоОтображения flag on Картинка<Data.Картинка>. The
 * hardware back button is handed to the view model's Выход, and a disappearing cell triggers
 * ОбработатьОчередь.
 */
using evdetro.Data;
using evdetro.ViewModels;
using KlientDB;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОбсуждениеПолитикPage : ContentPage
    {
        bool ПервыйРаз;
        public ОбсуждениеПолитикPage()
        {
            InitializeComponent();
            // Wrapping the method in a DataTemplate makes the list call СоздатьЯчейкуОбсуждения
            // for each new cell, while the other two views get finished templates.
            customListView.ItemTemplate = new DataTemplate(СоздатьЯчейкуОбсуждения);
            basisImagesView.ItemTemplate = СоздатьШаблонМалойКартинки();
            attachmentsView.ItemTemplate = СоздатьШаблонКартинкиСКнопками();
            // The flag is static, so this setting reaches every Картинка<Data.Картинка> use, not
            // just this page.
            Картинка<Data.Картинка>.РежимОтложенногоОтображения = false;
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ОбсуждениеПолитикViewModel).Выход();
            // Returning true cancels the default back navigation, so leaving the page depends on
            // Выход.
            return true;
        }

        private void Image_ChildrenReordered(object sender, EventArgs e)
        {

        }
        private void Image_Focused(object sender, FocusEventArgs e)
        {
            
        }
        private void Page_Appearing(object sender, EventArgs e)
        {

        }
        private void ViewCell_Appearing(object sender, EventArgs e)
        {

        }
        private void ViewCell_Disappearing(object sender, EventArgs e)
        {
            // This works on the static queue of Картинка<Data.Картинка> each time any cell
            // disappears.
            Картинка<Data.Картинка>.ОбработатьОчередь();
        }
    }
}

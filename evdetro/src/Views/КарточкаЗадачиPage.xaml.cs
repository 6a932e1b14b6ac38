/*
 * Builds the page's two lists with item templates set in code, and sends the hardware back button
 * to the bound view model's Выход method instead of default navigation.
 */
using evdetro.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КарточкаЗадачиPage : ContentPage
    {
        public КарточкаЗадачиPage()
        {
            try
            {
                InitializeComponent();
                customListView.ItemTemplate = new DataTemplate(new MessageCellTemplate().LoadDataTemplate);
                customListView1.ItemTemplate = new DataTemplate(CreateImageTile);
            }
            catch (Exception)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as КарточкаЗадачиViewModel).Выход();
            // Returning true marks the press as handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }
    }
}

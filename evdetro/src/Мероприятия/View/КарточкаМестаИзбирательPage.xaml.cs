/*
 * Page that routes the hardware back button to its bound view model instead of default navigation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Мероприятия.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КарточкаМестаИзбирательPage : ContentPage
    {
        public КарточкаМестаИзбирательPage()
        {
            InitializeComponent();
        }

        protected override Boolean OnBackButtonPressed()
        {
            (BindingContext as evdetro.Мероприятия.ViewModel.КарточкаМестаViewModel).Выход();

            // Returning true marks the press as handled, so the framework does not pop the page
            // itself.
            return true;
        }
    }
}

/*
 * Routes the system back button on this page to the binding context's Выход method instead of the
 * default navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.ViewModels;

namespace evdetro.Мероприятия.View
{
    public partial class ГостиКарточкаPage : ContentPage
    {

       


        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            // Returning true marks the press as handled, so the framework does not pop the page
            // itself.
            return true;
        }
    }
}

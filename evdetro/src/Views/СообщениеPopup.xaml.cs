/*
 * Page that callers can await: PageClosedTask completes the first time the page disappears, and
 * the back button is routed to the view model's Выход instead of closing the page.
 */
using evdetro.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СообщениеPopup : ContentPage
    {
        public Task PageClosedTask => tcs.Task;
        TaskCompletionSource<bool> tcs { get; set; } = new TaskCompletionSource<bool>();

        public СообщениеPopup()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // TrySetResult, since a later disappearance would make SetResult throw.
            tcs.TrySetResult(true);
        }

        public async Task PopAwaitableAsync()
        {
            await Navigation.PopAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as СообщениеViewModel).Выход();
            // True suppresses default back navigation.
            return true;
        }
    }
}

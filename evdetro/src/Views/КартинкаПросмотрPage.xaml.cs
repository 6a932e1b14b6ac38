/*
 * Lets callers await this page's closing through PageClosedTask, which completes only when
 * PopAwaitableAsync pops the page. The back button instead calls Выход on the BaseViewModel
 * binding context.
 */
using System.Threading.Tasks;
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КартинкаПросмотрPage : ContentPage
    {
        private TaskCompletionSource<bool> tcs { get; set; }

        public Task PageClosedTask => tcs.Task;
        public КартинкаПросмотрPage()
        {
            tcs = new TaskCompletionSource<bool>();
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public async Task PopAwaitableAsync()
        {
            await Navigation.PopAsync();
            // Runs after the pop finishes, so awaiting callers resume once the page is gone. A
            // second call would throw, because the result can be set only once.
            tcs.SetResult(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel).Выход();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }

    }
}

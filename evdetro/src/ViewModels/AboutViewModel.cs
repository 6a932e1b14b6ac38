/*
 * Sets the page title and exposes a command that opens a fixed web page in the system browser when
 * run.
 */
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";

            OpenWebCommand = new Command(async () => await Browser.OpenAsync("https://aka.ms/xamarin-quickstart"));
        }

        public ICommand OpenWebCommand { get; }
    }
}

/*
 * Backs the login page: it exposes the logo image, the design-mode flag and a fixed version
 * string, and OpenWebCommand opens the product website in the browser. Login and exit both
 * navigate to //StartPage, but exit first calls SQLiteBase.ClicKey.
 */
using System;
using Xamarin.Forms;
using evdetro.Models;
using System.Windows.Input;
using Xamarin.Essentials;
using evdetro.Services;
using evdetro.Data;
using evdetro.Images;

namespace evdetro.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        public Картинка ЛоготипЦвет => КартинкиРесурсы.ЛогоДизайнЦвет;

        public bool ЭтоДизайн => Стиль.РежимДизайна;

        public Command LoginCommand { get; }

        public UrlWebViewSource URL { set; get; }

        public LoginViewModel()
        {
            OpenWebCommand = new Command(async () => await Browser.OpenAsync("http://product-site.example"));
            LoginCommand = new Command(OnLoginClicked);
        }

        public ICommand OpenWebCommand { get; }

        public string Версия
        {
            get
            {
                return "83.19.1539";
            }
        }

        /// <summary>
        /// Navigation failures are caught and ignored, leaving the user on the current page.
        /// </summary>
        private async void OnLoginClicked(object obj)
        {
            try
            {
                await Shell.Current.GoToAsync("//StartPage");
            }
            catch
            {
            }

        }
        /// <summary>
        /// Created on first read and cached.
        /// </summary>
        Command onВыход;
        public ICommand OnВыход
        {
            get
            {
                if (onВыход == null)
                    onВыход = new Command(Выход);
                return onВыход;
            }
        }

        /// <summary>
        /// ClicKey runs before navigation, so it takes effect even if the navigation then fails.
        /// </summary>
        private async void Выход()
        {
            SQLiteBase.ClicKey();
            try
            {
                await Shell.Current.GoToAsync("//StartPage");
            }
            catch
            {
            }
            
        }
    } 
}

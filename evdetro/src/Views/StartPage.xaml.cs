/*
 * Start page that keeps a static reference to its newest instance, wires a platform notification
 * manager into its StartViewModel, and rebuilds that view model whenever an "UpdateStart" message
 * arrives. Each received notification is appended to the page as a label on the main thread.
 */
using evdetro.ViewModels;
using evdetro.Views;
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartPage : ContentPage
    {
        public static StartPage БазовоеОкно;
        public StartPage()
        {
            InitializeComponent();
            // Each new instance overwrites this static reference, so it points to the most
            // recently constructed page.
            БазовоеОкно = this;
            // The handler runs for "UpdateStart" messages sent by any BaseViewModel.
            MessagingCenter.Subscribe<BaseViewModel>
              (this, "UpdateStart",
           sender => ОбновитьФорму());
            (BindingContext as StartViewModel).notificationManager 
                = DependencyService.Get<INotificationManager>();
            (BindingContext as StartViewModel).notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
                ShowNotification(evtData.Title, evtData.Message);
            };
            // Initialize runs after the handler is attached, so notifications raised from then on
            // reach ShowNotification.
            DependencyService.Get<INotificationManager>().Initialize();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        private void ОбновитьФорму()
        {
            // The message may arrive off the UI thread, and replacing BindingContext must happen
            // on the main thread.
            MainThread.BeginInvokeOnMainThread(() => {
                //...действия которые должны выполняться в главном потоке... 
                BindingContext = new StartViewModel();
            });
        }
        /// <summary>
        /// Labels accumulate and are never removed; if Content is not a Layout&lt;View&gt;, the
        /// notification is silently dropped.
        /// </summary>
        void ShowNotification(string title, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var label = new Label()
                {
                    Text = "Notification Received:\nTitle: " + title + "\nMessage: " + message
                };
                (Content as Layout<View>)?.Children.Add(label);
            });
        }
    }
}

/*
 * Sets up the Xamarin.Forms application: it registers a data store with the dependency service and
 * then shows the app shell.
 */
using evdetro.Services;
using evdetro.Views;
using Xamarin.Forms;

namespace evdetro
{
    public partial class App : Application
    {

        public const string DATABASE_NAME = "iso.db";
        public const string ИМЯПРОДУКТА = "Изберательный штаб";

        public App()
        {
            InitializeComponent();

            // Registered before the shell is built, so anything the shell creates can resolve
            // MockDataStore through DependencyService.
            DependencyService.Register<MockDataStore>();
            MainPage = new AppShell();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
        static public string getVersion() => "80.30.0731";
    }
}

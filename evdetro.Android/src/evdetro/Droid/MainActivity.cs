/*
 * Starts the Xamarin.Forms app as the launcher activity. It creates the single SS, then registers
 * it and an Android notification manager as DependencyService singletons before App is loaded.
 * ВывестиСобытие asks the server for the number of new messages and passes the answer to
 * SSService.
 */
using Android.App;
using Android.OS;
using KlientDB.API;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace evdetro.Droid
{
    [Activity(Label = App.ИМЯПРОДУКТА, MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Единственный SS приложения
        /// </summary>
        public static SS SSService { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // Общий код получает их через DependencyService.Get<ISS>() и Get<INotificationManager>()
            SSService = new SS();
            DependencyService.RegisterSingleton<ISS>(SSService);
            DependencyService.RegisterSingleton<INotificationManager>(new AndroidNotificationManager());

            LoadApplication(new App());
        }

        /// <summary>
        /// Вывести событие о новых сообщениях
        /// </summary>
        public static void ВывестиСобытие()
        {
            // SSService stays null until OnCreate has run. Passing false means any non-zero count
            // gets notification type 2.
            SSService.ВывестиСобытие(ConnectSQLite.ОбновитьКоличествоНовыхСообщения(false));
        }
    }
}

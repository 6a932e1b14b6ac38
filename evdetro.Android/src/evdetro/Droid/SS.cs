/*
 * Android side of ISS: it creates the notification channels, starts the periodic counter job, and
 * forwards new-message results to UpdateWidgetJOB for notifications. It also signals MainWidget
 * and handles video files in app-specific DCIM storage. On Android 8.0 and later, the channels
 * created by УстановитьКаналУведомлений must exist before UpdateWidgetJOB posts to them, so the
 * job calls it at the start of each run.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Android.App.Application;
using Debug = System.Diagnostics.Debug;
using Environment = Android.OS.Environment;

namespace evdetro.Droid
{
    public partial class SS : ISS
    {
        public ISS GetISS()
        {
            // Returns the shared instance held by MainActivity, not this object.
            return MainActivity.SSService;
        }

        public event СобытиеSS GetSpeech;
        public event СобытиеSS GetShtrih;
        public event СобытиеSS GetKey;


        public void ОбновитьСчетчик() //Метод для запуска
        {
            MainWidget.ЗапускJOBS(Application.Context, 1, 900000, true);

        }

        private void УстановитьКанал(string имя, string ИДКанала, NotificationImportance важность, bool ЕстьЗначок)
        {
            // Notification channels exist only from API 26; earlier versions need no setup.
            if ((int)Build.VERSION.SdkInt < 26)
            {
                return;
            }

            string name = имя;
            string description = ИДКанала + " " + name;

            var channel = new NotificationChannel(ИДКанала, name, важность)
            {
                Description = description,
            };
            channel.SetShowBadge(ЕстьЗначок);


            var notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        public void УстановитьКаналУведомлений()
        {
            // Three channels: Channel_ID at max importance, and Channel_ID0 and Channel_ID1 at low
            // importance, the last without a badge. UpdateWidgetJOB picks among them by
            // ТипОповещения.
            УстановитьКанал(INI.NameEVENT, INI.Channel_ID, NotificationImportance.Max, true);
            УстановитьКанал(INI.NameEVENT0, INI.Channel_ID0, NotificationImportance.Low, true);
            УстановитьКанал(INI.NameEVENT1, INI.Channel_ID1, NotificationImportance.Low, false);
            evdetro.Data.Логи.Добавить("SS", "УстановитьКаналУведомлений", "", "");
        }

        public void ВывестиСобытие(KlientDB.API.ОтветоличествоНовыхСообщений данные)
        {
            UpdateWidgetJOB.ВывестиСобытие(данные);
        }

        public void ВывестиМаркер(KlientDB.API.ОтветоличествоНовыхСообщений данные)
        {
            UpdateWidgetJOB.ВывестиМаркер(данные);
        }



        public void UpdateWidget()
        {
            Intent intentIcon = new Intent(Application.Context, typeof(MainWidget));
            intentIcon.SetAction(INI.NameEVENT + "DATAUPDATE");

            MainThread.BeginInvokeOnMainThread(() =>
            {
                Application.Context.SendBroadcast(intentIcon);
            });
        }

        public string ПолучитьПутьКФайлуПоИД(string ИД, string prefix = "VID", string extension = "mp4")
        {
            var dir = Application.Context.GetExternalFilesDir(Environment.DirectoryDcim)?.AbsolutePath;
            // GetExternalFilesDir returns null when shared storage is unavailable; that case is
            // reported as NullReferenceException.
            if (dir == null)
            {
                throw (new NullReferenceException());
            }

            string base_name = prefix + "_" + ИД;

            // With the defaults, ИД "42" gives <dcim dir>/VID_42.mp4.
            var filename = System.IO.Path.Combine(dir, base_name + "." + extension);

            return filename;
        }


        public Data.Картинка ПолучитьПервыйКадрВидео(string ИмяФайла)
        {
            var retriever = new MediaMetadataRetriever();
            // A missing file or any failure yields null instead of throwing.
            try
            {
                if (File.Exists(ИмяФайла))
                {
                    retriever.SetDataSource(ИмяФайла);
                    var b = retriever.GetFrameAtIndex(0);
                    using (var memStream = new MemoryStream())
                    {
                        // Frame 0 is encoded as JPEG at quality 100. ПолучитьКартинку then builds
                        // the image, and a second resize to 120 by 180 fills КартинкаТХТ120.
                        b.Compress(Bitmap.CompressFormat.Jpeg, 100, memStream); //works
                        var картинка = Data.Картинка.ПолучитьКартинку(memStream.ToArray(), 800);
                        картинка.КартинкаТХТ120 = Data.Картинка.ИзменитьРазмерJpeg(картинка.КартинкаТХТ, 120, 180, 25);

                        return (картинка);
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}

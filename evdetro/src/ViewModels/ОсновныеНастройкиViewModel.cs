/*
 * Provides a bindable settings screen for the brand name, description text, logo and visual style,
 * loaded from and saved to the local SQLite constants store. The constructor fills the properties
 * from stored constants and publishes the loaded style through the static Стиль.СтильСервиса.
 * Editing the text or logo raises the Изменен flag. The save command writes the values locally,
 * then sends Подключение to the server and finishes in the Ответ handler. The logo can come from a
 * picked image file or a new photo, and both are stored as text in Логотип.КартинкаТХТ.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Services;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class ОсновныеНастройкиViewModel : BaseViewModel
    {
        /// <summary>
        /// Set to true by the text setters and logo handlers, and reset to false only at the end of
        /// the constructor.
        /// </summary>
        bool изменен;
        public bool Изменен
        {
            get { return изменен; }
            set
            {
                SetProperty(ref изменен, value);
            }
        }

        string торговаяМарка;
        public string ТорговаяМарка
        {
            get { return торговаяМарка; }
            // Only marks the form as changed and raises no change notification for this property
            // itself.
            set
            {
                торговаяМарка = value;
                Изменен = true;
            }
        }

        public Картинка Логотип { get; set; }
        public СтильКнопки Иконка { get; set; }

        string подключениеОписаниеНадпись;
        public string ПодключениеОписаниеНадпись
        {
            get { return подключениеОписаниеНадпись; }
            set
            {
                подключениеОписаниеНадпись = value;
                Изменен = true;
            }
        }

        Стиль стиль;
        public Стиль СтильДанные
        {
            get { return стиль; }
            set { SetProperty(ref стиль, value); }
        }

        ConnectParam подключение;
        public ConnectParam Подключение
        {
            get { return подключение; }
            set { SetProperty(ref подключение, value); }
        }

        /// <summary>
        /// Order matters here: the style is initialised before the stored theme text is loaded into
        /// it, and only then shared as the service style.
        /// </summary>
        public ОсновныеНастройкиViewModel()
        {
            Иконка = new СтильКнопки();

            Логотип = new Картинка();
            СтильДанные = new Стиль();
            СтильДанные.Инициализировать();

            ConstantSQLite Константы = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);

            СтильДанные.ЗагрузитьTXT(Константы.Получить("ДанныеТемы"));
            Стиль.СтильСервиса = СтильДанные;

            // These assignments go through the setters, which set Изменен to true, so the flag is
            // cleared again at the end of the constructor.
            ТорговаяМарка = Константы.Получить("ТорговаяМарка");
            ПодключениеОписаниеНадпись = Константы.Получить("ПодключениеОписаниеНадпись");
            Логотип.КартинкаТХТ = Константы.Получить("Логотип");
            string ИДКартинки = Константы.Получить("ИДКартинки");
            // If an image id is stored, the logo is replaced by a new Картинка built from it, and
            // the object filled from "Логотип" above is dropped.
            if (ИДКартинки != null)
            {
                Логотип = new Картинка(ИДКартинки);
            }
            Изменен = false;
            // Raised explicitly so that bindings see the reset even if SetProperty did not raise
            // it.
            OnPropertyChanged(nameof(Изменен));
        }

        public System.Windows.Input.ICommand OnCохранить
        {
            get
            {
                // The command is created on first access and reused after that.
                return onCохранить ??
                  (onCохранить = new Command(Cохранить));
            }
        }
        Command onCохранить;
        // Сохранение настроек
        void Cохранить()
        {
            // Подключение is never assigned in this class, so it must be set from outside before
            // saving, because its КартинкаСтрока is written below.
            SQLiteBase.ClicKey();
            IsBusy = true;
            ConnectSQLite _connectSQLite = new ConnectSQLite();
            ConstantSQLite Константы = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            Константы.SaveItem("ПодключениеЗаголовокНадпись", ТорговаяМарка);
            Константы.SaveItem("ТорговаяМарка", ТорговаяМарка);
            Константы.SaveItem("ПодключениеОписаниеНадпись", ПодключениеОписаниеНадпись);
            Константы.SaveItem("Логотип", Логотип.КартинкаТХТ);


            ConstantSQLite Константы0 = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase0.database);
            KlientDB.API.ConnectSQLite.ОбновитьОФормлениеПодключения(
                Логотип.КартинкаТХТ, ТорговаяМарка,
                СтильДанные.ФормаВходаКнопка.ПолучитьТХТ("#k#")
                );

            // The server's login settings take the logo from the connection sent.
            Подключение.КартинкаСтрока = Логотип.КартинкаТХТ;
            // The handler is attached before the request is sent so the reply is not missed. A
            // fresh ConnectSQLite is created on each save, so handlers do not pile up on one
            // instance.
            _connectSQLite.Ответ += СохранитьОтвет;
            _connectSQLite.УстановитьНастройкиВхода(Подключение);

        }

        /// <summary>
        /// Ignores message and ошибка, and handles every reply as a success.
        /// </summary>
        void СохранитьОтвет(string message, string ошибка)
        {
            MessagingCenter.Send<BaseViewModel>(this, "UpdateStart");
            MessagingCenter.Send<BaseViewModel>(this, "UpdateInTems");

            IsBusy = false;
            // The alert is marshalled to the main thread, whichever thread raises Ответ.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage.DisplayAlert("Сообщение", "Информация сохранена!!!", "ОК");
            });
        }

        public System.Windows.Input.ICommand OnНажатиеВыборЛоготипа
        {
            get
            {
                return onНажатиеВыборЛоготипа ??
                  (onНажатиеВыборЛоготипа = new Command(НажатиеВыборЛоготипа));
            }
        }
        Command onНажатиеВыборЛоготипа;
        async void НажатиеВыборЛоготипа()
        {
            string[] menu = new string[] { "Файл", "Фото" };
            string action = await Application.Current.MainPage.DisplayActionSheet("Выберите действие", "Отмена", null, menu);

            // Cancelling or dismissing the sheet returns neither option, so nothing changes.
            if (action == "Файл")
            {
                ВыборЛоготипа();

                OnPropertyChanged(nameof(Логотип));
            }
            else if (action == "Фото")
            {
                Изменен = true;
                // The photo is packed with the argument 200, while picked files use 600.
                Логотип.КартинкаТХТ = await Стиль.СнятьФото(200);
                OnPropertyChanged(nameof(Логотип));
            }
        }

        async void ВыборЛоготипа()
        {
            // Restricts the picker to JPEG and PNG, using the format each platform expects: type
            // identifiers on iOS, MIME types on Android and wildcard patterns on UWP.
            var customFileType = new FilePickerFileType(
    new Dictionary<DevicePlatform, IEnumerable<string>>
    {
                         { DevicePlatform.iOS, new[] { "jpeg", "png" } },
                         { DevicePlatform.Android, new[] { "image/jpeg", "image/png" } },
                         { DevicePlatform.UWP, new[] { "*.jpg", "*.jpeg", "*.png" } }
    });

            var options = new PickOptions
            {
                PickerTitle = "Wählen Sie eine oder mehrere Dateien aus",
                FileTypes = customFileType,
            };
            await PickAndShow(options);
        }

        async System.Threading.Tasks.Task<FileResult> PickAndShow(PickOptions options)
        {
            try
            {
                var result = await FilePicker.PickAsync(options);
                // A null result means the user cancelled the picker.
                if (result != null)
                {
                    // The check is case-insensitive, so "LOGO.PNG" passes. A file with any other
                    // ending is ignored, but its result is still returned.
                    if (result.FileName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) ||
                        result.FileName.EndsWith("png", StringComparison.OrdinalIgnoreCase) ||
                        result.FileName.EndsWith("bmp", StringComparison.OrdinalIgnoreCase) ||
                        result.FileName.EndsWith("jpeg", StringComparison.OrdinalIgnoreCase))
                    {
                        Stream stream = await result.OpenReadAsync();
                        MemoryStream memStream = new MemoryStream();
                        stream.CopyTo(memStream);
                        // The stream is rewound so that УпаковатьКартинку reads the copied bytes
                        // from the start.
                        memStream.Position = 0;
                        Изменен = true;

                        Логотип.КартинкаТХТ = evdetro.Models.Стиль.УпаковатьКартинку(memStream, 600);
                        OnPropertyChanged(nameof(Логотип));
                    }
                }
                return result;
            }
            catch
            {
            }
            // Any exception from picking or reading is swallowed, and the caller gets null, as it
            // would on cancel.
            return null;
        }
    }
}

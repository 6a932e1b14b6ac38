/*
 * Defines the client data classes that are stored through SQLite table attributes and shown
 * through Xamarin.Forms bindings. The core class, Картинка, holds a picture as Base64 text in a
 * full and a smaller variant. Reading a bound image property decodes that text into a cached
 * ImageSource, either on the reading thread or in Task.Run workers. The workers are throttled by
 * one static counter under a lock and announce the result with change notifications. Картинка also
 * finds its video file by ID, starts the video download, and offers static helpers that pick or
 * capture media and open a modal viewer. The other classes add list filters, log rows,
 * text-to-layout mapping and a shared tile style from Стиль.СтильСервиса on top of KlientDB and
 * SaleDB base types.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using KlientDB;
using Шифрование0;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;
using evdetro.Models;
using SkiaSharp;
using System.IO;
using System.Threading;
using Xamarin.Essentials;
using System.Linq;
using evdetro.Services;
using evdetro.Views;
using evdetro.ViewModels;

namespace evdetro.Data
{
    /// <summary>
    /// Mapped to table "kartinki"; it passes itself as the base type argument, so overrides such as
    /// ОбновитьСтатусВидео are typed as Картинка.
    /// </summary>
    [SQLite.Table("kartinki")]
    public class Картинка : KlientDB.Картинка<Картинка>
    {
        /// <summary>
        /// Cache for the image decoded from КартинкаТХТ120 (or from the full text when that is
        /// empty); null means not decoded yet, and clearing it forces a new decode on the next
        /// read.
        /// </summary>
        public ImageSource картинкаЭлемента0 = null;
        /// <summary>
        /// Cache for the image decoded from the full text КартинкаТХТ; it is filled either
        /// synchronously by КартинкаЭлемента or in the background by ЗаполнитьImage.
        /// </summary>
        public ImageSource картинкаЭлемента = null;

        /// <summary>
        /// Static, so one value is shared by every instance.
        /// </summary>
        public static Картинка Буфер = null;

        /// <summary>
        /// Guards КоличествоПотоковРаспаковка so the limit check and the increment in
        /// ЗанятьПотокРаспаковки happen as one step.
        /// </summary>
        private static readonly object замокРаспаковки = new object();

#pragma warning disable CS0693 // Type parameter has the same name as the type parameter from outer type
        /// <summary>
        /// Picks the video icon by role and transfer state: the creator gets ВидеоЦвет once the
        /// attachment is uploaded and the upload icon before that. Anyone else gets ВидеоЦвет once
        /// it is downloaded and the download icon before that.
        /// </summary>
        public override Картинка ОбновитьСтатусВидео()
#pragma warning restore CS0693 // Type parameter has the same name as the type parameter from outer type
        {
            if (ЭтоСоздатель)
            {
                if (ВложениеВыгружено) return evdetro.Models.Стиль.СтильСервиса.Иконки.ВидеоЦвет;
                return evdetro.Models.Стиль.СтильСервиса.Иконки.ВидеоВыгрузкаЦвет;
            }
            if (ВложениеЗагружено) return evdetro.Models.Стиль.СтильСервиса.Иконки.ВидеоЦвет;
            return evdetro.Models.Стиль.СтильСервиса.Иконки.ВидеоЗагрузкаЦвет;
        }
        #region "System"


        #region Картинка 

        /// <summary>
        /// Display size fitted into a 400-unit box, set by ОбновитьImage; the stored pixel size
        /// lives in ШиринаКартинки and ВысотаКартинки.
        /// </summary>
        public int Ширина
        {
            get;
            set;
        }
        public int Высота
        {
            get;
            set;
        }

        /// <summary>
        /// Fills in and saves the pixel size on first use, then scales it so the longer side is
        /// 400. For example, 1200x900 gives 400x300 and 600x800 gives 300x400. A square image takes
        /// the else branch, and integer division truncates.
        /// </summary>
        public override void ОбновитьImage()
        {
            if (картинкаТХТ != null)
            {
                if (ВысотаКартинки == 0)
                {
                    OnPropertyChanged(nameof(НеПустая));

                }
                if (ШиринаКартинки == 0)
                {
                    // The helper returns [width, height]; Save persists them so later calls skip
                    // reading the size from the string.
                    int[] асс = ПолучитьРазмерBitmapИзСтроки();
                    ШиринаКартинки = асс[0];
                    ВысотаКартинки = асс[1];
                    Save();
                }
                // Rechecked because the size read can still yield 0. The else branch is reached
                // only when width is nonzero and height is at least width, so its division by
                // ВысотаКартинки never divides by zero.
                if (ШиринаКартинки != 0)
                {
                    if (ШиринаКартинки > ВысотаКартинки)
                    {
                        Ширина = 400;
                        Высота = Ширина * ВысотаКартинки / ШиринаКартинки;
                    }
                    else
                    {
                        Высота = 400;
                        Ширина = Высота * ШиринаКартинки / ВысотаКартинки;
                    }
                    OnPropertyChanged(nameof(Ширина));
                    OnPropertyChanged(nameof(Высота));
                }
            }
            ;
            // Raised even when there is no text, so bindings re-read КартинкаЭлемента after every
            // refresh.
            OnPropertyChanged(nameof(КартинкаЭлемента));
        }

        public override void ОбновитьImage0()
        {
            OnPropertyChanged(nameof(КартинкаЭлемента0));
        }
        /// <summary>
        /// Drops both caches and notifies all three image properties, so each binding re-reads and
        /// triggers a fresh decode from the stored text.
        /// </summary>
        public override void ОбновитьImageВсе()
        {
            картинкаЭлемента = null;
            картинкаЭлемента0 = null;
            OnPropertyChanged(nameof(КартинкаЭлемента));
            OnPropertyChanged(nameof(КартинкаЭлемента0));
            OnPropertyChanged(nameof(КартинкаЭлемента1));
        }

        /// <summary>
        /// Clears the decoded images before the base release, so the next read decodes again from
        /// text.
        /// </summary>
        public override void ОсвободитьРессурсы()
        {
            картинкаЭлемента0 = null;
            картинкаЭлемента = null;
            base.ОсвободитьРессурсы();
        }

        /// <summary>
        /// Returns the cached small image if there is one. Otherwise, with no small text, it
        /// returns the full cache or starts a background full decode and returns null; the picture
        /// arrives later through change notifications. With neither text present and
        /// ТребуетсяЗагрузка set, it asks for a background update instead.
        /// </summary>
        [SQLite.Ignore]
        public ImageSource КартинкаЭлемента0
        {
            get
            {
                if (картинкаЭлемента0 != null)
                {
                    return картинкаЭлемента0;
                }
                if (КартинкаТХТ120 == "" || КартинкаТХТ120 == null)
                {
                    if (картинкаЭлемента != null)
                        return картинкаЭлемента;
                    if (КартинкаТХТ == "" || КартинкаТХТ == null)
                    {
                        if (ТребуетсяЗагрузка)
                        {
                            // Only requests the data; the property still returns null on this
                            // read.
                            UPDateФоново();
                        }
                        return null;
                    }
                    Task.Run(() =>
                    {
                        ЗаполнитьImage();
                    });
                    return null;
                }
                try
                {
                    if (картинкаЭлемента0 == null)
                    {
                        Task.Run(() =>
                        {
                            ЗаполнитьImage120();
                        });
                    }
                    return картинкаЭлемента0;
                }
                catch {
                    КартинкаТХТ = "";
                    Save();
                    return null;
                }
            }
        }

        /// <summary>
        /// Like КартинкаЭлемента but never decodes on the reading thread. The first read returns
        /// null, and the image arrives through the КартинкаЭлемента1 notification from
        /// ЗаполнитьImage, unless deferred display mode queues it instead.
        /// </summary>
        [SQLite.Ignore]
        public ImageSource КартинкаЭлемента1
        {
            get
            {
                if (картинкаЭлемента != null)
                {
                    OnPropertyChanged(nameof(НеПустая));
                    return картинкаЭлемента;
                }
                if (КартинкаТХТ == "" || КартинкаТХТ == null)
                {
                    if (ТребуетсяЗагрузка)
                    {
                        UPDateФоново();
                        return null;
                    }
                }
                // This is also reached when the text is empty and no download is required;
                // ЗаполнитьImage then stores null because ПолучитьКартинкуИзСтроки returns null
                // for empty text.
                if (картинкаЭлемента == null)
                {
                    
                    Task.Run(() =>
                    {         
                        ЗаполнитьImage();
                    });
                }
                return картинкаЭлемента;
            }
        }

        /// <summary>
        /// Decodes synchronously on the thread that reads it, caches the result and starts the
        /// video download in the background. A decoding exception blanks and saves the text, so
        /// later reads return null without retrying.
        /// </summary>
        [SQLite.Ignore]
        public ImageSource КартинкаЭлемента
        {
            get
            {
                if (картинкаЭлемента != null)
                {
                    OnPropertyChanged(nameof(НеПустая));
                    return картинкаЭлемента;
                }
                if (КартинкаТХТ == "" || КартинкаТХТ == null)
                {
                    if (ТребуетсяЗагрузка)
                    {
                        UPDateФоново();
                    }
                    return null;
                }
                try
                {
                    картинкаЭлемента = evdetro.Models.Стиль.ПолучитьКартинкуИзСтроки(КартинкаТХТ);
                    ЗагрузитьВидеоФоново();
                    OnPropertyChanged(nameof(НеПустая));
                    return картинкаЭлемента;
                }
                catch
                {
                    КартинкаТХТ = "";
                    Save();
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds the expected video path from ID through the ISS service. If the file exists, an
        /// empty ТипМедиа is set to "1" and saved, and the path is returned. Otherwise it returns
        /// null and, for a media type "1" item not yet downloaded, starts UPDateВидео once.
        /// </summary>
        [SQLite.Ignore]
        public string ПутьКВложению
        {
            get
            {
                if (ID == null) return null;
                string путь = (DependencyService.Get<ISS>()).ПолучитьПутьКФайлуПоИД(ID, "VID", "mp4");
                if (File.Exists(путь))
                {
                    if (ТипМедиа == null || ТипМедиа == "")
                    {
                        ТипМедиа = "1";
                        Save();
                    }
                    OnPropertyChanged(nameof(ТипМедиа));
                    return путь;
                }
                // идетЗагрузкаВидео is set before the task starts, so repeated reads while the
                // download runs do not start another one.
                if (идетЗагрузкаВидео) return null;
                if (ТипМедиа == "1" && !ВложениеЗагружено && !идетЗагрузкаВидео)
                {
                    идетЗагрузкаВидео = true;
                    Task.Run(() =>
                    {
                        UPDateВидео();
                    });
                }
                return null;
            }
        }

        /// <summary>
        /// Background worker for the full image. A limit of 1 means it waits until the shared
        /// counter is 0, so it runs only when no other full or small decode is in progress.
        /// </summary>
        private void ЗаполнитьImage()
        {
            ЗанятьПотокРаспаковки(1);

            try
            {
                картинкаЭлемента = ПолучитьКартинкуИзСтроки();
                // The text field is kept after decoding, so the picture can be rebuilt when
                // картинкаЭлемента is dropped.
                // In deferred display mode, the change notification is left to whoever drains
                // ОчередьКартинок, so the item is queued instead of being announced here.
                if (РежимОтложенногоОтображения)
                {
                    ОчередьКартинок.Add(this);
                }
                else
                {
                    OnPropertyChanged(nameof(КартинкаЭлемента0));
                    OnPropertyChanged(nameof(КартинкаЭлемента1));
                }
                // The slot is released on both the success and the exception path; a missed
                // release would leave later callers of ЗанятьПотокРаспаковки polling forever.
                ОсвободитьПотокРаспаковки();

            }
            catch
            {
                ОсвободитьПотокРаспаковки();
            }
            // These two updates run whether or not the decode succeeded.
            СборщикМусора++;
            evdetro.ViewModels.StartViewModel.СчетчикПотока = 4000;
        }
        /// <summary>
        /// Background worker for the small image. With a limit of 4, up to four such decodes share
        /// the counter, but each waits while the count is 4 or more.
        /// </summary>
        private void ЗаполнитьImage120()
        {
            ЗанятьПотокРаспаковки(4);

            try
            {
                картинкаЭлемента0 = ПолучитьКартинкуИзСтроки120();
                OnPropertyChanged(nameof(КартинкаЭлемента0));
                ОсвободитьПотокРаспаковки();
            }
            catch
            {
                ОсвободитьПотокРаспаковки();

            }
        }

        /// <summary>
        /// Waits until fewer than предел decodes run, then counts this one in; the check and the
        /// count are one step under the lock.
        /// </summary>
        static void ЗанятьПотокРаспаковки(int предел)
        {
            while (true)
            {
                lock (замокРаспаковки)
                {
                    if (КоличествоПотоковРаспаковка < предел)
                    {
                        КоличествоПотоковРаспаковка++;
                        return;
                    }
                }
                // Sleeps outside the lock so other threads can take it to release their slots; the
                // caller's thread, a Task.Run worker here, stays blocked while it polls every 20
                // ms.
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Must be called exactly once for each successful ЗанятьПотокРаспаковки, or the count
        /// drifts.
        /// </summary>
        static void ОсвободитьПотокРаспаковки()
        {
            lock (замокРаспаковки) КоличествоПотоковРаспаковка--;
        }

        /// <summary>
        /// The Base64 text is decoded once into a byte array. The stream factory opens a new
        /// MemoryStream over those bytes on every call, so the ImageSource can be loaded more than
        /// once. Invalid Base64 throws FormatException.
        /// </summary>
        public ImageSource ПолучитьКартинкуИзСтроки()
        {
            if (КартинкаТХТ == "" || КартинкаТХТ == null) return null;
            Byte[] тип = Convert.FromBase64String(КартинкаТХТ);
            return ImageSource.FromStream(() => new MemoryStream(тип));
        }
        /// <summary>
        /// Falls back to the full text when there is no small variant, so callers of the small
        /// image still get a picture.
        /// </summary>
        public ImageSource ПолучитьКартинкуИзСтроки120()
        {
            if (КартинкаТХТ120 == "" || КартинкаТХТ120 == null) // если вдруг старый клиент
            {
                return ПолучитьКартинкуИзСтроки();
            }
            Byte[] тип = Convert.FromBase64String(КартинкаТХТ120);
            return ImageSource.FromStream(() => new MemoryStream(тип));
        }

        #endregion




        /// <summary>
        /// Returns the one shared service style; every instance sees the same object.
        /// </summary>
        [SQLite.Ignore]
        public evdetro.Models.Стиль Стиль
        {
            get
            {
                return evdetro.Models.Стиль.СтильСервиса;
            }
        }

        /// <summary>
        /// Adjusts the background bitmap row by row to match the picture. For each row, 10 pixel
        /// pairs near the left edge (columns 5 to 14) and the right edge (Width-5 down to Width-14)
        /// of both bitmaps feed two gradients. After both are normalized, every background pixel in
        /// the row is replaced by ГрадиентНормаль.Получить.
        /// </summary>
        static public void НормализироватФон(SKBitmap Фон, SKBitmap картинка)
        {
            SKColor[] карIX = картинка.Pixels;
            SKColor[] фонIX = Фон.Pixels;
            Int32 количествоX = 10;

            // х runs over rows. Both arrays are indexed with картинка.Width, so the two bitmaps
            // are treated as having the same width, and the picture needs at least 15 columns for
            // the edge samples to stay within the row.
            for (Int32 х = 0; х < картинка.Height; х++)
            {
                ГрадиентНормаль градиент = new ГрадиентНормаль();
                // ищем контрасные цвета по бокам комнаты
                for (Int32 y = 0; y < количествоX; y++)
                {
                    SKColor цвет1 = карIX[картинка.Width * х + y + 5];
                    SKColor цвет2 = карIX[картинка.Width * х + картинка.Width - y - 5];
                    градиент.Картинка.Добавить(карIX[картинка.Width * х + y + 5], карIX[картинка.Width * х + картинка.Width - y - 5]);
                    градиент.Фон.Добавить(фонIX[картинка.Width * х + y + 5], фонIX[картинка.Width * х + картинка.Width - y - 5]);
                }
                градиент.Картинка.Нормализовать();
                градиент.Фон.Нормализовать();
                for (Int32 y = 0; y < Фон.Width; y++)
                {
                    фонIX[картинка.Width * х + y] = градиент.Получить(y, Фон.Width, фонIX[картинка.Width * х + y]);
                }
            }
            // The edited array is written back through the Pixels setter so the changes reach the
            // bitmap.
            Фон.Pixels = фонIX;
        }
        #endregion
        #region "Конструкторы"
        /// <summary>
        /// Both constructors defer to the base; the string variant passes the ID through.
        /// </summary>
        public Картинка() : base() { }
        public Картинка(string ИД) : base(ИД) { }

        #endregion
        #region "Видео"
        /// <summary>
        /// Same path rule as ПутьКВложению: ID plus "VID" and "mp4".
        /// </summary>
        public override string ПолучитьПутьКФайлуПоИД()
        {
            return (DependencyService.Get<ISS>()).ПолучитьПутьКФайлуПоИД(ID, "VID", "mp4");

        }

       
        /// <summary>
        /// Returns the video file content as Base64, or "" when the file is missing or unreadable,
        /// because ПрочитатьФайл swallows errors.
        /// </summary>
        public override string ПолучитьВидео()
        {
            return ПрочитатьФайл((DependencyService.Get<ISS>()).ПолучитьПутьКФайлуПоИД(ID, "VID", "mp4"));
        }

        /// <summary>
        /// процедура выбора картинки 
        /// </summary>
        /// <param name="процедура"></param>
        public static async Task ВыборКартинки(СобытиеОдинПараметр процедура)
        {
            // Each platform takes the filter in its own form: iOS uses type names, Android MIME
            // types and UWP file extensions.
            var customFileType = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>> {
                 { DevicePlatform.iOS, new[] { "jpeg", "png" }},
                 { DevicePlatform.Android, new[] { "image/jpeg", "image/png" }},
                 { DevicePlatform.UWP, new[] { "*.jpg", "*.jpeg", "*.png" }}
                });
            await PickAndShow(new PickOptions()
            {
                PickerTitle = "Wählen Sie eine oder mehrere Dateien aus",

                FileTypes = customFileType,
            }, процедура);
        }

        /// <summary>
        /// Lets the user pick several files. Each name ending in jpg, png, bmp or jpeg is packed by
        /// УпаковатьКартинку with 600 and passed to процедура. It returns true when picking
        /// finished, including a cancel that yields null, and false when an exception occurred.
        /// </summary>
        public static async Task<bool> PickAndShow(PickOptions options, СобытиеОдинПараметр процедура)
        {
            try
            {
                var results = await FilePicker.PickMultipleAsync(options);
                if (results != null)
                {
                    int к = 0;
                    foreach (var result in results)
                    {
                        if (result.FileName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) ||
                            result.FileName.EndsWith("png", StringComparison.OrdinalIgnoreCase) ||
                            result.FileName.EndsWith("bmp", StringComparison.OrdinalIgnoreCase) ||
                            result.FileName.EndsWith("jpeg", StringComparison.OrdinalIgnoreCase))
                        {
                            var stream = await result.OpenReadAsync();
                            процедура(evdetro.Models.Стиль.УпаковатьКартинку(stream, 600));
                        }
                        // к counts every file, skipped ones included; after the 17th file к is 17,
                        // which is greater than 16, so at most 17 files are looked at.
                        к++;
                        if (к > 16) break;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                // The user canceled or something went wrong
            }

            return false;
        }

        /// <summary>
        /// Records a video and returns the whole file as Base64, held fully in memory while it is
        /// copied and encoded. It returns "" when the capture is canceled and yields null.
        /// </summary>
        public static async Task<string> СнятьВидео()
        {
            FileResult фотка = await MediaPicker.CaptureVideoAsync();
            if (фотка == null) return "";
            Stream поток = await фотка.OpenReadAsync();
            MemoryStream м = new MemoryStream();
            поток.CopyTo(м);
            поток.Close();
            return Convert.ToBase64String(м.ToArray());
        }

        /// <summary>
        /// Reads the whole file in one buffer and returns it as Base64; any exception, such as a
        /// missing file, gives "".
        /// </summary>
        public static string ПрочитатьФайл(string имяФайл)
        {
            try
            {
                using (System.IO.FileStream fStream = new System.IO.FileStream(имяФайл, System.IO.FileMode.Open))
                {
                    Byte[] тип = new Byte[fStream.Length];
                    fStream.Read(тип, 0, тип.Length);
                    fStream.Close();
                    return Convert.ToBase64String(тип);
                }
            }
            catch
            {

            }
            return "";
        }


        /// <summary>
        /// Shows MediaPage modally with the requested quality set first, then waits for
        /// PageClosedTask. If the page has a result, it copies the ID, media type and both texts
        /// into a new Картинка, using a new GUID when the ID is null. The returned object is not
        /// saved here.
        /// </summary>
        public static async Task<Картинка> СнятьФото(int Качество = 600)
        {
            MediaPage media = new MediaPage();
            (media.BindingContext as MediaViewModel).Качество = Качество;
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(media);
            await media.PageClosedTask;
            if ((media.BindingContext as MediaViewModel).ЕстьРезультат)
            {
                var к = new Картинка();
                к.ID = (media.BindingContext as MediaViewModel).ТекущаяКартинка.ID;
                if (к.ID == null)
                {
                    к.ID = Guid.NewGuid().ToString();
                }
                к.ТипМедиа = (media.BindingContext as MediaViewModel).ТекущаяКартинка.ТипМедиа;
                к.КартинкаТХТ = (media.BindingContext as MediaViewModel).ТекущаяКартинка.КартинкаТХТ;
                к.КартинкаТХТ120 = (media.BindingContext as MediaViewModel).ТекущаяКартинка.КартинкаТХТ120;
                return к;
            }
            return null;
        }

        /// <summary>
        /// While this is true, ПросмотретьМедиа returns false without opening a page; this file
        /// sets it but never clears it.
        /// </summary>
        static public bool БлокировкаSelectedСписок = false;

        public async Task<bool> ПросмотретьМедиа()
        {
            return await ПросмотретьМедиа(new List<Картинка>() { this });
        }
        public static async Task<bool> ПросмотретьМедиа(Картинка кр)
        {
            return await ПросмотретьМедиа(new List<Картинка>() { кр });
        }
        /// <summary>
        /// A null list returns false and leaves the lock untouched. One item is loaded through
        /// ПоказатьМедиа before its display flags are set, and the page is then pushed without
        /// animation. Any other count, including zero, is handed to the page as СписокКартинок.
        /// </summary>
        public static async Task<bool> ПросмотретьМедиа(List<Картинка> список)
        {
            if (список != null)
            {
                if (БлокировкаSelectedСписок) return false;
                БлокировкаSelectedСписок = true;
                if (список.Count == 1)
                {
                    КартинкаПросмотрPage фр = new КартинкаПросмотрPage();
                    await (фр.BindingContext as evdetro.ViewModels.КартинкаViewModel).ПоказатьМедиа(список[0]);
                    (фр.BindingContext as evdetro.ViewModels.КартинкаViewModel).ПоказыватьКартинку = true;
                    (фр.BindingContext as evdetro.ViewModels.КартинкаViewModel).БезПреобразований = false;
                    await App.Current.MainPage.Navigation.PushModalAsync(фр, false);
                }
                else
                {
                    КартинкаПросмотрPage фр = new КартинкаПросмотрPage();
                    (фр.BindingContext as evdetro.ViewModels.КартинкаViewModel).СписокКартинок = список;
                    await App.Current.MainPage.Navigation.PushModalAsync(фр, false);
                }
                return true;
            }
            return false;
        }
        #endregion








    }
}

namespace evdetro.Data
{
    /// <summary>
    /// The three filters are static, so they apply to every licence list at once.
    /// </summary>
    public class Лицензии : KlientDB.Лицензии
    {
        public static bool ФильтрНовые { get; set; }
        public static bool ФильтрВРаботе { get; set; }
        public static bool ФильтрАрхив { get; set; }
        /// <summary>
        /// No filter and all three filters both show everything. Otherwise the first set flag in
        /// the order Новые, ВРаботе, Архив decides alone. For example, with Новые and Архив both
        /// set, only Новые &gt; 0 is tested, and an item with only archive counts is hidden.
        /// </summary>
        public bool ПоказыватьВСписке
        {
            get
            {
                if (!ФильтрНовые && !ФильтрВРаботе && !ФильтрАрхив) return true;
                if (ФильтрНовые && ФильтрВРаботе && ФильтрАрхив) return true;
                if (ФильтрНовые) return Новые > 0;
                if (ФильтрВРаботе) return ВРаботе > 0;
                if (ФильтрАрхив) return Архив > 0;
                return false;
            }
        }




        #region Стили 

        public evdetro.Models.Стиль СтильПлитки
        { get { return evdetro.Models.Стиль.СтильСервиса; } }

        #endregion

        /// <summary>
        /// Starts with an empty СотрудникИД; the data constructor instead fills fields through
        /// Заполнить after the base constructor runs.
        /// </summary>
        public Лицензии()
        {
            СотрудникИД = "";
        }
        public Лицензии(string данные) : base(данные)
        {
            Заполнить(данные);
        }

    }
}

namespace evdetro.Data
{
    /// <summary>
    /// класс описывает таблицу Логов в базе данных, для логирования
    /// </summary>
    [SQLite.Table("mylogs")]
    public class Логи
    {
        /// <summary>
        /// String primary key; the constructor with values fills it with a new GUID, so each entry
        /// gets its own row.
        /// </summary>
        [PrimaryKey]
        [Column("_id")]
        public string Id { get; set; }
        [Column("dataop")]
        public DateTime Дата { get; set; }
        [Column("modul")]
        public string Модуль { get; set; }
        [Column("fun")]
        public string Функция { get; set; }
        [Column("metka")]
        public string Метка { get; set; }
        [Column("message")]



        public string Сообщение { get; set; }
        /// <summary>
        /// процедура для добавления записей в лог
        /// </summary>
        /// <param name="модуль"></param>
        /// <param name="функция"></param>
        /// <param name="метка"></param>
        /// <param name="сообщение"></param>
        public static void Добавить(string модуль, string функция, string метка, string сообщение)
        {
            // Opens a new ЛогиSQLite for every call and stamps the entry with local time from
            // DateTime.Now.
            new ЛогиSQLite().SaveItem(new Логи(DateTime.Now, модуль, функция, метка, сообщение));
        }
        /// <summary>
        /// конструктор по умолчанию
        /// </summary>
        public Логи() { }
        /// <summary>
        /// конструктор без ИД
        /// используется в процедуре добавления записей в лог
        /// </summary>
        /// <param name="дата"></param>
        /// <param name="модуль"></param>
        /// <param name="функция"></param>
        /// <param name="метка"></param>
        /// <param name="сообщение"></param>
        public Логи(DateTime дата, string модуль,
            string функция, string метка, string сообщение)
        {
            Id = Guid.NewGuid().ToString();
            Дата = дата;
            Модуль = модуль;
            Функция = функция;
            Метка = метка;
            Сообщение = сообщение;
        }
    }



}
namespace evdetro.Data
{
    /// <summary>
    /// класс описывает поле для вывода информации на сайт из приложения
    /// </summary>
    public class Новость
    {
        /// <summary>
        /// ссылка на элемент данных
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// /наименование поста
        /// Наименование
        /// </summary>
        public string Наименование { get; set; }
        /// <summary>
        /// краткие сведения 
        /// используемые в списке 
        /// ОписаниеКраткое
        /// </summary>
        public string ОписаниеКраткое { get; set; }
        /// <summary>
        /// скругление
        /// </summary>
        public int Скругление { get; set; }
        /// <summary>
        /// цвета поста: фон, текст, рамка
        /// </summary>
        public Color ЦветФона { get; set; }
        public Color ЦветТекста { get; set; }
        public Color ЦветРамки { get; set; }
        /// <summary>
        /// размер,шрифта
        /// размерШрифта
        /// </summary>
        public string РазмерТекста { get; set; }
        /// <summary>
        /// стиль шрифта
        /// СтильШрифта
        /// </summary>
        public string СтильТекста { get; set; }

        /// <summary>
        /// приоритет отображения
        /// Приоритет
        /// </summary>
        public int УровеньВажности { get; set; }
        /// <summary>
        /// картинка 
        /// КартинкаТекст
        /// 
        /// при записи в стиль подключить функцию
        /// ПолучитьКартинкуИзСтроки
        /// с обработкой исключительных ситуаций
        /// </summary>
        public string КартинкаТекст { get; set; }


        /// <summary>
        /// размещение картинки по горизонтали
        /// </summary>
        public LayoutOptions КартинкаГоризонталь { get; set; }
        /// <summary>
        /// размещение картинки по вертикале
        /// </summary>
        public LayoutOptions КартинкаВертикаль { get; set; }
        /// <summary>
        /// размещение текста заголовка по горизонтали
        /// </summary>
        public TextAlignment ТекстГоризонт { get; set; }
        /// <summary>
        /// размещение текста заголовка по вертикали
        /// </summary>
        public TextAlignment ТекстВертикаль { get; set; }
        /// <summary>
        /// размещение текста заголовка по горизонтали
        /// </summary>
        public LayoutOptions ТекстГоризонт0 { get; set; }
        /// <summary>
        /// размещение текста заголовка по вертикали
        /// </summary>
        public LayoutOptions ТекстВертикаль0 { get; set; }

        /// <summary>
        /// размещение картинки по горизонтали текстом
        /// </summary>
        public string КартинкаГоризонтальТекст
        {
            // Setter only. Exact, case-sensitive matches on "Лево", "Центр" or "Право" map to
            // Start, Center or End, and any other text leaves the previous value unchanged.
            set
            {
                if (value == "Лево")
                {
                    КартинкаГоризонталь = LayoutOptions.Start;
                }
                else if (value == "Центр")
                {
                    КартинкаГоризонталь = LayoutOptions.Center;
                }
                else if (value == "Право")
                {
                    КартинкаГоризонталь = LayoutOptions.End;
                }
            }
        }
        /// <summary>
        /// размещение картинки по вертикали в текстовом виде
        /// </summary>
        public string КартинкаВертикальТекст
        {
            set
            {
                // Same rule with "Верх", "Центр" and "Низ" for the vertical position of the
                // picture.
                if (value == "Верх")
                {
                    КартинкаВертикаль = LayoutOptions.Start;
                }
                else if (value == "Центр")
                {
                    КартинкаВертикаль = LayoutOptions.Center;
                }
                else if (value == "Низ")
                {
                    КартинкаВертикаль = LayoutOptions.End;
                }
            }
        }
        /// <summary>
        /// размещение текста заголовка по горизонтали текстом
        /// </summary>
        public string ТекстГоризонтТекст
        {
            set
            {
                // Sets both the TextAlignment and the matching LayoutOptions, so the text inside
                // the label and the label's own placement stay in step.
                if (value == "Лево")
                {
                    ТекстГоризонт = TextAlignment.Start;
                    ТекстГоризонт0 = LayoutOptions.Start;
                }
                else if (value == "Центр")
                {
                    ТекстГоризонт = TextAlignment.Center;
                    ТекстГоризонт0 = LayoutOptions.Center;
                }
                else if (value == "Право")
                {
                    ТекстГоризонт = TextAlignment.End;
                    ТекстГоризонт0 = LayoutOptions.End;
                }
            }
        }
        /// <summary>
        /// размещение текста заголовка по вертикали в текстовом формате
        /// </summary>
        public string ТекстВертикальТекст
        {
            set
            {
                if (value == "Верх")
                {
                    ТекстВертикаль = TextAlignment.Start;
                    ТекстВертикаль0 = LayoutOptions.Start;
                }
                else if (value == "Центр")
                {
                    ТекстВертикаль =  TextAlignment.Center;
                    ТекстВертикаль0 = LayoutOptions.Center;
                }
                else if (value == "Низ")
                {
                    ТекстВертикаль = TextAlignment.End;
                    ТекстВертикаль0 = LayoutOptions.End;
                }
            }
        }

        /// <summary>
        /// отображает из текстовой в строке изображение
        /// </summary>
        public ImageSource ImageSource
        {
            // Decodes on every read with no caching. Only an empty string short-circuits to null;
            // other values go straight to Стиль.ПолучитьКартинкуИзСтроки.
            get
            {
                if (КартинкаТекст == "") return null;
                return evdetro.Models.Стиль.ПолучитьКартинкуИзСтроки(КартинкаТекст);
            }
        }



        public string СтильМакета { get; set; }


        public Новость()
        {


        }
    }


}
namespace evdetro.Data
{
    /// <summary>
    /// базовая единица информации справочника Номенклатура
    /// </summary>
    [SQLite.Table("nomenclatura")]
    public class Номенклатура : SaleDB.Номенклатура<Картинка, evdetro.Models.Цвет, Номенклатура>
    {
        /// <summary>
        /// Table "nomenclatura"; the generic arguments tie the base type to this project's
        /// Картинка, Цвет and Номенклатура types.
        /// </summary>
        public Номенклатура()
        {
        }
    }
}

namespace evdetro.Data
{
    /// <summary>
    /// товары партнеров
    /// </summary>
    public class НоменклатураПартнеров : SaleDB.НоменклатураПартнеров<Картинка, evdetro.Models.Цвет, НоменклатураПартнеров>
    {
        public НоменклатураПартнеров()
        {

        }

        public НоменклатураПартнеров(string данные): base(данные)
        { 
        }
        private Партнеры партнер;
        /// <summary>
        /// Group rows get the service group style; all other rows get the element style.
        /// </summary>
        public Models.СтильПлитка СтильПлитки
        {
            get
            {
                if (ЭтоГруппа) return Models.Стиль.СтильСервиса.Группа;
                return Models.Стиль.СтильСервиса.Элемент;
            }
        }
        public Партнеры Партнер
        {
            get
            {
                return партнер;
            }
            // ПартнерыИД is copied only from a non-null partner, so setting null keeps the
            // previous ID.
            set
            {
                партнер = value;
                if (value != null)

                {
                    ПартнерыИД = партнер.Id;
                }
                OnPropertyChanged("партнер");
            }
        }
    }

}

namespace evdetro.Data
{
    /// <summary>
    /// класс опроса
    /// </summary>
    public class Опрос : KlientDB.Опрос<Статьи, Картинка, Вопрос, ОтветНаВопрос, evdetro.Models.Цвет>
    {
        /// <summary>
        /// Every survey uses the group tile style, regardless of its content.
        /// </summary>
        public Models.СтильПлитка СтильПлитки
        {
            get
            {
                return Models.Стиль.СтильСервиса.Группа;
            }
        }

        public Опрос()
        {

        }

        public Опрос(string данные) : base(данные)
        {
        }
    }
}
namespace evdetro.Data
{
    /// <summary>
    /// класс вопрос
    /// </summary>
    public class Вопрос : KlientDB.Вопрос<ОтветНаВопрос>
    {

        /// <summary>
        /// конструктор по умолчанию
        /// </summary>
        public Вопрос()
        {
        }

        public Вопрос(string данные) : base(данные)
        {
        }
        /// <summary>
        /// Every question uses the element tile style.
        /// </summary>
        public Models.СтильПлитка СтильПлитки
        {
            get
            {
                return Models.Стиль.СтильСервиса.Элемент;
            }
        }
    }
}
namespace evdetro.Data
{
    /// <summary>
    /// ответы на вопросы
    /// </summary>
    public class ОтветНаВопрос : KlientDB.ОтветНаВопрос
    {


        /// <summary>
        /// Starts with an empty ID, an empty answer and a value of 0; the data constructor leaves
        /// filling to the base.
        /// </summary>
        public ОтветНаВопрос()
        {
            ИД = "";
            Ответ = "";
            Значение = 0;
        }
        public Models.СтильПлитка СтильПлитки
        {
            get
            {
                return Models.Стиль.СтильСервиса.Элемент;
            }
        }
        public ОтветНаВопрос(string данные) : base(данные)
        {
        }
    }
}

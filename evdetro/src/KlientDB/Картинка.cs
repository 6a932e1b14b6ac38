using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using KlientDB.API;
using SkiaSharp;
using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Картинка или видео (T — класс-наследник, строка таблицы kartinki): Base64 полной картинки и
    /// миниатюры, размеры, владелец и состояние вложения. Обмен с сервером — в Картинка.WEB.
    /// </summary>
    public partial class Картинка<T> : INotifyPropertyChanged where T : Картинка<T>, new()
    {
        [PrimaryKey]
        public string ID { get; set; }

        protected string картинкаТХТ;
        /// <summary>
        /// Base64 полной картинки (JPEG/PNG); при замене сбрасываются готовые изображения.
        /// </summary>
        public string КартинкаТХТ
        {
            get => картинкаТХТ;
            set
            {
                if (картинкаТХТ == value) return;
                картинкаТХТ = value;
                естьТекст = !string.IsNullOrEmpty(value);
                OnPropertyChanged(nameof(НеПустая));
                // A download refreshes the picture itself, once its record is saved.
                if (!ИдетЗагрузка) ОбновитьImageВсе();
            }
        }
        public string КартинкаТХТ120 { get; set; }
        /// <summary>
        /// "1" — видео, пусто — фото.
        /// </summary>
        public string ТипМедиа { get; set; }
        public int ШиринаКартинки { get; set; }
        public int ВысотаКартинки { get; set; }
        /// <summary>
        /// Ключ владельца: "o" + ИД карточки или документа.
        /// </summary>
        public string Владелец { get; set; }
        public bool ЭтоСоздатель { get; set; }
        public bool ВложениеЗагружено { get; set; }
        public bool ВложениеВыгружено { get; set; }
        public bool ТребуетсяЗагрузка { get; set; }

        private bool идетЗагрузка;
        [Ignore]
        public bool ИдетЗагрузка
        {
            get => идетЗагрузка;
            set { идетЗагрузка = value; OnPropertyChanged(); }
        }
        [Ignore]
        public bool НеПустая => естьТекст || !string.IsNullOrEmpty(КартинкаТХТ120);
        /// <summary>
        /// The text was given, though ОсвободитьРессурсы may have freed it since.
        /// </summary>
        bool естьТекст;
        private bool выделен;
        [Ignore]
        public bool Выделен
        {
            get => выделен;
            set { выделен = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Значок состояния видео.
        /// </summary>
        [Ignore]
        public T СтатусВидео => ОбновитьСтатусВидео();

        protected bool идетЗагрузкаВидео;

        #region Очередь отображения
        /// <summary>
        /// Картинки, распакованные в режиме отложенного отображения; оповещаются ОбработатьОчередь.
        /// </summary>
        public static List<T> ОчередьКартинок = new List<T>();
        public static bool РежимОтложенногоОтображения;
        public static int КоличествоПотоковРаспаковка;
        public static int СборщикМусора;

        public static void ОбработатьОчередь()
        {
            List<T> очередь;
            lock (ОчередьКартинок)
            {
                очередь = ОчередьКартинок.ToList();
                ОчередьКартинок.Clear();
            }
            foreach (var к in очередь)
            {
                к.OnPropertyChanged("КартинкаЭлемента0");
                к.OnPropertyChanged("КартинкаЭлемента1");
            }
        }
        #endregion

        public Картинка() { }
        /// <summary>
        /// Картинка с этим ИД: сохраненная строка таблицы, а если ее нет — пустая, ждущая загрузки с сервера.
        /// </summary>
        public Картинка(string ИД)
        {
            ID = ИД;
            T сохраненная = null;
            try
            {
                сохраненная = SQLiteBase.DataBase.database.Find<T>(ИД);
            }
            catch (Exception) { }
            if (сохраненная == null)
            {
                ТребуетсяЗагрузка = true;
                return;
            }
            картинкаТХТ = сохраненная.картинкаТХТ;
            естьТекст = сохраненная.естьТекст;
            КартинкаТХТ120 = сохраненная.КартинкаТХТ120;
            ТипМедиа = сохраненная.ТипМедиа;
            ШиринаКартинки = сохраненная.ШиринаКартинки;
            ВысотаКартинки = сохраненная.ВысотаКартинки;
            Владелец = сохраненная.Владелец;
            ЭтоСоздатель = сохраненная.ЭтоСоздатель;
            ВложениеЗагружено = сохраненная.ВложениеЗагружено;
            ВложениеВыгружено = сохраненная.ВложениеВыгружено;
            ТребуетсяЗагрузка = сохраненная.ТребуетсяЗагрузка;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Переопределяемое
        public virtual T ОбновитьСтатусВидео() { return null; }
        public virtual void ОбновитьImage() { }
        public virtual void ОбновитьImage0() { }
        public virtual void ОбновитьImageВсе() { }
        /// <summary>
        /// Освобождает распакованные данные: полную картинку держит таблица.
        /// </summary>
        public virtual void ОсвободитьРессурсы()
        {
            картинкаТХТ = null;
        }
        public virtual string ПолучитьПутьКФайлуПоИД() { return null; }
        public virtual string ПолучитьВидео() { return ""; }
        #endregion

        #region Таблица
        public void Save()
        {
            SQLiteBase.DataBase.database.InsertOrReplace(this, typeof(T));
        }
        public void Delete()
        {
            SQLiteBase.DataBase.database.Delete<T>(ID);
        }
        #endregion

        #region Обработка
        /// <summary>
        /// Миниатюра 120×180 из полной картинки.
        /// </summary>
        public void Заполнить120()
        {
            if (string.IsNullOrEmpty(КартинкаТХТ)) return;
            КартинкаТХТ120 = ИзменитьРазмерJpeg(КартинкаТХТ, 120, 180, 25);
            ОбновитьImage0();
        }

        /// <summary>
        /// [ширина, высота] картинки из КартинкаТХТ; [0, 0], если она пуста.
        /// </summary>
        public int[] ПолучитьРазмерBitmapИзСтроки()
        {
            if (string.IsNullOrEmpty(КартинкаТХТ)) return new[] { 0, 0 };
            using (var codec = SKCodec.Create(new MemoryStream(Convert.FromBase64String(КартинкаТХТ))))
            {
                if (codec == null) return new[] { 0, 0 };
                return new[] { codec.Info.Width, codec.Info.Height };
            }
        }

        /// <summary>
        /// Поворот на 90° по часовой стрелке, с обратно — против.
        /// </summary>
        public void Повернуть90(bool обратно = false)
        {
            if (string.IsNullOrEmpty(КартинкаТХТ)) return;
            using (var исходная = SKBitmap.Decode(Convert.FromBase64String(КартинкаТХТ)))
            using (var повернутая = new SKBitmap(исходная.Height, исходная.Width))
            {
                using (var canvas = new SKCanvas(повернутая))
                {
                    if (обратно)
                    {
                        canvas.Translate(0, исходная.Width);
                        canvas.RotateDegrees(-90);
                    }
                    else
                    {
                        canvas.Translate(исходная.Height, 0);
                        canvas.RotateDegrees(90);
                    }
                    canvas.DrawBitmap(исходная, 0, 0);
                }
                ШиринаКартинки = повернутая.Width;
                ВысотаКартинки = повернутая.Height;
                КартинкаТХТ = ВСтроку(повернутая, SKEncodedImageFormat.Jpeg, 90);
            }
            Заполнить120();
            ОбновитьImageВсе();
        }

        /// <summary>
        /// Перекрашивает картинку (значок) в цвет, сохраняя форму: самый плотный пиксель получает альфу цвета,
        /// остальные — ту же долю от нее, что и прежде, так что повторная окраска не бледнит значок.
        /// </summary>
        public void ИзменитьЦвет(Цвет0 цвет)
        {
            if (string.IsNullOrEmpty(КартинкаТХТ) || цвет == null) return;
            using (var картинка = SKBitmap.Decode(Convert.FromBase64String(КартинкаТХТ)))
            {
                var пиксели = картинка.Pixels;
                int макс = пиксели.Length == 0 ? 0 : пиксели.Max(п => п.Alpha);
                if (макс == 0) return;
                for (int i = 0; i < пиксели.Length; i++)
                {
                    пиксели[i] = new SKColor((byte)цвет.r, (byte)цвет.g, (byte)цвет.b, (byte)(пиксели[i].Alpha * цвет.a / макс));
                }
                картинка.Pixels = пиксели;
                КартинкаТХТ = ВСтроку(картинка, SKEncodedImageFormat.Png, 100);
            }
            КартинкаТХТ120 = null;
        }
        #endregion

        #region Статические
        static string ВСтроку(SKBitmap картинка, SKEncodedImageFormat формат, int качество)
        {
            using (var данные = картинка.Encode(формат, качество))
            {
                return Convert.ToBase64String(данные.ToArray());
            }
        }

        /// <summary>
        /// Уменьшает картинку, чтобы она вошла в ширина×высота с сохранением пропорций, и кодирует в JPEG.
        /// </summary>
        public static string ИзменитьРазмерJpeg(string данные, int ширина, int высота, int качество)
        {
            using (var исходная = SKBitmap.Decode(Convert.FromBase64String(данные)))
            {
                double к = Math.Min(1.0, Math.Min((double)ширина / исходная.Width, (double)высота / исходная.Height));
                var инфо = new SKImageInfo(Math.Max(1, (int)(исходная.Width * к)), Math.Max(1, (int)(исходная.Height * к)));
                using (var уменьшенная = исходная.Resize(инфо, SKFilterQuality.Medium))
                {
                    return ВСтроку(уменьшенная, SKEncodedImageFormat.Jpeg, качество);
                }
            }
        }

        /// <summary>
        /// Новая картинка (с новым ИД) из снимка камеры, пересжатая в JPEG с этим качеством; с размерами и миниатюрой.
        /// </summary>
        public static T ПолучитьКартинку(byte[] данные, int качество)
        {
            using (var картинка = SKBitmap.Decode(данные))
            {
                var к = new T();
                к.ID = Guid.NewGuid().ToString();
                к.ЭтоСоздатель = true;
                к.ШиринаКартинки = картинка.Width;
                к.ВысотаКартинки = картинка.Height;
                к.КартинкаТХТ = ВСтроку(картинка, SKEncodedImageFormat.Jpeg, Math.Max(1, Math.Min(100, качество)));
                к.Заполнить120();
                return к;
            }
        }

        /// <summary>
        /// Ссылки на картинки через запятую: ИД, у видео с "#1".
        /// </summary>
        public static string ПолучитьСписокСсылок(List<T> список)
        {
            if (список == null) return "";
            return string.Join(",", список.Where(к => к != null).Select(к => к.ТипМедиа == "1" ? к.ID + "#1" : к.ID));
        }

        public static SKBitmap Обрезать(SKBitmap картинка, SKRect область)
        {
            var результат = new SKBitmap((int)область.Width, (int)область.Height);
            using (var canvas = new SKCanvas(результат))
            {
                canvas.DrawBitmap(картинка, область, new SKRect(0, 0, область.Width, область.Height));
            }
            return результат;
        }

        /// <summary>
        /// Обрезает прозрачные поля, оставляя отступ в процентах от размера найденной области.
        /// </summary>
        public static SKBitmap ОбрезатьПустое(SKBitmap картинка, int отступ)
        {
            int w = картинка.Width, h = картинка.Height;
            var п = картинка.Pixels;
            int лево = w, право = -1, верх = h, низ = -1;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    if (п[w * y + x].Alpha != 0)
                    {
                        if (x < лево) лево = x;
                        if (x > право) право = x;
                        if (y < верх) верх = y;
                        if (y > низ) низ = y;
                    }
            if (право < 0) return картинка;
            int дх = (право - лево + 1) * отступ / 100, ду = (низ - верх + 1) * отступ / 100;
            return Обрезать(картинка, new SKRect(Math.Max(0, лево - дх), Math.Max(0, верх - ду), Math.Min(w, право + 1 + дх), Math.Min(h, низ + 1 + ду)));
        }

        /// <summary>
        /// Подгоняет фон к объекту: из 40 увеличений фона (ширина объекта + 0, 2 … 78) берет то,
        /// где окно 140×40 фона ближе всего к объекту по яркости, и вырезает из него область размера объекта.
        /// </summary>
        public static SKBitmap АвтоФокус(SKBitmap фон, SKBitmap объект)
        {
            long мин = long.MaxValue;
            int лучший = 0;
            var о = объект.Pixels;
            for (int i = 0; i < 40; i++)
            {
                int ширина = объект.Width + i * 2, высота = фон.Height * ширина / фон.Width;
                using (var ф = фон.Resize(new SKImageInfo(ширина, высота), SKFilterQuality.Low))
                {
                    var фп = ф.Pixels;
                    int кг = i, кв = (высота - объект.Height) / 2;
                    long разница = 0;
                    for (int x = 10; x < Math.Min(150, объект.Width); x++)
                        for (int y = 10; y < Math.Min(50, объект.Height); y++)
                        {
                            var a = фп[ширина * (y + кв) + x + кг];
                            var b = о[объект.Width * y + x];
                            разница += Math.Abs(a.Red + a.Green + a.Blue - b.Red - b.Green - b.Blue);
                        }
                    if (разница < мин) { мин = разница; лучший = i; }
                }
            }
            int шир = объект.Width + лучший * 2, выс = фон.Height * шир / фон.Width;
            using (var увеличенный = фон.Resize(new SKImageInfo(шир, выс), SKFilterQuality.Low))
            {
                int верх = (выс - объект.Height) / 2;
                return Обрезать(увеличенный, new SKRect(лучший, верх, лучший + объект.Width, верх + объект.Height));
            }
        }

        /// <summary>
        /// Сумма яркости блока 40×40 (столбцы и строки 10–49), деленная на 256 и на 3.
        /// </summary>
        public static float ПолучитьЯркость(SKBitmap картинка)
        {
            var п = картинка.Pixels;
            float яркость = 0;
            for (int i = 10; i < 50; i++)
                for (int j = 10; j < 50; j++)
                {
                    var d = п[картинка.Width * j + i];
                    яркость += d.Red + d.Green + d.Blue;
                }
            return яркость / 256f / 3f;
        }

        /// <summary>
        /// Умножает светлоту каждого пикселя на коэффициент.
        /// </summary>
        public static void ИзменитьЯркость(SKBitmap картинка, float коэффициент)
        {
            var п = картинка.Pixels;
            for (int i = 0; i < п.Length; i++)
            {
                п[i].ToHsl(out float h, out float s, out float l);
                п[i] = SKColor.FromHsl(h, s, Math.Min(100f, l * коэффициент), п[i].Alpha);
            }
            картинка.Pixels = п;
        }
        #endregion
    }
}

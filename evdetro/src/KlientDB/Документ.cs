/*
 * Models a document as blocks of text or pictures and converts it to and from a delimited text
 * form. Each ДокументСтрока keeps its formatting as strings taken from fixed option arrays and
 * maps them by position to Xamarin.Forms sizes, attributes and alignment. ДокументПросмотр parses
 * a text whose records are split by "#$$#" and fields by "#--#", with a leading "ДОК" record for
 * the colors. It rebuilds its Строки collection and writes the same form back out. UI refresh
 * relies on explicit property notifications rather than setter notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace KlientDB
{
    /// <summary>
    /// Блок документа: текст ("" в Тип) или картинки ("1"), с оформлением текста.
    /// </summary>
    public class ДокументСтрока<TКартинка, TЦвет> : INotifyPropertyChanged
        where TКартинка : Картинка<TКартинка>, new()
        where TЦвет : Цвет0, new()
    {
        /// <summary>
        /// Blocks store these exact strings, and code reads them by index: Размер maps by position,
        /// while Написание and Горизонталь compare against items [1] and [2]. Reordering an array
        /// changes how stored documents render.
        /// </summary>
        public static string[] РазмерыТекста = { "Очень мелкий", "Мелкий", "Средний", "Крупный", "Заголовок" };
        public static string[] Выравнивание = { "Лево", "Центр", "Право" };
        public static string[] Декорации = { "Нет", "Зачеркнутый", "Подчеркнутый" };
        public static string[] Написания = { "Обычный", "Жирный", "Курсив" };
        public static string[] СтилиТекста = { "Обычный", "Заглавные", "Строчные" };

        public string Тип { get; set; } = "";
        public bool ЭтоНовый { get; set; }
        private bool выделен;
        public bool Выделен
        {
            get => выделен;
            set { выделен = value; OnPropertyChanged(); }
        }
        public string Текст { get; set; } = "";
        /// <summary>
        /// Defaults are "Средний", "Лево" and "Обычный".
        /// </summary>
        public string РазмерТекст { get; set; } = РазмерыТекста[2];
        public string ГоризонтальTXT { get; set; } = Выравнивание[0];
        public string НаписаниеTXT { get; set; } = Написания[0];
        public TЦвет ТекстЦвет { get; set; } = new TЦвет();
        public TЦвет ФонЦвет { get; set; } = new TЦвет();
        public TКартинка Картинка { get; set; }
        public List<TКартинка> СписокКартинок { get; set; }
        /// <summary>
        /// ИД картинок блока через запятую.
        /// </summary>
        public string КартинкиИД { get; set; } = "";

        /// <summary>
        /// Parallel to РазмерыТекста by index, so both arrays must keep the same length and order.
        /// </summary>
        static readonly NamedSize[] Размеры = { NamedSize.Micro, NamedSize.Small, NamedSize.Medium, NamedSize.Large, NamedSize.Title };
        /// <summary>
        /// Размер шрифта по позиции в РазмерыТекста; неизвестный — средний.
        /// </summary>
        public double Размер
        {
            get
            {
                // For example, "Крупный" is index 3 and gives Large. An unknown or empty value
                // gives -1, which falls back to Medium.
                int i = Array.IndexOf(РазмерыТекста, РазмерТекст);
                return Device.GetNamedSize(Размеры[i < 0 ? 2 : i], typeof(Label));
            }
        }
        /// <summary>
        /// Any unrecognized value falls through to None or Start.
        /// </summary>
        public FontAttributes Написание => НаписаниеTXT == Написания[1] ? FontAttributes.Bold : НаписаниеTXT == Написания[2] ? FontAttributes.Italic : FontAttributes.None;
        public TextAlignment Горизонталь => ГоризонтальTXT == Выравнивание[1] ? TextAlignment.Center : ГоризонтальTXT == Выравнивание[2] ? TextAlignment.End : TextAlignment.Start;

        public ДокументСтрока() { }

        public void Обновить()
        {
            ОбновитьТекст();
            // The base version only raises notifications for Картинка and СписокКартинок; the
            // arguments matter only to overrides.
            ОбновитьВидимостьКартинок(null, "");
        }

        public void ОбновитьТекст()
        {
            // Most setters here don't notify, so this raises the computed Размер, Написание and
            // Горизонталь alongside their source strings.
            foreach (var имя in new[] { nameof(Текст), nameof(РазмерТекст), nameof(Размер), nameof(НаписаниеTXT), nameof(Написание),
                nameof(ГоризонтальTXT), nameof(Горизонталь), nameof(ТекстЦвет), nameof(ФонЦвет), nameof(Тип) })
                OnPropertyChanged(имя);
        }

        public virtual void ОбновитьВидимостьКартинок(TКартинка КартинкаОбновления, string ОбновляемыеПоля)
        {
            OnPropertyChanged(nameof(Картинка));
            OnPropertyChanged(nameof(СписокКартинок));
        }

        /// <summary>
        /// Поля блока по порядку: Тип, Текст, РазмерТекст, ГоризонтальTXT, НаписаниеTXT, ТекстЦвет, ФонЦвет, КартинкиИД.
        /// </summary>
        public string ПолучитьТХТ(string разделительПолей)
        {
            // The field order must match the indices read in Заполнить, or a round trip shifts
            // values into the wrong properties.
            return string.Join(разделительПолей, Тип, Текст, РазмерТекст, ГоризонтальTXT, НаписаниеTXT,
                ТекстЦвет.ПолучитьТХТ(), ФонЦвет.ПолучитьТХТ(), КартинкиИД);
        }

        public void Заполнить(string данные, string разделительПолей)
        {
            // StringSplitOptions.None keeps empty fields so positions stay aligned, and Поле turns
            // missing trailing fields into "".
            var п = данные.Split(new[] { разделительПолей }, StringSplitOptions.None);
            string Поле(int i) => i < п.Length ? п[i] : "";
            Тип = Поле(0);
            Текст = Поле(1);
            РазмерТекст = Поле(2);
            ГоризонтальTXT = Поле(3);
            НаписаниеTXT = Поле(4);
            ТекстЦвет.Заполнить(Поле(5));
            ФонЦвет.Заполнить(Поле(6));
            КартинкиИД = Поле(7);
            // With no IDs, СписокКартинок and Картинка are left as they were.
            if (КартинкиИД != "")
            {
                // Only the part before '#' is used as the ID, so "a#1,b" gives "a" and "b". Each
                // picture is built through T's constructor that takes an ID string.
                СписокКартинок = КартинкиИД.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(ид => (TКартинка)Activator.CreateInstance(typeof(TКартинка), ид.Split('#')[0])).ToList();
                Картинка = СписокКартинок.FirstOrDefault();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Документ из блоков (тело карточки или статьи). Текстовая форма: первая запись "ДОК", цвет фона, цвет текста;
    /// далее по записи на блок.
    /// </summary>
    public class ДокументПросмотр<TСтрока, TКартинка, TЦвет> : Справочник
        where TСтрока : ДокументСтрока<TКартинка, TЦвет>, new()
        where TКартинка : Картинка<TКартинка>, new()
        where TЦвет : Цвет0, new()
    {
        const string Заголовок = "ДОК";
        public ObservableCollection<TСтрока> Строки { get; set; } = new ObservableCollection<TСтрока>();
        public TЦвет ТекстЦвет { get; set; } = new TЦвет();
        public TЦвет ФонЦвет { get; set; } = new TЦвет();

        public ДокументПросмотр()
        {
            // Every document starts with all four background color components at 255.
            ФонЦвет.Заполнить("255;255;255;255");
        }

        public void ОбновитьФон()
        {
            OnPropertyChanged(nameof(ФонЦвет));
        }

        public void Заполнить(string текст)
        {
            // These are the same separators ПолучитьТХТ writes, so its output reads back here.
            Заполнить(текст, "#$$#", "#--#");
        }

        /// <summary>
        /// Читает документ; текст не в формате документа становится одним текстовым блоком.
        /// </summary>
        public void Заполнить(string текст, string разделительСтрок, string разделительПолей)
        {
            // Clearing first means null or empty text leaves no blocks, but the colors keep their
            // previous values.
            Строки.Clear();
            if (string.IsNullOrEmpty(текст)) return;
            var записи = текст.Split(new[] { разделительСтрок }, StringSplitOptions.None);
            var заголовок = записи[0].Split(new[] { разделительПолей }, StringSplitOptions.None);
            // Split always returns at least one element, so записи[0] exists. Text without a "ДОК"
            // header of at least three fields, such as "Привет", becomes one text block holding
            // the whole string.
            if (заголовок[0] != Заголовок || заголовок.Length < 3)
            {
                Строки.Add(new TСтрока() { Текст = текст });
                return;
            }
            // Field 1 is the background and field 2 the text color, the same order ПолучитьТХТ
            // writes.
            ФонЦвет.Заполнить(заголовок[1]);
            ТекстЦвет.Заполнить(заголовок[2]);
            // Every record after the header becomes a block; an empty record gives a block with
            // all fields "", which is a text block.
            foreach (var запись in записи.Skip(1))
            {
                var строка = new TСтрока();
                строка.Заполнить(запись, разделительПолей);
                Строки.Add(строка);
            }
            // Only the parsed path notifies of the background; the plain-text fallback leaves
            // ФонЦвет unannounced.
            ОбновитьФон();
        }

        public string ПолучитьТХТ()
        {
            // The separators are fixed here, so output always uses "#$$#" and "#--#" whatever
            // Заполнить was given.
            var записи = new List<string> { string.Join("#--#", Заголовок, ФонЦвет.ПолучитьТХТ(), ТекстЦвет.ПолучитьТХТ()) };
            записи.AddRange(Строки.Select(с => с.ПолучитьТХТ("#--#")));
            return string.Join("#$$#", записи);
        }
    }
}

/*
 * Holds how a piece of text looks: size name, text and background colours, string codes for case,
 * weight, decoration and alignment, and an optional value. Each computed property turns its code
 * into a Xamarin.Forms value by comparing it with positions 0 to 2 (0 to 4 for size) of the tables
 * on ДокументСтрока<Data.Картинка, Цвет>, and falls back to a default when nothing matches.
 * ПолучитьТХТ and ЗагрузитьTXT round-trip the fields as a "#t#"-joined string, and Заполнить
 * copies them from another instance.
 */
using KlientDB;
using System;
using System.ComponentModel;
using Xamarin.Forms;
namespace evdetro.Models;

public class СтильТекст : INotifyPropertyChanged
{
    /// <summary>
    /// Sizes are matched by position in РазмерыТекста: 0 is Micro, 1 Small, 2 Medium, 3 Large and 4
    /// Title. Null or any other string falls back to Medium, the same result as entry 2. The value
    /// comes from Device.GetNamedSize for Label.
    /// </summary>
    public static double ПолучитьРазмерШрифта(string РазмерЩрифта)
    {
        if (РазмерЩрифта == ДокументСтрока<Data.Картинка, Цвет>.РазмерыТекста[0])
        {
            return Device.GetNamedSize(NamedSize.Micro, typeof(Label));
        }
        else if (РазмерЩрифта == ДокументСтрока<Data.Картинка, Цвет>.РазмерыТекста[1])
        {
            return Device.GetNamedSize(NamedSize.Small, typeof(Label));
        }
        else if (РазмерЩрифта == ДокументСтрока<Data.Картинка, Цвет>.РазмерыТекста[2])
        {
            return Device.GetNamedSize(NamedSize.Medium, typeof(Label)); ;
        }
        else if (РазмерЩрифта == ДокументСтрока<Data.Картинка, Цвет>.РазмерыТекста[3])
        {
            return Device.GetNamedSize(NamedSize.Large, typeof(Label));
        }
        else if (РазмерЩрифта == ДокументСтрока<Data.Картинка, Цвет>.РазмерыТекста[4])
        {
            return Device.GetNamedSize(NamedSize.Title, typeof(Label));
        }
        return Device.GetNamedSize(NamedSize.Medium, typeof(Label));
    }
    public string Значение { get; set; } = null;
    public string РазмерТекст { get; set; }
    public Цвет Цвет { get; set; }
    public Цвет Фон { get; set; }
    public string СтильТекстаTXT { get; set; }
    public string НаписаниеTXT { get; set; }
    public string ДекорацияTXT { get; set; }
    public string ГоризонтальTXT { get; set; }
    public string ВертикальTXT { get; set; }
    public double Размер
    {
        get
        {
            return ПолучитьРазмерШрифта(РазмерТекст);
        }
    }
    /// <summary>
    /// Entry 0 of Выравнивание gives Start, 1 gives Center and 2 gives End. Null or unknown text
    /// also gives Start, and Горизонталь uses the same mapping.
    /// </summary>
    public TextAlignment Вертикаль
    {
        get
        {
            if (ВертикальTXT == ДокументСтрока<Data.Картинка, Цвет>.Выравнивание[0])
            {
                return TextAlignment.Start;
            }
            if (ВертикальTXT == ДокументСтрока<Data.Картинка, Цвет>.Выравнивание[1])
            {
                return TextAlignment.Center;
            }
            if (ВертикальTXT == ДокументСтрока<Data.Картинка, Цвет>.Выравнивание[2])
            {
                return TextAlignment.End;
            }
            else
            {
                return TextAlignment.Start;
            }
        }
    }

    public TextAlignment Горизонталь
    {
        get
        {
            if (ГоризонтальTXT == ДокументСтрока<Data.Картинка, Цвет>.Выравнивание[0])
            {
                return TextAlignment.Start;
            }
            if (ГоризонтальTXT == ДокументСтрока<Data.Картинка, Цвет>.Выравнивание[1])
            {
                return TextAlignment.Center;
            }
            if (ГоризонтальTXT == ДокументСтрока<Data.Картинка, Цвет>.Выравнивание[2])
            {
                return TextAlignment.End;
            }
            else
            {
                return TextAlignment.Start;
            }
        }
    }

    /// <summary>
    /// Returns exactly one of None, Strikethrough or Underline, never a combined flag. Unknown text
    /// gives None.
    /// </summary>
    public TextDecorations Декорация
    {
        get
        {
            if (ДекорацияTXT == ДокументСтрока<Data.Картинка, Цвет>.Декорации[0])
            {
                return TextDecorations.None;
            }
            if (ДекорацияTXT == ДокументСтрока<Data.Картинка, Цвет>.Декорации[1])
            {
                return TextDecorations.Strikethrough;
            }
            if (ДекорацияTXT == ДокументСтрока<Data.Картинка, Цвет>.Декорации[2])
            {
                return TextDecorations.Underline;
            }
            return TextDecorations.None;
        }
    }

    /// <summary>
    /// Bold and Italic are exclusive here, because only one entry can match. Unknown text gives
    /// None.
    /// </summary>
    public FontAttributes Написание
    {
        get
        {
            if (НаписаниеTXT == ДокументСтрока<Data.Картинка, Цвет>.Написания[0])
            {
                return FontAttributes.None;
            }
            if (НаписаниеTXT == ДокументСтрока<Data.Картинка, Цвет>.Написания[1])
            {
                return FontAttributes.Bold;
            }
            if (НаписаниеTXT == ДокументСтрока<Data.Картинка, Цвет>.Написания[2])
            {
                return FontAttributes.Italic;
            }
            return FontAttributes.None;
        }
    }

    public TextTransform СтильТекста
    {
        get
        {
            if (СтильТекстаTXT == ДокументСтрока<Data.Картинка, Цвет>.СтилиТекста[0])
            {
                return TextTransform.None;
            }
            if (СтильТекстаTXT == ДокументСтрока<Data.Картинка, Цвет>.СтилиТекста[1])
            {
                return TextTransform.Uppercase;
            }
            if (СтильТекстаTXT == ДокументСтрока<Data.Картинка, Цвет>.СтилиТекста[2])
            {
                return TextTransform.Lowercase;
            }
            return TextTransform.None;
        }
    }
    /// <summary>
    /// The code strings and Значение start null, which the computed properties treat as no match
    /// and map to their defaults.
    /// </summary>
    public СтильТекст()
    {
        Цвет = new Цвет();
        Фон = new Цвет();
        РазмерТекст = "Средний";
    }
    /// <summary>
    /// Writes nine parts in a fixed order that ЗагрузитьTXT reads by index. Null strings are
    /// written as empty, so a null Значение comes back as "" after a round trip. A value containing
    /// "#t#" would shift every later part.
    /// </summary>
    public string ПолучитьТХТ()
    {
        return РазмерТекст + "#t#" +
            Цвет.ПолучитьТХТ() + "#t#" +
            СтильТекстаTXT + "#t#" +
            НаписаниеTXT + "#t#" +
            ДекорацияTXT + "#t#" +
            Значение + "#t#" +
            ГоризонтальTXT + "#t#" + 
            ВертикальTXT + "#t#" +
            Фон.ПолучитьТХТ();
    }

    public void ЗагрузитьTXT(string данные)
    {
        string key = "#t#";
        // Parts 0 to 7 are unguarded, so a string with fewer than eight parts throws out of this
        // method after the earlier fields are already set. Only the background at index 8 is
        // optional: with just eight parts, Фон keeps its current colour.
        var Массив = данные.Split(new[] { key }, StringSplitOptions.None);
        РазмерТекст = Массив[0];
        Цвет.ЗагрузитьTXT(Массив[1]);
        СтильТекстаTXT = Массив[2];
        НаписаниеTXT = Массив[3];
        ДекорацияTXT = Массив[4];
        Значение = Массив[5];
        ГоризонтальTXT = Массив[6];
        ВертикальTXT = Массив[7];
        try
        {
            Фон.ЗагрузитьTXT(Массив[8]);
        }
        catch
        {

        }
    }
    public void Заполнить(СтильТекст основа)
    {
        РазмерТекст = основа.РазмерТекст;
        // Цвет and Фон are assigned by reference, so this style and основа share the same colour
        // objects. A later change made through either one shows in both.
        Цвет = основа.Цвет;
        Фон = основа.Фон;
        СтильТекстаTXT = основа.СтильТекстаTXT;
        НаписаниеTXT = основа.НаписаниеTXT;
        ДекорацияTXT = основа.ДекорацияTXT;
        Значение = основа.Значение;
        ГоризонтальTXT = основа.ГоризонтальTXT;
        ВертикальTXT = основа.ВертикальTXT;
    }
    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

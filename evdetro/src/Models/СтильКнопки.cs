/*
 * Describes how a button or tile looks: a text style, border colour, background gradient, sizes,
 * corner radius, border width, padding and an optional picture string. The style reaches an
 * instance in three ways: ЗагрузитьTXT parses a "#k#"-joined string that ПолучитьТХТ writes,
 * Заполнить copies another instance, and Загрузить reads per-element constants from the SQLite
 * database. The preset methods overwrite only a few fields and leave the rest as they are.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace evdetro.Models;

public class СтильКнопки:INotifyPropertyChanged
{
    public СтильТекст Текст { get; set; }   
    public Цвет ЦветРамки { get; set; }
    public Градиент ГрадиентФона { get; set; }
    public int ВысотаПлитки { get; set; }
    public int ШиринаПлитки { get; set; }
    public int Скругление { get; set; }
    public int ТолщинаРамки { get; set; }
    public int Отступ { get; set; }
    /// <summary>
    /// Padding on the left and right only. Отступ 6 gives Thickness(6, 0, 6, 0), and ОтступY
    /// applies the same value to the top and bottom.
    /// </summary>
    public Thickness ОтступХ
    {
        get
        {
            return new Thickness(Отступ, 0, Отступ, 0);
        }
    }
    public Thickness ОтступY
    {
        get
        {
            return new Thickness(0, Отступ, 0, Отступ);
        }
    }
    public string КартинкаТХТ { get; set; }
    /// <summary>
    /// Rebuilt through Стиль.ПолучитьКартинкуИзСтроки on every read. A null or empty КартинкаТХТ
    /// gives no image.
    /// </summary>
    public ImageSource Картинка
    {
        get 
        {
            if (КартинкаТХТ == "" || КартинкаТХТ == null)
            {
                return null;
            }
            return Стиль.ПолучитьКартинкуИзСтроки(КартинкаТХТ);
        }
    }
    /// <summary>
    /// Writes nine fields in a fixed order that ЗагрузитьTXT reads back by index, so the two
    /// methods must change together, and the key must not appear inside the nested text. A null
    /// КартинкаТХТ is written as an empty string. For example, height 50, width 0, radius 8, border
    /// 2, no picture and padding 5 end in "...#k#50#k#0#k#8#k#2#k##k#5".
    /// </summary>
    public string ПолучитьТХТ(string key = "#k#")
    {
        return Текст.ПолучитьТХТ() + key + ЦветРамки.ПолучитьТХТ() + key + ГрадиентФона.ПолучитьТХТ() + key + ВысотаПлитки + key + ШиринаПлитки + key + Скругление + key + ТолщинаРамки + key + КартинкаТХТ + key + Отступ;
    }
    /// <summary>
    /// Any failure, such as fewer than nine parts or a non-numeric size, goes to the catch. The
    /// catch applies КнопкаНазадПоУмолчанию on top of the fields already set before the failing
    /// step, and later fields keep their old values.
    /// </summary>
    public void ЗагрузитьTXT(string данные, string key = "#k#")
    {
        try
        {
            var Массив = данные.Split(new[] { key }, StringSplitOptions.None);
            Текст.ЗагрузитьTXT(Массив[0]);
            ЦветРамки.ЗагрузитьTXT(Массив[1]);
            ГрадиентФона.ЗагрузитьTXT(Массив[2]);
            ВысотаПлитки = int.Parse(Массив[3]);
            ШиринаПлитки = int.Parse(Массив[4]);
            Скругление = int.Parse(Массив[5]);
            ТолщинаРамки = int.Parse(Массив[6]);
            КартинкаТХТ = Массив[7];
            Отступ = int.Parse(Массив[8]);
        }
        catch
        {
            КнопкаНазадПоУмолчанию();
        }
    }
    /// <summary>
    /// Text, border and gradient are copied through their own Заполнить methods, not shared.
    /// КартинкаТХТ is not copied.
    /// </summary>
    public void Заполнить(СтильКнопки основа)
    {
        Текст.Заполнить(основа.Текст);
        ЦветРамки.Заполнить(основа.ЦветРамки);
        ГрадиентФона.Заполнить(основа.ГрадиентФона);
        ВысотаПлитки = основа.ВысотаПлитки;
        ШиринаПлитки = основа.ШиринаПлитки;
        Скругление = основа.Скругление;
        ТолщинаРамки = основа.ТолщинаРамки;
        Отступ = основа.Отступ;
    }
    /// <summary>
    /// Only ВысотаПлитки starts at a nonzero value. Width, radius, border and padding begin at 0.
    /// </summary>
    public СтильКнопки()
    {
        Текст = new СтильТекст();
        ЦветРамки = new Цвет();
        ГрадиентФона = new Градиент();
        ВысотаПлитки = 50;
    }
    public void ТемнаяКнопка()
    {
        Текст.Цвет.Установить(255, 255, 255);
        ГрадиентФона.ФонКнопкиПоУмолчанию();
    }
    public void ТитулПоУмолчанию()
    {
        Текст.Цвет.Установить(255, 255, 255);
        ГрадиентФона.ФонКнопкиПоУмолчанию();
        ВысотаПлитки = 50;
    }
    public void МенюПоУмолчанию()
    {
        Текст.Цвет.Установить(255, 255, 255);
        ГрадиентФона.ФонКнопкиПоУмолчанию();
        ВысотаПлитки = 25;
    }
    
    public void КнопкаНазадПоУмолчанию()
    {
        ГрадиентФона.ФонКнопкиПоУмолчанию();
        Текст.Цвет.Белый();
    }
    public void КнопкаПоУмолчанию()
    {
        ГрадиентФона.ФонКнопкиПоУмолчанию();
        Текст.Цвет.Белый();
    }
    public void ШапкаПоУмолчанию()
    {
        ГрадиентФона.ФонКнопкиПоУмолчанию();
        ВысотаПлитки = 40;
        Текст.Цвет.Белый();
        Текст.РазмерТекст = "Микро";
    }
    /// <summary>
    /// Each key is the element name plus a suffix, so "Кнопка" reads "КнопкаВысота". Every read has
    /// its own try, so an exception from reading or parsing leaves only that field unchanged, and
    /// the later reads still run. Width, padding and gradient are not read here.
    /// </summary>
    public void Загрузить(string ИмяЭлемента)
    {
        var Константы = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
        try
        {
            Текст.Цвет = Стиль.ЦветИзТекста0(Константы.Получить($"{ИмяЭлемента}ЦветТекста"));
        }
        catch
        {

        }
        try
        {
            ЦветРамки = Стиль.ЦветИзТекста0(Константы.Получить($"{ИмяЭлемента}ЦветРамки"));
        }
        catch
        {

        }
        try
        {
            Текст.РазмерТекст = Константы.Получить($"{ИмяЭлемента}РазмерТекста");
        }
        catch
        {

        }
        try
        {
            ВысотаПлитки = int.Parse(Константы.Получить($"{ИмяЭлемента}Высота"));
        }
        catch
        {
        }
        try
        {
            Скругление = int.Parse(Константы.Получить($"{ИмяЭлемента}Скругление"));
        }
        catch
        {
        }
        try
        {
            ТолщинаРамки = int.Parse(Константы.Получить($"{ИмяЭлемента}ТолщинаРамки"));
        }
        catch
        {

        }
        try
        {
            КартинкаТХТ = Константы.Получить($"{ИмяЭлемента}КартинкаТХТ");
        }
        catch
        {

        }
    }
    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

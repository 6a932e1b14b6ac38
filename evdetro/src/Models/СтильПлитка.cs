/*
 * A tile style that extends the button style with description and price text styles, a picture
 * height and a column count. Its own ПолучитьТХТ, ЗагрузитьTXT and Загрузить handle the tile
 * fields first and then pass the rest to the base versions. Заполнить does the same when copying.
 */
using System;

namespace evdetro.Models;

public class СтильПлитка : СтильКнопки
{
    public СтильТекст Описание { get; set; }
    public СтильТекст Цена { get; set; }
    public int ВысотаКартинки { get; set; }
    int количествоКолонок = 0;
    /// <summary>
    /// A stored 0, which is the starting value, reads as 3, so serialising writes 3. Any other
    /// value, negatives included, passes through unchanged.
    /// </summary>
    public int КоличествоКолонок
    {
        get
        {
            if (количествоКолонок == 0)
            {
                return 3;
            }
            return количествоКолонок;
        }
        set
        {
            количествоКолонок = value;
        }
    }
    public СтильПлитка()
    {
        Описание = new СтильТекст();
        Цена = new СтильТекст();
        ГрадиентФона.ФонПрозрачный();
    }
    /// <summary>
    /// Takes no parameter, so it adds an overload rather than replacing the base method. A
    /// reference typed as СтильКнопки still gets only the base fields. The base string becomes the
    /// fifth and last "#p#" part.
    /// </summary>
    public string ПолучитьТХТ()
    {
        string key = "#p#";
        return Описание.ПолучитьТХТ() + key + Цена.ПолучитьТХТ() + key + ВысотаКартинки + key + КоличествоКолонок + key + ПолучитьТХТ("#k#");
    }
    public void ЗагрузитьTXT(string данные)
    {
        try
        {
            string key = "#p#";
            var Массив = данные.Split(new[] { key }, StringSplitOptions.None);
            Описание.ЗагрузитьTXT(Массив[0]);
            Цена.ЗагрузитьTXT(Массив[1]);
            ВысотаКартинки = int.Parse(Массив[2]);
            КоличествоКолонок = int.Parse(Массив[3]);
            // The two-argument call resolves to the base overload. That overload catches its own
            // errors, so a bad fifth part never reaches the catch below.
            ЗагрузитьTXT(Массив[4], "#k#");
        }
        catch
        {
            КнопкаНазадПоУмолчанию();
            ВысотаПлитки = 40;
        }
    }

    /// <summary>
    /// Has the same signature as the base method and is not virtual, so the static type of the
    /// reference decides which one runs. Tile keys are read first, then the base keys.
    /// </summary>
    public void Загрузить(string ИмяЭлемента)
    {
        var Константы = new ConstantSQLite (KlientDB.API.SQLiteBase.DataBase.database);
        try
        {
            Цена.Цвет = Стиль.ЦветИзТекста0(Константы.Получить($"{ИмяЭлемента}ЦветЦены"));
        }
        catch 
        {

        }
        try
        {
            Цена.РазмерТекст = Константы.Получить($"{ИмяЭлемента}РазмерЦены");
        }
        catch
        {

        }
        try
        {
            ВысотаКартинки = int.Parse(Константы.Получить($"{ИмяЭлемента}ВысотаКартинки"));
        }
        catch
        {

        }
        try
        {
            КоличествоКолонок = int.Parse(Константы.Получить($"{ИмяЭлемента}КоличествоКолонок"));
        }
        catch
        {

        }
        base.Загрузить(ИмяЭлемента);

    }
    public void Заполнить (СтильПлитка основа)
    {
        // Цена and Описание are assigned by reference, so both styles share those objects
        // afterwards. Текст, in contrast, is copied field by field in base.Заполнить.
        Цена = основа.Цена;
        ВысотаКартинки = основа.ВысотаКартинки;
        КоличествоКолонок = основа.КоличествоКолонок;
        Описание = основа.Описание;
        base.Заполнить(основа);
    }

    public void ВкладкаПоУмолчанию()
    {
        ГрадиентФона.УстановитьМоно(0, 0, 92, 255);
        Текст.Фон.Установить(0, 0, 128);
        Текст.Цвет.Установить(250,250,250);
        Цена.Фон.Установить(0, 0, 220);
        Цена.Цвет.Установить(220, 255, 255);
        ВысотаПлитки = 40;
    }
    public void ГруппаПоУмолчанию()
    {
        КоличествоКолонок = 3;
        ВысотаПлитки = 100;
        ВысотаКартинки = 50;
    }
    public void ЭлементПоУмолчанию()
    {
        КоличествоКолонок = 3;
        ВысотаПлитки = 200;
        ВысотаКартинки = 100;
    }
}

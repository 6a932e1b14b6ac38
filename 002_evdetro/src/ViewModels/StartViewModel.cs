using evdetro.Data;
using evdetro.Models;
using evdetro.Services;
using Xamarin.Forms;
using SQLite;
using evdetro.Views;
using evdetro.ViewModels;
using evdetro.SaleModul.ViewModel;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Values run from 0 without gaps, so they can be cast to and from page indices.
    /// </summary>
    public enum СтраницыНастроек
    {
        СтраницаВхода = 0,
        НастройкаСтраниц = 1,
        Каталог = 2,
        Меню = 3,
        Карточка = 4,
        Корзина = 5
    }


    public enum СтраницыКомпонентов
    {
        Основа = 0,
        Текст = 1,
        НастройкаКаталога = 2,
        НастройкаМеню = 3
    }

    /// <summary>
    /// Страница1 is 0, so the number in each name is one more than its value.
    /// </summary>
    public enum СтраницыПанели
    {
        Страница1 = 0,
        Страница2 = 1,
        Страница3 = 2,
        Страница4 = 3,
        Страница5 = 4,
        Страница6 = 5
    }

    public enum ТипыГрадиентов
    {
        Вертикаль = 0,
        ВертикальЦентр = 1,
        Горизонт = 2,
        ГоризонЦентр = 3,
        НаискосокВерхНиз = 4,
        НаискосокНизВерх = 5,
        Радиальный = 6
    }

    public enum ПолеВыбораЦвета
    {
        СтраницаВходаФон = 0,
        СтраницаВходаЗаголовок = 1,
        КнопкаФон = 2,
        КнопкаТекст = 3,
        ОбщаяФон = 4,
        Корзина = 5
    }

}

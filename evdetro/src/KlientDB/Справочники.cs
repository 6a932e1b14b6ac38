using System;
using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Строка статистики публикаций за период.
    /// </summary>
    public class Статистика<TКартинка, TЦвет, TSelf> : СправочникКарточка<TКартинка, TЦвет, TSelf>
        where TКартинка : Картинка<TКартинка>, new()
        where TЦвет : Цвет0, new()
    {
        public string НаименованиеПериода { get; set; }
        [Ignore]
        public string НаименованиеПериодаТХТ => НаименованиеПериода ?? "";
        public bool ЭтоОбсуждение { get; set; }
        public int КоличествоВсего { get; set; }
        /// <summary>
        /// Уникальные: разные авторы среди КоличествоВсего.
        /// </summary>
        public int КоличествоНовых { get; set; }
        public int КоличествоСтатей { get; set; }
        public string Группировка { get; set; }

        public Статистика() { }
    }

    public class Страница
    {
        public Страница() { }
    }

    /// <summary>
    /// Запрос на лицензию (регистрацию) пользователя.
    /// </summary>
    public class ЗапросыЛицензий : Справочник
    {
        public DateTime ДатаРегистрации { get; set; }
        public ЗапросыЛицензий() { }
        public ЗапросыЛицензий(string данные)
        {
            ПоляТХТ.Заполнить(this, данные);
        }
    }

    /// <summary>
    /// Сотрудник (пользователь сервиса).
    /// </summary>
    public class Сотрудники : Справочник
    {
        public string Пароль { get; set; }
        public bool ПарольИзменен { get; set; }
        public bool Изменен { get; set; }

        public Сотрудники() { }
        public Сотрудники(string данные)
        {
            ПоляТХТ.Заполнить(this, данные);
        }
    }

    /// <summary>
    /// Лицензия — карточка избирателя со счетчиками его обращений.
    /// </summary>
    public class Лицензии : Справочник
    {
        public string СотрудникИД { get; set; }
        public int Новые { get; set; }
        public int ВРаботе { get; set; }
        public int Архив { get; set; }
        public int АдекватностьДа { get; set; }
        public int АдекватностьНет { get; set; }
        /// <summary>
        /// Оценки его сообщений "да / нет" (АдекватностьДа / АдекватностьНет); пусто, пока оценок нет.
        /// </summary>
        [Ignore]
        public string Адекватность => АдекватностьДа + АдекватностьНет == 0 ? "" : АдекватностьДа + " / " + АдекватностьНет;
        [Ignore]
        public string АдекватностьТХТ => Адекватность == "" ? "" : "Адекватность: " + Адекватность;
        /// <summary>
        /// Доля оценок "да" в процентах; пусто, пока оценок нет.
        /// </summary>
        [Ignore]
        public string Лояльность => АдекватностьДа + АдекватностьНет == 0 ? "" : АдекватностьДа * 100 / (АдекватностьДа + АдекватностьНет) + "%";
        /// <summary>
        /// Обращения избирателя: новые, в работе и в архиве.
        /// </summary>
        [Ignore]
        public int КоличествоОбращений => Новые + ВРаботе + Архив;
        /// <summary>
        /// Его сообщения в обсуждениях статей.
        /// </summary>
        public int КоличествоОбсуждений { get; set; }
        public DateTime ДатаРегистрации { get; set; }
        [Ignore]
        public string ДатаРегистрацииТХТ => ДатаРегистрации == default ? "" : ДатаРегистрации.ToString("dd.MM.yyyy");
        public DateTime ДатаСвязи { get; set; }
        [Ignore]
        public string ДатаСвязиТХТ => ДатаСвязи == default ? "" : ДатаСвязи.ToString("dd.MM.yyyy HH:mm");
        public bool ЕстьВложения { get; set; }
        public bool Блокирован { get; set; }
        public bool Изменен { get; set; }

        public Лицензии() { }
        public Лицензии(string данные) { }

        /// <summary>
        /// Поля из ответа сервера (пары "имя#-#значение" через "#$#").
        /// </summary>
        public void Заполнить(string данные)
        {
            ПоляТХТ.Заполнить(this, данные);
        }
    }
}

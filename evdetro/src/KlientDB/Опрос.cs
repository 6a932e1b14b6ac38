using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Опрос: поля — пары "имя#-#значение" через "#$#"; вопросы — в поле СписокВопросов через "#q#",
    /// поля вопроса через "#$$#"/"#--#", ответы — в поле вопроса СписокОтветов через "#a#", их поля через "#$$$#"/"#---#";
    /// выбранный ответ (результат опроса) — в поле вопроса Ответ, его поля так же.
    /// </summary>
    public class Опрос<TСтатьи, TКартинка, TВопрос, TОтвет, TЦвет>
        where TВопрос : Вопрос<TОтвет>, new()
        where TОтвет : ОтветНаВопрос, new()
    {
        public string ИД { get; set; }
        public string Наименование { get; set; }
        /// <summary>
        /// ИД вида опроса (анкеты), по которому он создан.
        /// </summary>
        public string ИДАнкеты { get; set; }
        /// <summary>
        /// 0 — главная страница, 100 — список, 200 — обсуждение.
        /// </summary>
        public int МестоПубликации { get; set; }
        /// <summary>
        /// 0 — до, 100 — после.
        /// </summary>
        public int МоментОтображения { get; set; }
        public DateTime ДатаНачала { get; set; }
        public DateTime ДатаКонца { get; set; }
        public string ДатаНачалаТХТ => ДатаНачала == default ? "" : ДатаНачала.ToString("dd.MM.yyyy");
        public string ДатаКонцаТХТ => ДатаКонца == default ? "" : ДатаКонца.ToString("dd.MM.yyyy");
        [Ignore]
        public bool Выделен { get; set; }
        public TСтатьи Обсуждение { get; set; }
        public List<TВопрос> СписокВопросов { get; set; } = new List<TВопрос>();
        public int КоличествоВопросов => СписокВопросов?.Count ?? 0;
        /// <summary>
        /// Опрошено: число результатов опроса на сервере.
        /// </summary>
        [Ignore]
        public int Количество { get; set; }

        public Опрос() { }
        public Опрос(string данные)
        {
            var части = (данные ?? "").Split(new[] { ПоляТХТ.Запись }, StringSplitOptions.None);
            ПоляТХТ.Заполнить(this, string.Join(ПоляТХТ.Запись, части.Where(ч => !ч.StartsWith("СписокВопросов" + ПоляТХТ.Поле))));
            var вопросы = части.FirstOrDefault(ч => ч.StartsWith("СписокВопросов" + ПоляТХТ.Поле));
            if (!string.IsNullOrEmpty(вопросы))
            {
                СписокВопросов = вопросы.Substring(("СписокВопросов" + ПоляТХТ.Поле).Length)
                    .Split(new[] { "#q#" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(в => (TВопрос)Activator.CreateInstance(typeof(TВопрос), в)).ToList();
            }
        }

        /// <summary>
        /// Поля опроса без вопросов.
        /// </summary>
        public string ПолучитьТХТ()
        {
            return ПоляТХТ.Получить(this);
        }

        /// <summary>
        /// Опрос целиком, с вопросами и ответами.
        /// </summary>
        public string ПолучитьОпросТХТ()
        {
            return ПолучитьТХТ() + ПоляТХТ.Запись + "СписокВопросов" + ПоляТХТ.Поле
                + string.Join("#q#", (СписокВопросов ?? new List<TВопрос>()).Select(в => в.ПолучитьТХТ()));
        }
    }

    public class Вопрос<TОтвет> where TОтвет : ОтветНаВопрос, new()
    {
        const string Запись = "#$$#", Поле = "#--#";
        public string ИД { get; set; }
        public string Наименование { get; set; }
        [Ignore]
        public bool Выделен { get; set; }
        public List<TОтвет> СписокОтветов { get; set; } = new List<TОтвет>();
        /// <summary>
        /// Выбранный ответ.
        /// </summary>
        public TОтвет Ответ { get; set; }
        /// <summary>
        /// Средняя оценка (Значение) ответов, выбранных в результатах опроса.
        /// </summary>
        [Ignore]
        public decimal РезультатОценки { get; set; }

        public Вопрос() { }
        public Вопрос(string данные)
        {
            var части = (данные ?? "").Split(new[] { Запись }, StringSplitOptions.None);
            var ключ = "СписокОтветов" + Поле;
            ПоляТХТ.Заполнить(this, string.Join(Запись, части.Where(ч => !ч.StartsWith(ключ))), Запись, Поле);
            var ответы = части.FirstOrDefault(ч => ч.StartsWith(ключ));
            if (!string.IsNullOrEmpty(ответы))
            {
                СписокОтветов = ответы.Substring(ключ.Length).Split(new[] { "#a#" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(о => (TОтвет)Activator.CreateInstance(typeof(TОтвет), о)).ToList();
            }
            var выбран = части.FirstOrDefault(ч => ч.StartsWith("Ответ" + Поле));
            if (выбран != null) Ответ = (TОтвет)Activator.CreateInstance(typeof(TОтвет), выбран.Substring(("Ответ" + Поле).Length));
        }

        public string ПолучитьТХТ()
        {
            return ПоляТХТ.Получить(this, Запись, Поле)
                + (Ответ == null ? "" : Запись + "Ответ" + Поле + ПоляТХТ.Получить(Ответ, "#$$$#", "#---#"))
                + Запись + "СписокОтветов" + Поле
                + string.Join("#a#", (СписокОтветов ?? new List<TОтвет>()).Select(о => ПоляТХТ.Получить(о, "#$$$#", "#---#")));
        }
    }

    public class ОтветНаВопрос
    {
        public string ИД { get; set; }
        public string Ответ { get; set; }
        public int Значение { get; set; }
        [Ignore]
        public bool Выделен { get; set; }
        /// <summary>
        /// Сколько раз ответ выбран в результатах опроса и их доля от опрошенных, %.
        /// </summary>
        [Ignore]
        public int Количество { get; set; }
        [Ignore]
        public int Процент { get; set; }

        public ОтветНаВопрос() { }
        public ОтветНаВопрос(string данные)
        {
            ПоляТХТ.Заполнить(this, данные, "#$$$#", "#---#");
        }
    }
}

// Stand-in for the office's back-end server: its operations and its store.
// Starting data come from a plain file (Данные.txt); uploads are kept in memory and returned on the next read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KlientDB.API;

namespace Server
{
    public class Сервер : СерверSOAP
    {
        public const string Продукт = "Изберательный штаб";
        static readonly string[] Служебные = { "ИДБазы", "Версия", "ТипДокумента", "ИДКлиента", "ВерсияДанных", "Ids" };
        static readonly string[] Ключи = { "Id", "ИД", "ID", "Имя" };

        readonly Dictionary<string, List<Dictionary<string, string>>> таблицы = new Dictionary<string, List<Dictionary<string, string>>>();
        long версия;

        /// <summary>
        /// Файл данных: строка "[Таблица]" начинает таблицу, каждая следующая строка - запись
        /// "Поле#-#Значение#$#Поле#-#Значение". Запись без ИДБазы видна всем базам. "//" - комментарий.
        /// </summary>
        public Сервер(string файлДанных)
        {
            string таблица = "";
            foreach (var строка in File.ReadAllLines(файлДанных))
            {
                var с = строка.Trim();
                if (с == "" || с.StartsWith("//")) continue;
                if (с.StartsWith("[") && с.EndsWith("]")) { таблица = с.Substring(1, с.Length - 2); continue; }
                Записать(таблица, ПакетДанных.Разобрать(с));
            }
        }

        List<Dictionary<string, string>> Таблица(string имя)
        {
            if (!таблицы.TryGetValue(имя, out var т)) таблицы[имя] = т = new List<Dictionary<string, string>>();
            return т;
        }

        static string Ключ(Dictionary<string, string> запись)
        {
            foreach (var к in Ключи) if (запись.ContainsKey(к)) return к;
            return "Id";
        }

        static string Поле(Dictionary<string, string> запись, string имя)
        {
            return запись.TryGetValue(имя, out var з) ? з : "";
        }

        static bool СвояБаза(Dictionary<string, string> запись, string база)
        {
            var б = Поле(запись, "ИДБазы");
            return база == null || б == "" || б == база;
        }

        /// <summary>
        /// Добавляет запись или заменяет поля записи с тем же ключом (прочие поля остаются);
        /// запись без автора получает автора - клиента, который ее выгрузил. Возвращает ключ.
        /// </summary>
        public string Записать(string таблица, Dictionary<string, string> запись, string автор = "")
        {
            lock (таблицы)
            {
                var к = Ключ(запись);
                if (Поле(запись, к) == "") запись[к] = Guid.NewGuid().ToString();
                var т = Таблица(таблица);
                var была = т.FirstOrDefault(з => Поле(з, к) == запись[к] && Поле(з, "ИДБазы") == Поле(запись, "ИДБазы"));
                if (была == null) т.Add(была = new Dictionary<string, string>());
                foreach (var п in запись) была[п.Key] = п.Value;
                if (Поле(была, "Автор") == "") была["Автор"] = автор;
                была["ВерсияДанных"] = (++версия).ToString();
                была["ДатаСвязи"] = DateTime.Now.ToString("o");
                return запись[к];
            }
        }

        /// <summary>
        /// Записи таблицы, видимые базе (база null - все записи).
        /// </summary>
        public List<Dictionary<string, string>> Найти(string таблица, string база, Func<Dictionary<string, string>, bool> отбор = null)
        {
            lock (таблицы)
                return Таблица(таблица).Where(з => СвояБаза(з, база) && (отбор == null || отбор(з))).Select(з => new Dictionary<string, string>(з)).ToList();
        }

        protected override string Обработать(string операция, Dictionary<string, string> параметры, string путь, string пользователь, string пароль)
        {
            var доступ = Найти("Доступ", "");
            if (доступ.Count > 0 && !доступ.Any(з => Поле(з, "Пользователь") == пользователь && Поле(з, "Пароль") == пароль))
                throw new Exception("Ошибка авторизации: неверный пользователь или пароль");
            var ключи = Найти("Ключи", "").FirstOrDefault();
            string ключ = ключи == null ? "" : Поле(ключи, "Ключ"), ключШ = ключи == null ? "" : Поле(ключи, "КлючШ");
            switch (операция)
            {
                case "SetAL":
                    return SetAL(параметры.TryGetValue("Kod", out var код) ? код : "");
                case "GetFiscalPacet":
                    string текст = параметры.TryGetValue("Parametrs", out var п) ? п : "";
                    int метод = текст.StartsWith("#$#КШ2#-#") ? 2 : текст.StartsWith("#$#КШ#-#") ? 1 : 0;
                    if (метод > 0) текст = Шифрование0.Шифрование0.Расшифровать(текст, ключ, ключШ);
                    string ответ = GetFiscalPacet(ПакетДанных.Разобрать(текст));
                    return метод > 0 ? Шифрование0.Шифрование0.Зашифровать(ответ, ключ, ключШ, false, метод) : ответ;
            }
            throw new Exception("Неизвестная операция " + операция);
        }

        /// <summary>
        /// "код#продукт": зарегистрированный код дает ид базы; незнакомый код - пустой ответ.
        /// </summary>
        string SetAL(string kod)
        {
            var ч = kod.Split('#');
            if (ч.Length < 2 || ч[1] != Продукт) throw new Exception("Код выдан не для продукта " + Продукт);
            var запись = Найти("Коды", null, з => Поле(з, "Код") == ч[0]).FirstOrDefault();
            return запись == null ? "" : Поле(запись, "ИДБазы");
        }

        string GetFiscalPacet(Dictionary<string, string> п)
        {
            string база = Поле(п, "ИДБазы");
            string тип = Поле(п, "ТипДокумента");
            if (база == "" || Найти("Коды", null, з => Поле(з, "ИДБазы") == база).Count == 0)
                throw new Exception("База не зарегистрирована: " + база);
            if (тип == "ПолучитьНовостиISO")
                return string.Join("#$#", Найти("НовостиISO", база).Select(з => string.Join("#-#", з.Where(ф => ф.Key != "ИДБазы" && ф.Key != "ВерсияДанных" && ф.Key != "Id").Select(ф => ф.Value))));
            if (тип == "ОтчетДолги") return ОтчетДолги(п, база);
            if (тип == "ПроверкаЛицензии") return "Этап 2";
            if (тип == "Авторизация")
            {
                var с = Найти("Сотрудники", база, з => Поле(з, "Id") == Поле(п, "Id")).FirstOrDefault();
                if (с == null || Поле(с, "Пароль") != Поле(п, "Пароль")) throw new Exception("Неверный пароль");
                return Поле(с, "Id");
            }
            var условия = п.Where(ф => !Служебные.Contains(ф.Key)).ToList();
            if (тип.StartsWith("Получить"))
            {
                var ids = Поле(п, "Ids").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                long.TryParse(Поле(п, "ВерсияДанных"), out var сВерсии);
                var записи = Найти(тип.Substring(8), база, з =>
                    (ids.Length == 0 || ids.Contains(Поле(з, Ключ(з))))
                    && long.Parse(Поле(з, "ВерсияДанных")) > сВерсии)
                    .Select(з => тип == "ПолучитьЗаявкиТовары" ? СЗаявкой(з, база) : з)
                    .Where(з => условия.All(у => Подходит(з, у.Key, у.Value, Поле(п, "ИДКлиента"))));
                return string.Join("#$#", записи.Select(з => ПакетДанных.Собрать(з.Where(ф => ф.Key != "ИДБазы" && ф.Key != "Пароль"), "#-#")));
            }
            var запись = условия.ToDictionary(ф => ф.Key, ф => ф.Value);
            запись["ИДБазы"] = база;
            if (тип.StartsWith("Записать"))
            {
                // Клиент, приславший вопрос или пост (входящее сообщение, его Автор - ИДКлиента), - избиратель базы:
                // его карточка в Лицензии заводится на ИДКлиента, наименование - ФИО его профиля.
                string клиент = Поле(п, "ИДКлиента");
                if (тип == "ЗаписатьСообщения" && Поле(запись, "ТипСообщения") == "Входящий" && клиент != "" && Найти("Лицензии", база, з => Поле(з, "Id") == клиент).Count == 0)
                    Записать("Лицензии", new Dictionary<string, string> { ["ИДБазы"] = база, ["Id"] = клиент,
                        ["Наименование"] = Найти("Профили", база, з => Поле(з, "Id") == клиент).Select(з => Поле(з, "ФИО")).FirstOrDefault() ?? "" });
                // Новый заказ, заявка или возврат покупателя, присланные без номера (и даты), сервер офиса нумерует следующим
                // номером их вида и датирует днем приема (новый билет без даты - тоже); на заявку и возврат он отвечает номером.
                string вид = тип.Substring(8);
                bool продажа = вид == "ЗаявкаПокупателя" || вид == "ВозвратОтПокупателя";
                if ((вид == "Заявки" || продажа || вид == "Билеты") && Поле(запись, "Номер") == "" && Найти(вид, база, з => Поле(з, "Id") == Поле(запись, "Id")).Count == 0)
                {
                    if (вид != "Билеты") запись["Номер"] = (Найти(вид, база).Select(з => int.TryParse(Поле(з, "Номер"), out var н) ? н : 0).DefaultIfEmpty().Max() + 1).ToString();
                    if (Поле(запись, "Дата") == "" || Поле(запись, "Дата").StartsWith("0001-01-01")) запись["Дата"] = DateTime.Now.ToString("o");
                }
                string ключЗаписи = Записать(вид, запись, клиент);
                return продажа ? Поле(Найти(вид, база, з => Поле(з, "Id") == ключЗаписи)[0], "Номер") : ключЗаписи;
            }
            if (тип.StartsWith("Удалить"))
            {
                var к = Ключ(запись);
                lock (таблицы) Таблица(тип.Substring(7)).RemoveAll(з => Поле(з, к) == Поле(запись, к) && Поле(з, "ИДБазы") == база);
                return "";
            }
            throw new Exception("Неизвестный тип документа " + тип);
        }

        /// <summary>
        /// Строка заявки, как ее отдает сервер офиса: с мероприятием и партнером ее заявки.
        /// </summary>
        Dictionary<string, string> СЗаявкой(Dictionary<string, string> строка, string база)
        {
            foreach (var заявка in Найти("Заявки", база, з => Поле(з, "Id") == Поле(строка, "IdДокумента")))
                foreach (var поле in new[] { "МероприятиеИД", "ПартнерИД" }) строка[поле] = Поле(заявка, поле);
            return строка;
        }

        static readonly string[] Да = { "Да", "1", "true", "True" };

        /// <summary>
        /// Условие списка: поле=значение (булево "Да"/"1"/"true" - одно и то же) или условия выборки
        /// ТолькоГруппы, ГруппаИД, Группировка, ТолькоЛичные (записи, выгруженные этим клиентом).
        /// </summary>
        static bool Подходит(Dictionary<string, string> з, string имя, string значение, string клиент)
        {
            switch (имя)
            {
                case "ТолькоГруппы": return Да.Contains(Поле(з, "ЭтоГруппа")) == Да.Contains(значение);
                case "ГруппаИД": return Поле(з, "IdParent") == значение;
                case "Группировка": return true;
                case "ТолькоЛичные": return !Да.Contains(значение) || Поле(з, "Автор") == клиент;
            }
            string поле = Поле(з, имя);
            return поле == значение || (Да.Contains(поле) && Да.Contains(значение));
        }

        /// <summary>
        /// Строки отчета "СТБ": Долги - [1] ссылка, [2] остаток, [3] сумма, [4] просрочено, первая строка - шапка;
        /// Движения - [2] ссылка, [3..6] начало, приход, расход, конец, первые две строки - шапка и итог.
        /// </summary>
        string ОтчетДолги(Dictionary<string, string> п, string база)
        {
            string вид = Поле(п, "ВидОтчета"), контрагент = Поле(п, "Контрагент");
            var строки = Найти("ОтчетДолги", база, з => Поле(з, "ВидОтчета") == вид && (контрагент == "" || Поле(з, "Контрагент") == контрагент));
            var r = new List<string>();
            if (вид == "Движения")
            {
                r.Add("СТБ#-#Контрагент#-#Документ#-#Начало#-#Приход#-#Расход#-#Конец");
                r.Add("СТБ#-#" + контрагент + "#-#Итого#-#0#-#0#-#0#-#0");
                r.AddRange(строки.Select(з => "СТБ#-#" + Поле(з, "Контрагент") + "#-#" + Поле(з, "Ссылка") + "#-#" + Поле(з, "Начало") + "#-#" + Поле(з, "Приход") + "#-#" + Поле(з, "Расход") + "#-#" + Поле(з, "Конец")));
            }
            else
            {
                r.Add("СТБ#-#Документ#-#Остаток#-#Сумма#-#Просрочено");
                r.AddRange(строки.Select(з => "СТБ#-#" + Поле(з, "Ссылка") + "#-#" + Поле(з, "Остаток") + "#-#" + Поле(з, "Сумма") + "#-#" + Поле(з, "Просрочено")));
            }
            return string.Join("#$#", r);
        }
    }
}

/*
 * Requests licenses through ЗапросWEB and reports the results through this class's events. Reading
 * a single card and building the appeal report each make two blocking requests, one for licenses
 * and one for all messages. They then match messages to a license on the client by Автор == Id and
 * set the license's counters from those messages. The network work runs on a pool thread, either
 * in ЗапросWEB.Выполнить or in Task.Run, so every event fires off the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace KlientDB.API
{
    /// <summary>
    /// Лицензии (карточки избирателей) на сервере офиса, таблица "Лицензии". Обратившиеся избиратели -
    /// лицензии, от которых есть сообщения (Автор сообщения = Id лицензии), со счетчиками этих сообщений.
    /// </summary>
    public class ЛицензииWEB<TЛицензии> where TЛицензии : Лицензии, new()
    {
        public delegate void СобытиеЛицензии0(List<TЛицензии> ответ, string ошибка);
        public delegate void СобытиеЛицензия0(Лицензии лицензия, string ошибка);
        public delegate void СобытиеЛицензииСДатой(List<TЛицензии> ответ, string дата, string ошибка);
        public delegate void СобытиеИндексы0(List<Страница> ответ, string ошибка);
        public event Шифрование0.Событие Ответ;
        public event СобытиеЛицензии0 СобытиеЛицензии;
        public event СобытиеЛицензия0 СобытиеЛицензия;
        public event СобытиеЛицензииСДатой ОтветЛицензииСДатой;
        public event СобытиеИндексы0 СобытиеИндексы;

        /// <summary>
        /// Forwards the raw server reply for delete and save, which need no parsing.
        /// </summary>
        void OnОтвет(string данные, string ошибка)
        {
            Ответ?.Invoke(данные, ошибка);
        }

        public void UpDate()
        {
            // With no body, the server returns every license.
            ЗапросWEB.Выполнить("ПолучитьЛицензии", null, (данные, ошибка) => СобытиеЛицензии?.Invoke(ЗапросWEB.Список<TЛицензии>(данные), ошибка));
        }

        public void Удалить(TЛицензии лицензия)
        {
            ЗапросWEB.Выполнить("УдалитьЛицензии", ЗапросWEB.Пакет(null, "Id", лицензия.Id ?? ""), OnОтвет);
        }

        public void UpDateЭлекторат(TЛицензии лицензия)
        {
            // This callback already runs on a background thread, so the blocking messages request
            // below does not hold up the caller.
            ЗапросWEB.Выполнить("ПолучитьЛицензии", ЗапросWEB.Пакет(null, "Ids", лицензия.Id ?? ""), (данные, ошибка) =>
            {
                var з = ПакетДанных.РазобратьЗаписи(данные).FirstOrDefault();
                if (з != null)
                {
                    ЗапросWEB.Заполнить(лицензия, з);
                    // The error from this second request replaces the first one. On failure the
                    // empty reply parses to no records, so every counter is set to zero.
                    var сообщения = ПакетДанных.РазобратьЗаписи(ЗапросWEB.ВыполнитьСразу("ПолучитьСообщения", null, out ошибка));
                    Посчитать(лицензия, сообщения.Where(с => П(с, "Автор") == лицензия.Id).ToList());
                }
                else if (ошибка == "") ошибка = "Избиратель не найден";
                СобытиеЛицензия?.Invoke(лицензия, ошибка);
            });
        }

        public void Save0(TЛицензии лицензия)
        {
            ЗапросWEB.Выполнить("ЗаписатьЛицензии", ЗапросWEB.Пакет(лицензия), OnОтвет);
        }

        /// <summary>
        /// Вариант отчета: "Блок" - заблокированные, "Действующие" - незаблокированные, "АктивныхN" - писавшие
        /// за последние N дней (0 - сегодня); прочие варианты не отбирают.
        /// </summary>
        static bool ПоВарианту(TЛицензии л, List<Dictionary<string, string>> свои, string вариант)
        {
            if (вариант == "Блок") return л.Блокирован;
            if (вариант == "Действующие") return !л.Блокирован;
            // Substring(8) skips "Активных": "Активных7" keeps a license whose messages include
            // one dated on or after midnight seven days ago. A bare "Активных" fails to parse and
            // falls through to keep everything. Unparseable dates never match.
            if ((вариант ?? "").StartsWith("Активных") && int.TryParse(вариант.Substring(8), out var дней))
                return свои.Any(з => DateTime.TryParse(з.TryGetValue("Дата", out var д) ? д : "", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var дата)
                    && дата >= DateTime.Today.AddDays(-дней));
            // Null, empty or unknown variants keep every license.
            return true;
        }

        static string П(Dictionary<string, string> з, string имя) => з.TryGetValue(имя, out var v) ? v : "";
        /// <summary>
        /// A flag counts as set when it is "1" or "Да".
        /// </summary>
        static bool Да(Dictionary<string, string> з, string имя) => П(з, имя) == "1" || П(з, имя) == "Да";

        /// <summary>
        /// The voter's counts from his own messages (those whose Автор he is), for the list and the single card.
        /// </summary>
        static void Посчитать(TЛицензии л, List<Dictionary<string, string>> свои)
        {
            л.Новые = свои.Count(з => Да(з, "Новый"));
            л.ВРаботе = свои.Count(з => Да(з, "ВРаботе"));
            л.Архив = свои.Count(з => Да(з, "Архив"));
            // A message counts once if either its moderation status is "4" or its Адекватность is
            // "1". The Нет count uses "3" and "-1" in the same way.
            л.АдекватностьДа = свои.Count(з => П(з, "СтатусМодерацииЧисло") == "4" || П(з, "Адекватность") == "1");
            л.АдекватностьНет = свои.Count(з => П(з, "СтатусМодерацииЧисло") == "3" || П(з, "Адекватность") == "-1");
            // Discussions are the messages that carry an article id.
            л.КоличествоОбсуждений = свои.Count(з => П(з, "ИДСтатья") != "");
        }

        static List<TЛицензии> Обратившиеся(string вариант, string текстОтбора, out string ошибка)
        {
            var лицензии = ЗапросWEB.Список<TЛицензии>(ЗапросWEB.ВыполнитьСразу("ПолучитьЛицензии", null, out ошибка));
            // If the license request fails, the result is an empty list with that error. If the
            // messages request fails, its error is returned and every license is skipped for lack
            // of messages.
            if (ошибка != "") return new List<TЛицензии>();
            var сообщения = ПакетДанных.РазобратьЗаписи(ЗапросWEB.ВыполнитьСразу("ПолучитьСообщения", null, out ошибка));
            var r = new List<TЛицензии>();
            foreach (var л in лицензии)
            {
                var свои = сообщения.Where(з => П(з, "Автор") == л.Id).ToList();
                // A license with no messages is never listed, whatever the variant.
                if (свои.Count == 0 || !ПоВарианту(л, свои, вариант)) continue;
                // The name filter is a case-insensitive substring match; a null name only matches
                // an empty filter.
                if (!string.IsNullOrEmpty(текстОтбора) && (л.Наименование ?? "").IndexOf(текстОтбора, StringComparison.OrdinalIgnoreCase) < 0) continue;
                Посчитать(л, свои);
                r.Add(л);
            }
            return r;
        }

        /// <summary>
        /// Обратившиеся избиратели (одна страница - весь список), отбор по варианту отчета и наименованию.
        /// </summary>
        public void ОбратившиесяИзбиратели(Страница страница, string вариант, string текстОтбора, string дата)
        {
            Task.Run(() =>
            {
                // The whole list is built and sent in a single response. The page event then
                // reports one empty Страница.
                var r = Обратившиеся(вариант, текстОтбора, out var ошибка);
                // The date is the moment the list was built, in round-trip format.
                ОтветЛицензииСДатой?.Invoke(r, DateTime.Now.ToString("o"), ошибка);
                СобытиеИндексы?.Invoke(new List<Страница> { new Страница() }, ошибка);
            });
        }

        /// <summary>
        /// Число обратившихся избирателей текстом, сразу.
        /// </summary>
        public string СтатистикаПоОбращениям()
        {
            // This call blocks and discards the error, so a failed request shows up as "0".
            return Обратившиеся("", "", out _).Count.ToString();
        }
    }
}

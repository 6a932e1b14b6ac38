/*
 * Builds publication statistics in the background from two server queries, articles then messages,
 * and delivers them through the ОтветСтатистика event. Собрать runs the queries and hands both
 * record lists to a builder lambda supplied by one of the two ПолучитьСтатистику overloads. Each
 * result row comes from Строка, which counts a set of messages and their distinct authors. Rows
 * are either per article, via ПоСтатьям, or per date bucket, via Начало.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace KlientDB.API
{
    /// <summary>
    /// Статистика публикаций, собранная из статей и сообщений сервера офиса: по статьям и обсуждениям
    /// (число сообщений к каждой) или по периодам (День, Неделя, Месяц) их дат.
    /// </summary>
    public class СтатистикаWEB<TСтатистика, TКартинка, TЦвет>
        where TСтатистика : Статистика<TКартинка, TЦвет, TСтатистика>, new()
        where TКартинка : Картинка<TКартинка>, new()
        where TЦвет : Цвет0, new()
    {
        public delegate void СобытиеСтатистика(List<TСтатистика> ответ, string ошибка);
        /// <summary>
        /// Raised on a thread-pool thread, so subscribers must marshal to the UI themselves.
        /// </summary>
        public event СобытиеСтатистика ОтветСтатистика;

        /// <summary>
        /// A missing key yields "", so absent fields compare as empty rather than throwing.
        /// </summary>
        static string П(Dictionary<string, string> з, string имя) => з.TryGetValue(имя, out var v) ? v : "";

        static TСтатистика Строка(string id, string наименование, string период, bool обсуждение, IEnumerable<Dictionary<string, string>> сообщения)
        {
            // Materialized once because the sequence is counted twice. КоличествоНовых holds the
            // number of distinct "Автор" values, where a missing author counts as one "" value.
            var свои = сообщения.ToList();
            return new TСтатистика { Id = id, Наименование = наименование, Группировка = наименование, НаименованиеПериода = период, ЭтоОбсуждение = обсуждение, КоличествоВсего = свои.Count,
                КоличествоНовых = свои.Select(м => П(м, "Автор")).Distinct().Count() };
        }

        void Собрать(Func<List<Dictionary<string, string>>, List<Dictionary<string, string>>, List<TСтатистика>> сборка)
        {
            Task.Run(() =>
            {
                var статьи = ПакетДанных.РазобратьЗаписи(ЗапросWEB.ВыполнитьСразу("ПолучитьСтатьи", null, out var ошибка));
                // Messages are requested only if the article query returned no error.
                var сообщения = ошибка == "" ? ПакетДанных.РазобратьЗаписи(ЗапросWEB.ВыполнитьСразу("ПолучитьСообщения", null, out ошибка)) : null;
                // On any error the builder is skipped and subscribers get an empty list with the
                // error text.
                ОтветСтатистика?.Invoke(ошибка == "" ? сборка(статьи, сообщения) : new List<TСтатистика>(), ошибка);
            });
        }

        static List<TСтатистика> ПоСтатьям(List<Dictionary<string, string>> статьи, List<Dictionary<string, string>> сообщения, string вид, string id)
        {
            return статьи.Where(с => id == "" || П(с, "Id") == id)
                .Select(с => Строка(П(с, "Id"), П(с, "Наименование"), П(с, "Наименование"), (bool)ПоляТХТ.ИзТекста(П(с, "ЕстьОбсуждение"), typeof(bool)), сообщения.Where(м => П(м, "ИДСтатья") == П(с, "Id"))))
                .Where(с => вид == "" || с.ЭтоОбсуждение == (вид == "Обсуждение")).ToList();
        }

        /// <summary>
        /// Итоги ("ИТОГИ"): строка на каждую статью и обсуждение и строка ВСЕГО.
        /// </summary>
        public void ПолучитьСтатистику(DateTime начало, DateTime конец, string группировка, string период, string режим, string вид, string id)
        {
            Собрать((статьи, сообщения) =>
            {
                var r = ПоСтатьям(статьи, сообщения, "", "");
                // This totals row covers all messages, and only it gets КоличествоСтатей.
                // Inserting it at index 0 puts it ahead of the per-article rows.
                var всего = Строка("ВСЕГО", "Всего", "ВСЕГО", false, сообщения);
                всего.КоличествоСтатей = статьи.Count;
                r.Insert(0, всего);
                return r;
            });
        }

        /// <summary>
        /// Группировка "Статья" - по статьям (вид и id сужают выбор); "Дата" - по периодам дат сообщений.
        /// </summary>
        public void ПолучитьСтатистику(TСтатистика базовый, string группировка, string период, string вид, string id)
        {
            Собрать((статьи, сообщения) =>
            {
                if (группировка == "Статья") return ПоСтатьям(статьи, сообщения, вид, id);
                var свои = сообщения.Where(м => id == "" || П(м, "ИДСтатья") == id).ToList();
                // Buckets are ordered by start date ascending. ЭтоОбсуждение on every bucket comes
                // from вид, not from the articles.
                return свои.GroupBy(м => Начало(П(м, "Дата"), период)).OrderBy(г => г.Key)
                    .Select(г => Строка(г.Key.ToString("dd.MM.yyyy"), г.Key.ToString("dd.MM.yyyy"), период == "" ? "День" : период, вид == "Обсуждение", г)).ToList();
            });
        }

        static DateTime Начало(string дата, string период)
        {
            // If parsing fails, д stays default(DateTime), so all unparsable dates share one
            // bucket that sorts first.
            DateTime.TryParse(дата, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var д);
            д = д.Date;
            // Weeks start on Monday: Sunday (0) gives (0+6)%7=6 days back, and Wednesday (3) gives
            // 2.
            if (период == "Неделя") return д.AddDays(-(((int)д.DayOfWeek + 6) % 7));
            if (период == "Месяц") return new DateTime(д.Year, д.Month, 1);
            return д;
        }
    }
}

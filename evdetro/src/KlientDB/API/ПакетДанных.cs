using System;
using System.Collections.Generic;
using System.Text;

namespace KlientDB.API
{
    /// <summary>
    /// Тело запроса "имя#-#значение", пары через "#$#", и разбор ответов того же вида: записи через
    /// "#$#", в записи поля парами имя#-#значение. Значение со знаком '#' уходит как "#64#"+Base64,
    /// чтобы не смешаться с разделителями. Этот файл собирается и в stubs/Server.
    /// </summary>
    public class ПакетДанных
    {
        public readonly List<KeyValuePair<string, string>> Тело = new List<KeyValuePair<string, string>>();

        public void ДобавитьТело(string имя, string значение)
        {
            Тело.RemoveAll(п => п.Key == имя);
            Тело.Add(new KeyValuePair<string, string>(имя, значение ?? ""));
        }

        public override string ToString()
        {
            return Собрать(Тело);
        }

        public static string Экранировать(string значение)
        {
            if (значение == null) return "";
            if (значение.IndexOf('#') < 0) return значение;
            return "#64#" + Convert.ToBase64String(Encoding.UTF8.GetBytes(значение));
        }

        public static string Раскрыть(string значение)
        {
            if (значение != null && значение.StartsWith("#64#"))
                return Encoding.UTF8.GetString(Convert.FromBase64String(значение.Substring(4)));
            return значение ?? "";
        }

        /// <summary>
        /// Одна запись: пары имя#-#значение через "#-#" (в ответе) или через "#$#" (в теле запроса).
        /// </summary>
        public static string Собрать(IEnumerable<KeyValuePair<string, string>> поля, string разделитель = "#$#")
        {
            var s = new StringBuilder();
            foreach (var п in поля)
            {
                if (s.Length > 0) s.Append(разделитель);
                s.Append(п.Key).Append("#-#").Append(Экранировать(п.Value));
            }
            return s.ToString();
        }

        /// <summary>
        /// Тело запроса в словарь; значения раскрыты.
        /// </summary>
        public static Dictionary<string, string> Разобрать(string текст)
        {
            var r = new Dictionary<string, string>();
            foreach (var пара in (текст ?? "").Split(new string[] { "#$#" }, StringSplitOptions.None))
            {
                var ч = пара.Split(new string[] { "#-#" }, 2, StringSplitOptions.None);
                if (ч[0] == "" || ч.Length < 2) continue;
                if (!r.ContainsKey(ч[0])) r[ч[0]] = Раскрыть(ч[1]);
            }
            return r;
        }

        /// <summary>
        /// Ответ-список: записи через "#$#", в записи имя#-#значение#-#имя#-#значение…
        /// </summary>
        public static List<Dictionary<string, string>> РазобратьЗаписи(string текст)
        {
            var r = new List<Dictionary<string, string>>();
            if (string.IsNullOrEmpty(текст)) return r;
            foreach (var запись in текст.Split(new string[] { "#$#" }, StringSplitOptions.None))
            {
                if (запись == "") continue;
                var ч = запись.Split(new string[] { "#-#" }, StringSplitOptions.None);
                var поля = new Dictionary<string, string>();
                for (int i = 0; i + 1 < ч.Length; i += 2) поля[ч[i]] = Раскрыть(ч[i + 1]);
                r.Add(поля);
            }
            return r;
        }
    }

    public class ПакетДанныхКлиент : ПакетДанных
    {
    }
}

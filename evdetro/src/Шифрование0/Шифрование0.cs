using System;
using System.Globalization;
using System.Text;

namespace Шифрование0
{
    /// <summary>
    /// Ответ веб-сервиса и прочие уведомления: данные и текст ошибки ("" при успехе).
    /// </summary>
    public delegate void Событие(string данные, string ошибка);

    /// <summary>
    /// Шифрование тела запросов и ответов. Ключ: 8 знаков сеанса, за ними производная от констант
    /// "Ключ" и "КлючШ". Шифротекст начинается с тех же 8 знаков, так что другая сторона,
    /// зная обе константы, выводит тот же ключ. Этот файл собирается и в stubs/Server.
    /// </summary>
    public class Шифрование0
    {
        public static int МетодШифрования { get; set; } = 1;

        /// <summary>
        /// Фрагмент ключа из двух ключей и четырех байт сеанса.
        /// </summary>
        public static byte[] ПолучитьКлюч0(byte[] ключ1, byte[] ключ2, byte a, byte b, byte c, byte d)
        {
            var r = new byte[6];
            int n1 = ключ1.Length, n2 = ключ2.Length;
            for (int i = 0; i < r.Length; i++)
            {
                int x = a * 31 + b * 17 + c * 7 + d + i * 101;
                if (n1 > 0) x += ключ1[(a + b + i) % n1] * 13;
                if (n2 > 0) x ^= ключ2[(c + d + i) % n2] * 29;
                r[i] = (byte)(x ^ (x >> 8));
            }
            return r;
        }

        /// <summary>
        /// Рабочий ключ метода 1: key (8 знаков, новый если пуст) и производная от констант.
        /// </summary>
        public static string ПолучитьКлюч(string ключ, string ключШ, string key)
        {
            if (key == null || key == "") key = Guid.NewGuid().ToString().Substring(0, 8);
            byte[] ks = Encoding.ASCII.GetBytes(key);
            byte[] b1 = Encoding.UTF8.GetBytes(ключ ?? "");
            byte[] b2 = Encoding.UTF8.GetBytes(ключШ ?? "");
            var s = new StringBuilder(key);
            for (int i = 0; i < 8; i++)
                s.Append(Convert.ToBase64String(ПолучитьКлюч0(b1, b2, ks[i], ks[(i + 3) % 8], ks[(i + 5) % 8], ks[7 - i])).TrimEnd('='));
            return s.ToString();
        }

        /// <summary>
        /// Метод 2 выводит ключ так же, как evdetro.Models.Шифрование.ПолучитьКлючBYTE (368 фрагментов).
        /// </summary>
        static string ПолучитьКлючВСЕ(string ключ1, string ключ2, string key)
        {
            byte[] ks = Encoding.ASCII.GetBytes(key);
            byte[] b1 = Encoding.ASCII.GetBytes(ключ1 ?? "");
            byte[] b2 = Encoding.ASCII.GetBytes(ключ2 ?? "");
            var s = new StringBuilder(key);
            for (int i01 = 0; i01 < 5; i01++)
                for (int i1 = 3; i1 < 8; i1++)
                    if (i01 != i1)
                        for (int p = 0; p < 4; p++)
                            for (int j = 4; j < 8; j++)
                                s.Append(Convert.ToBase64String(ПолучитьКлюч0(b1, b2, ks[i01], ks[i1], ks[p], ks[j])).TrimEnd('='));
            return s.ToString();
        }

        static byte[] Смешать(byte[] данные, string ключ, bool все)
        {
            byte[] k = Encoding.UTF8.GetBytes(ключ);
            var r = new byte[данные.Length];
            for (int i = 0; i < данные.Length; i++)
            {
                byte g = k[i % k.Length];
                if (все) g ^= k[(i / k.Length + 7) % k.Length];
                r[i] = (byte)(данные[i] ^ g ^ (byte)(i * 7));
            }
            return r;
        }

        /// <summary>
        /// Шифрует данные ключом от ПолучитьКлюч; результат: 8 знаков сеанса и Base64.
        /// </summary>
        public static string Шифруем64(string данные, string ключ)
        {
            return ключ.Substring(0, 8) + Convert.ToBase64String(Смешать(Encoding.UTF8.GetBytes(данные ?? ""), ключ, false));
        }

        public static string Шифруем64ВСЕ(string данные, string ключ)
        {
            return ключ.Substring(0, 8) + Convert.ToBase64String(Смешать(Encoding.UTF8.GetBytes(данные ?? ""), ключ, true));
        }

        /// <summary>
        /// Расшифровывает текст Шифруем64 по константам "Ключ" и "КлючШ".
        /// </summary>
        public static string ДеШифруем64(string данные, string ключ, string ключЭ)
        {
            string k = ПолучитьКлюч(ключ, ключЭ, данные.Substring(0, 8));
            return Encoding.UTF8.GetString(Смешать(Convert.FromBase64String(данные.Substring(8)), k, false));
        }

        public static string ДеШифруем64ВСЕ(string данные, string ключ, string ключЭ)
        {
            string k = ПолучитьКлючВСЕ(ключ, ключЭ, данные.Substring(0, 8));
            return Encoding.UTF8.GetString(Смешать(Convert.FromBase64String(данные.Substring(8)), k, true));
        }

        /// <summary>
        /// Шифрует данные методом 1 или 2 с новым ключом сеанса. Запрос получает вид записи
        /// параметров "#$#КШ#-#…", ответ вид "КШ#!#…" (их читает evdetro.Models.Шифрование.ДешифруемТело).
        /// </summary>
        public static string Зашифровать(string данные, string ключ, string ключШ, bool запрос, int метод)
        {
            string key = Guid.NewGuid().ToString().Substring(0, 8);
            string метка = метод == 2 ? "КШ2" : "КШ";
            string шифр = метод == 2 ? Шифруем64ВСЕ(данные, ПолучитьКлючВСЕ(ключ, ключШ, key)) : Шифруем64(данные, ПолучитьКлюч(ключ, ключШ, key));
            return запрос ? "#$#" + метка + "#-#" + шифр : метка + "#!#" + шифр;
        }

        /// <summary>
        /// Текст с меткой "КШ"/"КШ2" (в любом из двух видов) расшифровывается, прочий возвращается как есть.
        /// </summary>
        public static string Расшифровать(string данные, string ключ, string ключШ)
        {
            string т = данные.StartsWith("#$#") ? данные.Substring(3) : данные;
            var ч = т.Split(new string[] { "#!#", "#-#" }, 2, StringSplitOptions.None);
            if (ч.Length < 2) return данные;
            if (ч[0] == "КШ") return ДеШифруем64(ч[1], ключ, ключШ);
            if (ч[0] == "КШ2") return ДеШифруем64ВСЕ(ч[1], ключ, ключШ);
            return данные;
        }
    }

    /// <summary>
    /// Числа в тексте протокола: инвариантная культура.
    /// </summary>
    public class SS
    {
        public static string ЧислоТХТ(decimal число)
        {
            return число.ToString(CultureInfo.InvariantCulture);
        }

        public static int TXTЦелое(string текст)
        {
            decimal d;
            if (!decimal.TryParse((текст ?? "").Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out d)) return 0;
            return (int)d;
        }
    }

    // Imported with "using static" only; none of their members is used.
    public class Шифрование { }
    public class Обработки { }
    public class EncodingLib { }
    public class КлассПланировщикРегламентныхЗаданий
    {
        public class Задание { }
    }
}

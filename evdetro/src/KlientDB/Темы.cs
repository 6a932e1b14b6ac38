using System;
using System.Text;
using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Тема оформления: данные стиля, заставки и входа.
    /// </summary>
    public class Темы<TКартинка> where TКартинка : Картинка<TКартинка>, new()
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Наименование { get; set; }
        /// <summary>
        /// Стиль (Стиль.ПолучитьTXT).
        /// </summary>
        public string Данные { get; set; }
        /// <summary>
        /// Заставка и вход: разделы "имя#-#значение" через "#$#".
        /// </summary>
        public string ДанныеЗаставка { get; set; }
        public string Версия { get; set; }
        public bool ВстроеннаяТема { get; set; }
        public string ТемаОснованиеId { get; set; }
        public string ТемаОснованиеНаименование { get; set; }
        [Ignore]
        public TКартинка КартинкаТитул { get; set; }

        public Темы() { }

        /// <summary>
        /// Данные темы в ответе сервера упакованы в Base64 (UTF-8), чтобы разделители стиля
        /// не смешивались с разделителями ответа; неупакованный текст возвращается как есть.
        /// </summary>
        public static string РаспаковатьДанные(string данные)
        {
            if (string.IsNullOrEmpty(данные)) return "";
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(данные));
            }
            catch (FormatException)
            {
                return данные;
            }
        }
    }
}

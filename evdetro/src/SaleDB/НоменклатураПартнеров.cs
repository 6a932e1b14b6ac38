/*
 * A partner's offer with price, description and pictures held as Id text, plus Подобрано as an
 * in-memory basket count. The main picture and the picture list are created lazily from that text
 * and cached. Обновить only raises notifications, so the cached pictures are rebuilt only by
 * РаспаковатьКартинки or by setting ОсновнаяКартинка.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KlientDB;
using SQLite;

namespace SaleDB
{
    /// <summary>
    /// Товар (предложение) партнера из веб-справочника; ПартнерыИД - владелец. Подобрано -
    /// количество в локальной корзине.
    /// </summary>
    public class НоменклатураПартнеров<K, C, T> : СправочникКарточка<K, C, T>
        where K : Картинка<K>, new()
        where C : Цвет0, new()
        where T : НоменклатураПартнеров<K, C, T>, new()
    {
        decimal подобрано;
        K основнаяКартинка;
        List<K> списокКартинок;

        public НоменклатураПартнеров()
        {
        }

        public НоменклатураПартнеров(string данные)
        {
            // Fills the properties through the inherited ЗаполнитьПоСсылке.
            ЗаполнитьПоСсылке(данные);
        }

        public string ПартнерыИД { get; set; }
        public decimal Цена { get; set; }
        public string Описание { get; set; }
        /// <summary>
        /// Id основной картинки, у видео с суффиксом "#1".
        /// </summary>
        public string основнаяКартинкиИД { get; set; }
        /// <summary>
        /// Ссылки на картинки (Картинка.ПолучитьСписокСсылок).
        /// </summary>
        public string картинки { get; set; }

        [Ignore]
        public bool ЭтоНеГруппа => !ЭтоГруппа;
        [Ignore]
        public decimal Подобрано { get => подобрано; set { подобрано = value; OnPropertyChanged("Подобрано"); } }

        [Ignore]
        public K ОсновнаяКартинка
        {
            get
            {
                // Created once from the part before '#', so the video Id "x#1" yields a picture
                // for "x"; setting null lets the next read create it again.
                if (основнаяКартинка == null && !string.IsNullOrEmpty(основнаяКартинкиИД))
                    основнаяКартинка = (K)Activator.CreateInstance(typeof(K), основнаяКартинкиИД.Split('#')[0]);
                return основнаяКартинка;
            }
            set { основнаяКартинка = value; OnPropertyChanged("ОсновнаяКартинка"); }
        }

        [Ignore]
        public List<K> СписокКартинок
        {
            // Parsed on first read and cached.
            get { if (списокКартинок == null) РаспаковатьКартинки(); return списокКартинок; }
        }

        public void РаспаковатьКартинки()
        {
            списокКартинок = new List<K>();
            // Same parsing as the main picture: empty entries are skipped and the '#' suffix is
            // dropped.
            foreach (var ид in (картинки ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                списокКартинок.Add((K)Activator.CreateInstance(typeof(K), ид.Split('#')[0]));
        }

        public void Обновить()
        {
            OnPropertyChanged("Описание");
            OnPropertyChanged("СписокКартинок");
            OnPropertyChanged("ОсновнаяКартинка");
            OnPropertyChanged("Цена");
        }
    }
}

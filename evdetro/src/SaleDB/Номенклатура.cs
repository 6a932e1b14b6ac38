/*
 * Goods catalogue entry, either a group or an item, with units, pictures and figures that are
 * filled for each view. Цена, Остаток and Подобрано are not stored: readers fill them, and their
 * setters raise change notifications. Units are queried through ЕдиницыSQLLite on each property
 * read. The picture list is parsed lazily from the comma-separated картинки text and cached until
 * РаспаковатьКартинки rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KlientDB;
using SQLite;

namespace SaleDB
{
    /// <summary>
    /// Номенклатура учетной базы (группы и товары) с единицами, ценой по типу цен заявки,
    /// остатком и картинками. Цена, Остаток и Подобрано не хранятся: их заполняет
    /// НоменклатураSQLLite при чтении.
    /// </summary>
    public class Номенклатура<K, C, T> : СправочникКарточка<K, C, T>
        where K : Картинка<K>, new()
        where C : Цвет0, new()
        where T : Номенклатура<K, C, T>, new()
    {
        decimal цена;
        decimal остаток;
        decimal подобрано;
        bool этоТекущийЭлемент;
        List<K> списокКартинок;

        public string Описание { get; set; }
        public bool Весовой { get; set; }
        public string ОсновнаяЕдиницаИД { get; set; }
        public string БазоваяЕдиницаИД { get; set; }
        public bool ДанныеЗагружены { get; set; }
        /// <summary>
        /// Ссылки на картинки через запятую (Картинка.ПолучитьСписокСсылок); картинка по ссылке - как
        /// у СправочникКарточка.Картинка.
        /// </summary>
        public string картинки { get; set; }

        [Ignore]
        public decimal Цена { get => цена; set { цена = value; OnPropertyChanged("Цена"); } }
        [Ignore]
        public decimal Остаток { get => остаток; set { остаток = value; OnPropertyChanged("Остаток"); } }
        [Ignore]
        public decimal Подобрано
        {
            get => подобрано;
            // ПодобраноТекст is derived from this value, so it is notified as well.
            set { подобрано = value; OnPropertyChanged("Подобрано"); OnPropertyChanged("ПодобраноТекст"); }
        }
        [Ignore]
        public string ПодобраноТекст => подобрано == 0 ? "" : подобрано.ToString();
        [Ignore]
        public bool ЭтоНеГруппа => !ЭтоГруппа;
        [Ignore]
        public bool ЭтоТекущийЭлемент { get => этоТекущийЭлемент; set { этоТекущийЭлемент = value; OnPropertyChanged("ЭтоТекущийЭлемент"); } }

        [Ignore]
        public IEnumerable<Единицы> Единицы => new API.ЕдиницыSQLLite().ПолучитьЕдиницы(Id);
        [Ignore]
        public Единицы ОсновнаяЕдиница => Единица(ОсновнаяЕдиницаИД) ?? БазоваяЕдиница;
        [Ignore]
        public Единицы БазоваяЕдиница => Единица(БазоваяЕдиницаИД);
        [Ignore]
        public string БазоваяЕдиницаНаименование => БазоваяЕдиница?.Наименование ?? "";

        /// <summary>
        /// An empty or null Id gives null without a query.
        /// </summary>
        Единицы Единица(string id) => string.IsNullOrEmpty(id) ? null : new API.ЕдиницыSQLLite().GetItem(id);

        [Ignore]
        public List<K> СписокКартинок
        {
            // Built on first read; later changes to картинки are not seen until
            // РаспаковатьКартинки runs again.
            get { if (списокКартинок == null) РаспаковатьКартинки(); return списокКартинок; }
        }
        [Ignore]
        public K ОсновнаяКартинка => СписокКартинок.FirstOrDefault();
        [Ignore]
        public bool ЕстьКартинка => СписокКартинок.Count > 0;

        public void РаспаковатьКартинки()
        {
            списокКартинок = new List<K>();
            // Empty entries are skipped and only the part before '#' reaches K's one-string
            // constructor, so "a,b#1" gives pictures for "a" and "b".
            foreach (var ид in (картинки ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                списокКартинок.Add((K)Activator.CreateInstance(typeof(K), ид.Split('#')[0]));
        }

        public void Обновить()
        {
            // Rebuilds the list first, so the notifications below report the new pictures.
            РаспаковатьКартинки();
            OnPropertyChanged("Описание");
            OnPropertyChanged("СписокКартинок");
            OnPropertyChanged("ОсновнаяКартинка");
            OnPropertyChanged("ЕстьКартинка");
            OnPropertyChanged("Остаток");
        }
    }
}

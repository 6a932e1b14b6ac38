/*
 * Holds a ticket's stored columns together with loaded reference objects; each reference setter
 * writes the matching Id column. Статус follows a fixed precedence: paid, payment notice, booking
 * confirmed, booking notice, otherwise empty. For example, with both УведомлениеОбОплате and
 * ПодтверждениеБронирования set, it reads "Оплата ждет подтверждения".
 */
using System;
using KlientDB;
using SQLite;

namespace SaleDB.Мероприятия
{
    /// <summary>
    /// Билет на мероприятие: гости (ссылки через "#--#"), группа гостей (G), оплата и
    /// бронирование.
    /// </summary>
    public class Билеты<K, C, T, G> : СправочникКарточка<K, C, T>
        where K : Картинка<K>, new()
        where C : Цвет0, new()
        where T : Билеты<K, C, T, G>, new()
        where G : Справочник, new()
    {
        /// <summary>
        /// Loaded event kept for derived classes; being a field, it is not a SQLite column.
        /// </summary>
        protected Справочник мероприятие;
        decimal сумма, количество;
        G группа;

        public string МероприятиеИД { get; set; }
        public string СписокГостейИД { get; set; }
        public decimal Количество { get => количество; set { количество = value; OnPropertyChanged("Количество"); } }
        public decimal Цена { get; set; }
        public decimal Сумма { get => сумма; set { сумма = value; OnPropertyChanged("Сумма"); } }
        public string ГруппаИД { get; set; }
        /// <summary>
        /// Assigning null leaves ГруппаИД as it was, unlike ВидОплаты and Платильщик, which store
        /// "" for null.
        /// </summary>
        [Ignore]
        public G Группа { get => группа; set { группа = value; if (value != null) ГруппаИД = value.Id; OnPropertyChanged("Группа"); } }
        public string ВидОплатыИД { get; set; }
        ВидыОплат видОплаты;
        /// <summary>
        /// Not stored; only ВидОплатыИД is a column, and it becomes "" when null is assigned.
        /// </summary>
        [Ignore]
        public ВидыОплат ВидОплаты { get => видОплаты; set { видОплаты = value; ВидОплатыИД = value?.Id ?? ""; OnPropertyChanged("ВидОплаты"); } }
        public DateTime Дата { get; set; }
        public DateTime ДатаОплаты { get; set; }
        public bool БилетОплачен { get; set; }
        public bool УведомлениеОБронировании { get; set; }
        public bool ПодтверждениеБронирования { get; set; }
        public bool УведомлениеОбОплате { get; set; }
        public string ТекстПодтверждения { get; set; }
        public string НомерТелефона { get; set; }
        /// <summary>
        /// Состояние билета по оплате и бронированию, как их отмечают покупатель и партнер.
        /// </summary>
        [Ignore]
        public string Статус => БилетОплачен ? "Оплачен" : УведомлениеОбОплате ? "Оплата ждет подтверждения"
            : ПодтверждениеБронирования ? "Забронирован" : УведомлениеОБронировании ? "Бронь ждет подтверждения" : "";
        public string ПлатильщикИД { get; set; }
        Справочник платильщик;
        /// <summary>
        /// Setting it writes ПлатильщикИД but raises no change notification.
        /// </summary>
        [Ignore]
        public Справочник Платильщик { get => платильщик; set { платильщик = value; ПлатильщикИД = value?.Id ?? ""; } }

        /// <summary>
        /// Связывает билет с мероприятием по ссылке и дате; переопределяется приложением.
        /// </summary>
        public virtual void УстановитьМероприятие(string ссылка = "", string Дата = "")
        {
        }
    }
}

/*
 * Describes an event whose payment kinds and partners live in delimited text columns and whose
 * place is kept both as a loaded object and as МестоИД. Colour properties and Время are not
 * stored, and СравнитьТест compares only the stored properties.
 */
using System;
using System.Linq;
using KlientDB;
using SQLite;

namespace SaleDB.Мероприятия
{
    /// <summary>
    /// Мероприятие: дата, место (M), цена билета, принимаемые виды оплат и партнеры (Id через
    /// запятую), условия партнеров ("id#сумма" через запятую).
    /// </summary>
    public class Мероприятия<K, C, M, T> : СправочникКарточка<K, C, T>
        where K : Картинка<K>, new()
        where C : Цвет0, new()
        where M : Справочник, new()
        where T : Мероприятия<K, C, M, T>, new()
    {
        public Мероприятия() { }
        /// <summary>
        /// Builds the event from a text reference through the inherited ЗаполнитьПоСсылке.
        /// </summary>
        public Мероприятия(string ссылка) { ЗаполнитьПоСсылке(ссылка); }

        public DateTime Дата { get; set; }
        /// <summary>
        /// Same value as Дата under a second name; not stored.
        /// </summary>
        [Ignore]
        public DateTime Время => Дата;
        public decimal Цена { get; set; }
        public string ВидыОплат { get; set; }
        public string Партнеры { get; set; }
        public string УсловияПартнеров { get; set; }
        public int КоличествоМест { get; set; }
        public bool ИменныеБилеты { get; set; }
        public string МестоИД { get; set; }
        M место;
        /// <summary>
        /// Assigning null stores "" in МестоИД.
        /// </summary>
        [Ignore]
        public M Место { get => место; set { место = value; МестоИД = value?.Id ?? ""; OnPropertyChanged("Место"); } }
        [Ignore]
        public C ФонЦвет { get; set; }
        [Ignore]
        public C ТекстЦвет { get; set; }
        [Ignore]
        public virtual C РамкаЦвет { get; set; }

        /// <summary>
        /// Сравнивает хранимые поля с другим экземпляром; true - различий нет.
        /// </summary>
        public bool СравнитьТест(T другой)
        {
            if (другой == null) return false;
            // Uses the runtime type, so stored properties of derived classes count too; values are
            // compared with Equals, so 100m and 100.00m match.
            return GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && !Attribute.IsDefined(p, typeof(IgnoreAttribute)) && p.GetIndexParameters().Length == 0)
                .All(p => Equals(p.GetValue(this), p.GetValue(другой)));
        }
    }
}

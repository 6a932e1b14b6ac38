/*
 * Guest card of an event, with name parts, owning partner and responsible person. Сумма and
 * СуммаЗаказа are kept in memory only and raise change notifications for bound views.
 */
using KlientDB;

namespace SaleDB.Мероприятия
{
    /// <summary>
    /// Гость мероприятия (или группа гостей): ФИО, партнер, ответственный, суммы заказа.
    /// </summary>
    public class Гости<K, C, T> : СправочникКарточка<K, C, T>
        where K : Картинка<K>, new()
        where C : Цвет0, new()
        where T : Гости<K, C, T>, new()
    {
        decimal сумма;
        decimal суммаЗаказа;

        public Гости() { }
        /// <summary>
        /// Fills the guest through the inherited ЗаполнитьПоСсылке.
        /// </summary>
        public Гости(string ссылка) { ЗаполнитьПоСсылке(ссылка); }

        public string Фамилия { get; set; }
        public string Имя { get; set; }
        public string Отчество { get; set; }
        public string ОтветственныйИД { get; set; }
        public string ПартнерыИД { get; set; }
        public int КоличествоГостей { get; set; }
        public string Комментарий { get; set; }
        [SQLite.Ignore]
        public decimal Сумма { get => сумма; set { сумма = value; OnPropertyChanged("Сумма"); } }
        [SQLite.Ignore]
        public decimal СуммаЗаказа { get => суммаЗаказа; set { суммаЗаказа = value; OnPropertyChanged("СуммаЗаказа"); } }

        /// <summary>
        /// Наименование гостя - его ФИО, когда оно заполнено.
        /// </summary>
        public void ИзменениеНаименования()
        {
            // Null parts count as empty and Trim removes only the outer spaces: with Фамилия "A",
            // no Имя and Отчество "B" the result is "A  B" with two spaces.
            string фио = ((Фамилия ?? "") + " " + (Имя ?? "") + " " + (Отчество ?? "")).Trim();
            if (фио != "") Наименование = фио;
            // Raised even when the name stays the same, so bound views refresh anyway.
            OnPropertyChanged("Наименование");
        }
    }
}

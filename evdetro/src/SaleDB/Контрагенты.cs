using KlientDB;

namespace SaleDB
{
    /// <summary>
    /// Покупатель (контрагент) из учетной базы: группы и элементы, хранится в КонтрагентыSQLLite.
    /// </summary>
    public class Контрагенты : Справочник
    {
        public string ТипЦеныИД { get; set; }
        /// <summary>
        /// Скидка в процентах к цене типа цен.
        /// </summary>
        public decimal Скидка { get; set; }
        public string Телефоны { get; set; }
        public string Адрес { get; set; }
        public string ИНН { get; set; }
        public string КПП { get; set; }
        /// <summary>
        /// Допустимая отсрочка оплаты, дней.
        /// </summary>
        public int Глубина { get; set; }
        public int КоличествоФактур { get; set; }
        public decimal ЛимитСуммаДолга { get; set; }
    }
}

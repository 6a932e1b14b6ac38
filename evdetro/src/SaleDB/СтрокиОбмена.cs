using SQLite;

namespace SaleDB
{
    /// <summary>
    /// Долг покупателя: общий и просроченный (срочный).
    /// </summary>
    public class Долги
    {
        [PrimaryKey]
        public string КонтрагентИД { get; set; }
        public decimal Сумма { get; set; }
        public decimal СуммаСрочная { get; set; }
    }

    public class ТипыЦен
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Наименование { get; set; }
    }

    /// <summary>
    /// Цена номенклатуры по типу цен; Id = номенклатура + "#" + тип цен.
    /// </summary>
    public class Цены
    {
        [PrimaryKey]
        public string Id { get; set; }
        [Indexed]
        public string НоменклатураИД { get; set; }
        public string ТипЦеныИД { get; set; }
        public decimal Цена { get; set; }
    }

    /// <summary>
    /// Остаток номенклатуры в базовых единицах.
    /// </summary>
    public class ОстаткиНоменклатуры
    {
        [PrimaryKey]
        public string НоменклатураИД { get; set; }
        public decimal Остаток { get; set; }
    }
}

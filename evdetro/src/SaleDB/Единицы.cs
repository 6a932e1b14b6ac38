using SQLite;

namespace SaleDB
{
    /// <summary>
    /// Единица измерения (упаковка) номенклатуры: Коэффициент базовых единиц в одной такой,
    /// 0 считается за 1.
    /// </summary>
    public class Единицы
    {
        [PrimaryKey]
        public string Id { get; set; }
        /// <summary>
        /// Номенклатура, которой принадлежит единица.
        /// </summary>
        public string ВладелецИД { get; set; }
        public string Наименование { get; set; }
        public decimal Коэффициент { get; set; }
    }
}

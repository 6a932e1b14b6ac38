using KlientDB;

namespace SaleDB
{
    /// <summary>
    /// Партнер (поставщик, организатор) с карточкой, товарами и принимаемыми видами оплат.
    /// </summary>
    public class Партнеры<K, C, T> : СправочникКарточка<K, C, T>
        where K : Картинка<K>, new()
        where C : Цвет0, new()
        where T : Партнеры<K, C, T>, new()
    {
        /// <summary>
        /// Id видов оплат через запятую.
        /// </summary>
        public string ВидыОплат { get; set; }
        public decimal СуммаМинимальногоЗаказа { get; set; }
        [SQLite.Ignore]
        public C ФонЦвет { get; set; }
        [SQLite.Ignore]
        public C ТекстЦвет { get; set; }
        [SQLite.Ignore]
        public C РамкаЦвет { get; set; }
    }
}

/*
 * Payment method that shows itself with the service's element tile style.
 */
using evdetro.Models;
using static evdetro.Models.Стиль;

namespace evdetro.Мероприятия.Data
{
    public class ВидыОплат : SaleDB.ВидыОплат
    {
        public СтильПлитка СтильПлитки { get { return СтильСервиса.Элемент; } }
    }
}

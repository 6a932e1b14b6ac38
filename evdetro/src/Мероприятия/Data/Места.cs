/*
 * Seat record that always uses the service's element tile style for display.
 */
using evdetro.Data;
using evdetro.Models;
using static evdetro.Models.Стиль;
using SaleDB.Мероприятия;

namespace evdetro.Мероприятия.Data
{
    public class Места : SaleDB.Мероприятия.Места<Картинка, Цвет, Места>
    {
        public СтильПлитка СтильПлитки { get { return СтильСервиса.Элемент; } }
    }
}

/*
 * Guest entry that can be built from a link. It takes its tile style from the service: the group
 * style for groups and the element style otherwise.
 */
using evdetro.Data;
using evdetro.Models;
using static evdetro.Models.Стиль;
using SaleDB.Мероприятия;

namespace evdetro.Мероприятия.Data
{
    public class Гости : SaleDB.Мероприятия.Гости<Картинка, Цвет, Гости>
    {
        public Гости() { }
        public Гости(string ссылка) : base(ссылка) { }
        public СтильПлитка СтильПлитки
        {
            get
            {
                if (ЭтоГруппа)
                    return СтильСервиса.Группа;
                else
                    return СтильСервиса.Элемент;
            }
        }
    }
}

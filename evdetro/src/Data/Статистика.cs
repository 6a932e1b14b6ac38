/*
 * Binds shared statistics to local picture and colour types, always styled Элемент.
 */
namespace evdetro.Data
{
    public class Статистика :KlientDB.Статистика<Картинка,Models.Цвет,Статистика>
    {
        public Статистика() {}
        public Models.СтильПлитка СтильПлитки => Models.Стиль.СтильСервиса.Элемент;
    }
}

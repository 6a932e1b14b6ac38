using KlientDB;

namespace SaleDB.Мероприятия
{
    /// <summary>
    /// Место проведения мероприятий с числом мест.
    /// </summary>
    public class Места<K, C, T> : СправочникКарточка<K, C, T>
        where K : Картинка<K>, new()
        where C : Цвет0, new()
        where T : Места<K, C, T>, new()
    {
        public int КоличествоМест { get; set; }
    }
}

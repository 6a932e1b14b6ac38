/*
 * Wraps KlientDB's license request, forwarding both constructors to the base and exposing the
 * current service tile style.
 */
namespace evdetro.Data
{
    /// <summary>
    /// Запрос на лицензию пользователя.
    /// </summary>
    public class ЗапросыЛицензий : KlientDB.ЗапросыЛицензий
    {
        public ЗапросыЛицензий() : base() { }
        public ЗапросыЛицензий(string данные) : base(данные) { }
        public Models.СтильПлитка СтильПлитки => Models.Стиль.СтильСервиса.Элемент;
    }
}

namespace evdetro.Data
{
    /// <summary>
    /// Блок документа (текст или картинки).
    /// </summary>
    public class ДокументСтрока : KlientDB.ДокументСтрока<Картинка, Models.Цвет>
    {
        public Models.СтильПлитка СтильПлитки => Models.Стиль.СтильСервиса.Элемент;
        public ДокументСтрока() : base() { }
    }
}

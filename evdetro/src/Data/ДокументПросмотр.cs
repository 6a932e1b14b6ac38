namespace evdetro.Data
{
    /// <summary>
    /// Документ из блоков: тело карточки или статьи.
    /// </summary>
    public class ДокументПросмотр : KlientDB.ДокументПросмотр<ДокументСтрока, Картинка, Models.Цвет>
    {
        public ДокументПросмотр() : base() { }
    }
}

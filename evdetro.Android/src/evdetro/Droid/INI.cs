namespace evdetro.Droid
{
    /// <summary>
    /// Имена каналов уведомлений и событий виджета
    /// </summary>
    public static class INI
    {
        /// <summary>
        /// Канал со звуком; с него же начинаются действия, которые получает MainWidget
        /// </summary>
        public const string NameEVENT = "Politic.Event";
        public const string Channel_ID = "Politic.Channel";

        /// <summary>
        /// Тихий канал
        /// </summary>
        public const string NameEVENT0 = "Politic.Event0";
        public const string Channel_ID0 = "Politic.Channel0";

        /// <summary>
        /// Канал без значка, только огонёк
        /// </summary>
        public const string NameEVENT1 = "Politic.Event1";
        public const string Channel_ID1 = "Politic.Channel1";

        /// <summary>
        /// Номер уведомления о новых сообщениях: новое заменяет прежнее
        /// </summary>
        public const int НомерКанала = 1;
    }
}

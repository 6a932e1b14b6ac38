/*
 * Declares callback delegates and three enums with fixed numeric values. It also declares
 * ФайлСсылка, a bindable file reference whose Имя change raises PropertyChanged and whose deletion
 * is handed to whoever subscribes to OnУдалитьФайл.
 */
namespace evdetro.Data
{
    /// <summary>
    /// Метод отработки ответов, будет обращение при выбранном ответе 
    /// </summary>
    /// <param name="вопрос"></param>
    public delegate void СобытиеВидаОпроса(Опрос вопрос);

    /// <summary>
    /// Ссылка на обработчик  
    /// </summary>
    /// <param name="вопрос"></param>
    public delegate void СобытиеВопросОпроса(Вопрос вопрос);

    public delegate void ДействиеСФайлом(ФайлСсылка ссылка);

    public class ФайлСсылка : System.ComponentModel.INotifyPropertyChanged
    {
        public string ИД { get; set; }

        private string имя;

        /// <summary>
        /// These are plain fields, so size changes raise no notification.
        /// </summary>
        public double Ширина;
        public double Высота;

        public event ДействиеСФайлом OnУдалитьФайл;


        public string Имя
        {
            get { return имя; }
            set
            {
                имя = value;
                // Raised on every set, even when the value is unchanged.
                OnPropertyChanged("Имя");
            }
        }

        public byte[] Картинка { get; set; }

        public bool ЭтоНовый
        {
            get
            {
                // Only a null ИД counts as new; an empty string is not null, so it counts as
                // existing.
                if (ИД == null)
                    return true;
                else
                    return false;
            }
        }


        #region События связывания
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public bool ЕстьСобытие()
        {
            if (OnУдалитьФайл != null)
                return true;

            return false;
        }

        public void Удалить()
        {
            // Does nothing without a subscriber; ЕстьСобытие lets callers check for one first.
            if (OnУдалитьФайл != null)
                OnУдалитьФайл(this);
        }
        #endregion
    }


    /// <summary>
    /// Документ для отображения настроек
    /// </summary>
    public delegate void СобытиеДокумент(ДокументПросмотр документ, string error);

    public delegate void СобытиеОдинПараметр(string message);

    public enum ВидВажности
    {
        /// <summary>
        /// Values are set explicitly with gaps of 100, so reordering the members keeps their
        /// numbers.
        /// </summary>
        Обыкновенное = 0,
        Важное = 100,
        Архиважное = 200
    }

    public enum МестаПубликации
    {
        Главная = 0,
        Список = 100,
        Обсуждение = 200
    }

    public enum МоментыОтображения
    {
        Перед = 0,
        После = 100
    }

}

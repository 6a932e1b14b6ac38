/*
 * Holds an article record, which may be news, a publication or a discussion, as a picture card
 * with publication dates, flags, and content, rating and media modes. Only ДатаСвязи raises change
 * notifications; the other properties are plain auto-properties.
 */
using System;
using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Статья: новость, публикация или обсуждение.
    /// </summary>
    public class Статьи<TКартинка, TЦвет, TSelf> : СправочникКарточка<TКартинка, TЦвет, TSelf>
        where TКартинка : Картинка<TКартинка>, new()
        where TЦвет : Цвет0, new()
    {
        public DateTime ДатаПубликации { get; set; }
        public DateTime ДатаОкончания { get; set; }
        private DateTime датаСвязи;
        /// <summary>
        /// Время последнего изменения на сервере.
        /// </summary>
        public DateTime ДатаСвязи
        {
            get => датаСвязи;
            // ДатаСвязиТХТ is raised too because that computed property has no setter of its own,
            // so its bindings would not refresh otherwise.
            set { датаСвязи = value; OnPropertyChanged(); OnPropertyChanged(nameof(ДатаСвязиТХТ)); }
        }
        /// <summary>
        /// A default date shows as empty text rather than as 01.01.0001.
        /// </summary>
        [Ignore]
        public string ДатаСвязиТХТ => ДатаСвязи == default ? "" : ДатаСвязи.ToString("dd.MM.yyyy HH:mm");
        [Ignore]
        public string ДатаПубликацииТХТ => ДатаПубликации == default ? "" : ДатаПубликации.ToString("dd.MM.yyyy");
        public bool ЭтоНовость { get; set; }
        public bool ЕстьОбсуждение { get; set; }
        public bool Избранное { get; set; }
        public bool Скрыть { get; set; }
        public bool Архив { get; set; }
        public bool Загружена { get; set; }
        public evdetro.Data.ВидВажности Важность { get; set; }
        /// <summary>
        /// "ТХТ" — простой текст; иначе Содержание — документ (ДокументПросмотр).
        /// </summary>
        public string ФорматСодержания { get; set; }
        public string РежимОценки { get; set; }
        /// <summary>
        /// "2" — оценка включена.
        /// </summary>
        public string РежимОценкиЧисло { get; set; }
        public string РежимМедиа { get; set; }
        public string ПримечаниеОбсуждения { get; set; }

        public Статьи() { }
    }
}

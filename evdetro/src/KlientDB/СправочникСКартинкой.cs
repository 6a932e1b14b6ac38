using System;
using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Элемент справочника с картинкой и кратким содержанием для плиток списка.
    /// </summary>
    public class СправочникСКартинкой<TКартинка, TЦвет> : Справочник
        where TКартинка : Картинка<TКартинка>, new()
        where TЦвет : Цвет0, new()
    {
        public string КраткоеСодержание { get; set; }

        protected TКартинка картинка;
        [Ignore]
        public virtual TКартинка Картинка
        {
            get => картинка;
            set { картинка = value; OnPropertyChanged(); }
        }

        public СправочникСКартинкой() { }
    }

    /// <summary>
    /// Карточка справочника: ссылка на основную картинку и родительская группа.
    /// </summary>
    public class СправочникКарточка<TКартинка, TЦвет, TSelf> : СправочникСКартинкой<TКартинка, TЦвет>
        where TКартинка : Картинка<TКартинка>, new()
        where TЦвет : Цвет0, new()
    {
        /// <summary>
        /// ИД основной картинки; у видео с суффиксом "#1". Хранится и выгружается как КартинкиИД.
        /// </summary>
        public string картинкиИД;
        public string КартинкиИД { get => картинкиИД ?? ""; set => картинкиИД = value; }

        /// <summary>
        /// Группа элемента; заданная, она же дает IdParent (новый элемент создается в открытой группе).
        /// </summary>
        [Ignore]
        public TSelf Родитель
        {
            get => родитель;
            set { родитель = value; if (value is Справочник группа) IdParent = группа.Id; }
        }
        TSelf родитель;

        /// <summary>
        /// Если картинка не задана, берется сохраненная по картинкиИД.
        /// </summary>
        [Ignore]
        public override TКартинка Картинка
        {
            get
            {
                if (картинка == null && !string.IsNullOrEmpty(картинкиИД))
                {
                    картинка = (TКартинка)Activator.CreateInstance(typeof(TКартинка), картинкиИД.Split('#')[0]);
                }
                return картинка;
            }
            set { картинка = value; OnPropertyChanged(); }
        }

        public СправочникКарточка() { }
    }
}

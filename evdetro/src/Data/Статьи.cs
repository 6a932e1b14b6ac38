/*
 * Adds display and filter state to shared articles: an HTML view of Содержание, tile styles and
 * newness flags. Newness compares the article's ДатаСвязи with a date string kept in
 * ConstantSQLite under a key made of a prefix plus Id. It also compares ДатаПубликации with the
 * static ДатаПросмотраПубликаций in СписокОбсужденийViewModel. List visibility uses static filter
 * flags shared by all articles. Neither those flags nor the stored dates raise notifications, so
 * callers use ОбновитьПоказатели and ОбновитьСтатусНоваяСтатья after changing them.
 */
using evdetro.Models;
using KlientDB;
using SQLite;
using System;
using Xamarin.Forms;

namespace evdetro.Data
{
    public class Статьи : KlientDB.Статьи<Картинка, Models.Цвет,Статьи>
    {
        public Стиль СтильДанные {
            get
            {
                return Стиль.СтильСервиса;
            }
        }



        /// <summary>
        /// Built anew on each read, with Содержание placed between the body tags as given.
        /// </summary>
        [SQLite.Ignore]
        public HtmlWebViewSource HTML
        {
            get
            {
                return new HtmlWebViewSource()
                {
                    Html = "<html><body>" + Содержание + "</body></html>"
                };
            }
        }

        /// <summary>
        /// Группа for group items and Элемент otherwise.
        /// </summary>
        public СтильПлитка СтильПлитки
        {
            get
            {
                if (this.ЭтоГруппа)
                {
                    return Стиль.СтильСервиса.Группа;
                }
                else
                {
                    return Стиль.СтильСервиса.Элемент;
                }
            }
        }

        public СтильПлитка СтильПлитки0
        {
            get
            {
                return Стиль.СтильСервиса.Элемент;
            }
        }

        public Стиль СтильОбщий
        {
            get
            {
                return Стиль.СтильСервиса;
            }
        }


        /// <summary>
        /// True when the stored "ДатаСвязи" date is older than ДатаСвязи, or cannot be read or
        /// parsed, and the article is not a new publication. As a result, this indicator and
        /// НоваяПубликация never both show.
        /// </summary>
        public bool ЕстьНовые
        {
            get
            {
                try
                {
                    if (DateTime.Parse(new ConstantSQLite().GetItem("ДатаСвязи" + this.Id)) < this.ДатаСвязи)
                    {
                        return !НоваяПубликация;
                    }
                    else
                        return false;

                }
                catch (Exception exd)
                {
                    return !НоваяПубликация;
                }
            }
        }

        /// <summary>
        /// True only when ДатаПубликации is later than the last publication view and the stored
        /// "ДатаСвязи" date is older than ДатаСвязи or cannot be parsed. An exception outside the
        /// inner parse gives false.
        /// </summary>
        public bool НоваяПубликация
        {
            get
            {
                try
                {
                    ConstantSQLite ConSql = new ConstantSQLite();
                    if (evdetro.ViewModels.СписокОбсужденийViewModel.ДатаПросмотраПубликаций < this.ДатаПубликации)
                    {

                        try
                        {
                            if (DateTime.Parse(ConSql.GetItem("ДатаСвязи" + this.Id)) < this.ДатаСвязи)
                            {
                                return true;
                            }
                        }
                        catch (Exception exd)
                        {
                            return true;
                        }
                    }

                    return false;

                }
                catch (Exception exd)
                {

                    return false;
                }
            }
        }

        /// <summary>
        /// Same rule as НоваяПубликация, but keyed by the "СтатьяДатаСвязи" prefix, so it is
        /// tracked separately from the link indicator.
        /// </summary>
        [SQLite.Ignore]
        public bool НоваяСтатья
        {
            get
            {
                try
                {
                    ConstantSQLite ConSql = new ConstantSQLite();
                    if (evdetro.ViewModels.СписокОбсужденийViewModel.ДатаПросмотраПубликаций < this.ДатаПубликации)
                    {
                        try
                        {
                            if (DateTime.Parse(ConSql.GetItem("СтатьяДатаСвязи" + this.Id)) < this.ДатаСвязи)
                            {
                                return true;
                            }
                        }
                        catch (Exception exd)
                        {
                            return true;
                        }
                    }

                    return false;

                }
                catch (Exception exd)
                {

                    return false;
                }
            }
        }


        public static bool ФлагФильтрВидимые { get; set; }
        public static bool ФлагФильтрСкрытые { get; set; }

        public static bool ФлагФильтрОткрыто { get; set; }
        public static bool ФлагФильтрЗапрещено { get; set; }

        /// <summary>
        /// With no flag set, every article shows; otherwise the article shows if any set flag
        /// matches. For example, with ФлагФильтрВидимые and ФлагФильтрЗапрещено set, an article
        /// shows when it is not Скрыть or when it is Архив, so only a hidden, unarchived one is
        /// left out.
        /// </summary>
        public bool ПоказыватьВСписке
        {
            get
            {
                bool Рез = false;
                if (!( ФлагФильтрВидимые || ФлагФильтрСкрытые || ФлагФильтрОткрыто ||ФлагФильтрЗапрещено))
                {
                    return true;
                }
                    if ((ФлагФильтрВидимые || ФлагФильтрСкрытые || ФлагФильтрОткрыто ||ФлагФильтрЗапрещено))
                {
                    if (ФлагФильтрВидимые)
                        Рез |= !Скрыть;
                    if (ФлагФильтрСкрытые)
                        Рез |= (Скрыть );
                    if (ФлагФильтрОткрыто)
                        Рез |= !Архив;
                    if (ФлагФильтрЗапрещено)
                        Рез |= (Архив);
                }
                    return Рез;
            }
        }



        /// <summary>
        /// ЕстьНовые and ДатаСвязиТХТ are computed, so call this after the stored link date or
        /// ДатаСвязи changes.
        /// </summary>
        public void ОбновитьПоказатели()
        {
            base.OnPropertyChanged("ЕстьНовые");
            base.OnPropertyChanged("ДатаСвязиТХТ");
        }
        public void ОбновитьСтатусНоваяСтатья()
        {
            base.OnPropertyChanged("НоваяСтатья");
        }
    }
}

/*
 * Keeps an order or return header whose lines are stored separately and linked to it by
 * IdДокумента. It builds new headers either by copying another one or from a server document.
 * Копировать and Заполнить both write the lines at once through ЗаявкиТоварыSQLLite, but neither
 * saves the header itself. Setting ТипЦеныИД looks up the price type and copies its name, so every
 * path that sets that Id also refreshes ТипЦеныНаименование, including the reflection copy.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using KlientDB;
using SQLite;

namespace SaleDB
{
    /// <summary>
    /// Заявка покупателя (Tip 0) или возврат от покупателя (Tip 1). Строки лежат в таблице
    /// ЗаявкиТовары с IdДокумента = Id заявки.
    /// </summary>
    public class Заявки<T> : Справочник where T : ЗаявкиТовары, new()
    {
        /// <summary>
        /// Backing fields for the properties that raise change notifications or run extra logic;
        /// being fields, they are not SQLite columns.
        /// </summary>
        string типЦеныИД;
        decimal суммаДокумента;
        bool oтправлен;
        bool этоТекущийЭлемент;
        ObservableCollection<T> состав;

        public int Tip { get; set; }
        public string Номер { get; set; }
        public DateTime Дата { get; set; }
        public bool Oтправлен { get => oтправлен; set { oтправлен = value; OnPropertyChanged("Oтправлен"); } }
        public bool Черновик { get; set; }
        public string КонтрагентИД { get; set; }
        public string КонтрагентНаименование { get; set; }
        /// <summary>
        /// Вместе с Id тип цен подставляет свое наименование из ТипыЦенSQLLite.
        /// </summary>
        public string ТипЦеныИД
        {
            get => типЦеныИД;
            set
            {
                типЦеныИД = value;
                // Reads the Id just assigned; when no price type is found, the previous
                // ТипЦеныНаименование is kept.
                var тип = ТипЦены;
                if (тип != null) ТипЦеныНаименование = тип.Наименование;
            }
        }
        public string ТипЦеныНаименование { get; set; }
        /// <summary>
        /// Not a column; each read creates a new ТипыЦенSQLLite and queries it, returning null for
        /// an empty Id without touching the database.
        /// </summary>
        [Ignore]
        public ТипыЦен ТипЦены => string.IsNullOrEmpty(типЦеныИД) ? null : new API.ТипыЦенSQLLite().GetItem(типЦеныИД);
        public decimal Скидка { get; set; }
        public decimal СуммаДокумента { get => суммаДокумента; set { суммаДокумента = value; OnPropertyChanged("СуммаДокумента"); } }
        public string Комментарий { get; set; }
        public string НомерТелефона { get; set; }
        public string ПартнерИД { get; set; }
        public string МероприятиеИД { get; set; }
        public string ВидОплатыИД { get; set; }
        public bool Оплачен { get; set; }
        public bool УведомлениеОбОплате { get; set; }
        public string УведомлениеОбОплатеТекст { get; set; }
        public DateTime ДатаОплаты { get; set; }
        public DateTime ДатаПодтверждения { get; set; }

        [Ignore]
        public bool ЭтоТекущийЭлемент { get => этоТекущийЭлемент; set { этоТекущийЭлемент = value; OnPropertyChanged("ЭтоТекущийЭлемент"); } }

        [Ignore]
        public ObservableCollection<T> Состав
        {
            // Created on first read, so the getter never returns null even after null was
            // assigned.
            get { if (состав == null) состав = new ObservableCollection<T>(); return состав; }
            set { состав = value; OnPropertyChanged("Состав"); }
        }

        /// <summary>
        /// Новый неотправленный документ того же вида с новым Id и копиями строк; если копируется
        /// текущий черновик, черновиком становится копия.
        /// </summary>
        public object Копировать()
        {
            var копия = (Заявки<T>)Activator.CreateInstance(GetType());
            // Copies only stored properties declared on this class. Inherited ones such as Id and
            // Наименование, and those added by derived classes, are not copied, hence the explicit
            // assignments below. Assigning ТипЦеныИД here also reloads its name.
            foreach (var свойство in typeof(Заявки<T>).GetProperties().Where(p => p.CanWrite && p.DeclaringType == typeof(Заявки<T>) && !Attribute.IsDefined(p, typeof(IgnoreAttribute))))
                свойство.SetValue(копия, свойство.GetValue(this));
            копия.Id = Guid.NewGuid().ToString();
            копия.Наименование = Наименование;
            // Clearing the number, resetting the date and forcing Oтправлен to false make the copy
            // a fresh unsent document even when the source was sent.
            копия.Номер = "";
            копия.Дата = DateTime.Now;
            копия.Oтправлен = false;
            var строки = new API.ЗаявкиТоварыSQLLite<T>();
            // Rows are read under the source's Id; ToList materialises them before any SaveItem,
            // so no writes happen while the read runs.
            строки.идДокумента = Id;
            foreach (var строка in строки.GetItems(null, null).ToList())
            {
                // Each row gets a new Id and points at the copy, so the copy owns its own lines.
                строка.Id = Guid.NewGuid().ToString();
                строка.IdДокумента = копия.Id;
                строки.SaveItem(строка);
            }
            // If the source is the current draft, the draft pointer moves to the copy.
            if (KlientDB.API.ConstantSQLite.ПолучитьДанные("ИДЧерновика") == Id)
                KlientDB.API.ConstantSQLite.УстановитьДанные("ИДЧерновика", копия.Id);
            return копия;
        }

        /// <summary>
        /// Новая заявка по документу сервера: покупатель и строки документа.
        /// </summary>
        public void Заполнить(Документ документ)
        {
            // An Id is needed before the rows are built, because each row stores it as
            // IdДокумента.
            if (string.IsNullOrEmpty(Id)) Id = Guid.NewGuid().ToString();
            Дата = DateTime.Now;
            КонтрагентИД = документ.ИДКонтрагента;
            КонтрагентНаименование = документ.Контрагент;
            var контрагент = new API.КонтрагентыSQLLite().GetItem(КонтрагентИД);
            // Price type and discount come only from the stored customer; if the customer is not
            // found, both keep their previous values.
            if (контрагент != null)
            {
                ТипЦеныИД = контрагент.ТипЦеныИД;
                Скидка = контрагент.Скидка;
            }
            var строки = new API.ЗаявкиТоварыSQLLite<T>();
            // The total is rebuilt from zero as the sum of the server rows' Сумма, without
            // recomputing it from price and quantity.
            СуммаДокумента = 0;
            foreach (var источник in документ.Состав)
            {
                // A zero coefficient becomes 1, so the division below cannot fail; for example,
                // Цена 120 with Коэффициент 12 gives ЦенаБазовая 10.
                var строка = new T
                {
                    Id = Guid.NewGuid().ToString(),
                    IdДокумента = Id,
                    Номенклатура = источник.Номенклатура,
                    НоменклатураНаименование = источник.НоменклатураНаименование,
                    Количество = источник.Количество,
                    Коэффициент = источник.Коэффициент == 0 ? 1 : источник.Коэффициент,
                    Цена = источник.Цена,
                    Сумма = источник.Сумма,
                    Единица = источник.Единица,
                    ИДЕдиница = источник.ИДЕдиница,
                    ГостьИД = ""
                };
                строка.ЦенаБазовая = строка.Цена / строка.Коэффициент;
                строки.SaveItem(строка);
                СуммаДокумента += строка.Сумма;
            }
        }

        /// <summary>
        /// No-op hook; a derived class overrides it to fill its own reference fields from text.
        /// </summary>
        public virtual void УстановитьПоле(string имяПоля, string значение)
        {
        }
    }
}

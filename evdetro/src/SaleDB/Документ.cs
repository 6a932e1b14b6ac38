/*
 * Loads one accounting document from the office server for viewing. ПолучитьДокумент sends
 * ИДДокумента under the table named by ВидДокумента, so both must be set first. It copies the
 * first returned record onto this object's same-named properties and parses the nested Состав text
 * into line objects. The answer arrives in the background, and callers learn of success or of the
 * error text through the inherited Ответ event.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using KlientDB.API;
using SaleDB.API;

namespace SaleDB
{
    /// <summary>
    /// Документ учетной базы (реализация или возврат от покупателя), загружаемый для просмотра:
    /// ПолучитьДокумент читает его запись таблицы сервера ВидДокумента (Номер, Дата,
    /// ИДКонтрагента, Контрагент, Организация, Склад, Комментарий, СуммаДокумента, Состав - строки
    /// записями: Номенклатура, НоменклатураНаименование, Количество, Единица, Цена, Сумма).
    /// </summary>
    public class Документ : ТаблицаSQLLite
    {
        public string ВидДокумента { get; set; }
        public string ИДДокумента { get; set; }
        public string Номер { get; set; }
        public string Дата { get; set; }
        public string ИДКонтрагента { get; set; }
        public string Контрагент { get; set; }
        public string Организация { get; set; }
        public string Склад { get; set; }
        public string Комментарий { get; set; }
        public decimal СуммаДокумента { get; set; }
        /// <summary>
        /// Any kind other than the return kind, null included, is shown as a sale.
        /// </summary>
        public string ВидДокументаТХТ => ВидДокумента == "ДокументВозвратОтПокупателя" ? "Возврат от покупателя" : "Реализация";
        public string Наименование => ВидДокументаТХТ + " " + Номер + " от " + Дата;
        public ObservableCollection<evdetro.SaleModul.Data.ЗаявкиТовары> Состав { get; set; } = new ObservableCollection<evdetro.SaleModul.Data.ЗаявкиТовары>();

        /// <summary>
        /// Passes a null connection: nothing here reads or writes a local table, only the server
        /// request of the base class is used.
        /// </summary>
        public Документ() : base(null) { }

        public void ПолучитьДокумент()
        {
            Запрос("Получить" + ВидДокумента, new[] { new KeyValuePair<string, string>("Ids", ИДДокумента) }, ответ =>
            {
                var записи = ПакетДанных.РазобратьЗаписи(ответ);
                // The returned text becomes the error reported through Ответ, and the document
                // keeps its current values.
                if (записи.Count == 0) return "Документ не найден";
                Заполнить(this, записи[0]);
                var состав = new ObservableCollection<evdetro.SaleModul.Data.ЗаявкиТовары>();
                // Each line starts with this document's Id and Коэффициент 1, and fields present
                // in the record then overwrite them.
                if (записи[0].TryGetValue("Состав", out var строки))
                    foreach (var запись in ПакетДанных.РазобратьЗаписи(строки))
                        состав.Add(Заполнить(new evdetro.SaleModul.Data.ЗаявкиТовары { IdДокумента = ИДДокумента, Коэффициент = 1 }, запись));
                // The collection is built first and then assigned whole, so a parse failure midway
                // leaves the previous Состав, although the header fields are already filled.
                Состав = состав;
                return "";
            });
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using KlientDB;
using SQLite;

namespace SaleDB.API
{
    /// <summary>
    /// Таблица номенклатуры. Загружается с сервера таблицей "Номенклатура".
    /// </summary>
    public class НоменклатураSQLLite<N, K, C> : ТаблицаSQLLite
        where N : Номенклатура<K, C, N>, new()
        where K : Картинка<K>, new()
        where C : Цвет0, new()
    {
        public НоменклатураSQLLite() { }
        public НоменклатураSQLLite(SQLiteConnection DB) : base(DB) { }

        public void CreateTable() => db.CreateTable<N>();

        public void UpDate()
        {
            ЗагрузитьТаблицу<N>("Номенклатура");
        }

        /// <summary>
        /// Описание, картинки и остаток одного товара: его запись таблицы "Номенклатура" и его
        /// остаток; после ответа ДанныеЗагружены = true.
        /// </summary>
        public void UPDateНоменклатура(N item)
        {
            Запрос("ПолучитьНоменклатура", new[] { new KeyValuePair<string, string>("Ids", item.Id) }, ответ =>
            {
                var записи = KlientDB.API.ПакетДанных.РазобратьЗаписи(ответ);
                if (записи.Count > 0)
                {
                    item.Описание = записи[0].TryGetValue("Описание", out var описание) ? описание : item.Описание;
                    item.картинки = записи[0].TryGetValue("картинки", out var картинки) ? картинки : item.картинки;
                }
                item.Остаток = new ОстаткиНоменклатурыSQLite<N, K, C>(db).Получить(item.Id);
                item.ДанныеЗагружены = true;
                db.InsertOrReplace(item);
                return "";
            });
        }

        public N GetItem(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            var item = db.Table<N>().Where(i => i.Id == id).FirstOrDefault();
            if (item != null) item.Остаток = new ОстаткиНоменклатурыSQLite<N, K, C>(db).Получить(id);
            return item;
        }

        /// <summary>
        /// Группы и товары группы группаИд ("" - верхний уровень), без группировок - все товары;
        /// текстОтбора - вхождение в наименование. Цена - цена типа цен за вычетом скидки
        /// (процент), Остаток - из остатков, Подобрано - количество в базовых единицах в текущем
        /// черновике.
        /// </summary>
        public IEnumerable<N> GetItems(string группаИд, string текстОтбора, bool безГруппировок, bool признак, string типЦеныИд, decimal скидка)
        {
            var результат = Отобрать(db.Table<N>().ToList(), группаИд, текстОтбора, безГруппировок).ToList();
            var цены = new ЦеныSQLLite(db);
            var остатки = new ОстаткиНоменклатурыSQLite<N, K, C>(db);
            var черновик = ЗаявкиТоварыSQLLite<ЗаявкиТовары>.ПолучитьТекущийЧерновик().ToList();
            foreach (var item in результат.Where(i => !i.ЭтоГруппа))
            {
                item.Цена = (цены.Получить(item.Id, типЦеныИд) ?? 0) * (100 - скидка) / 100;
                item.Остаток = остатки.Получить(item.Id);
                item.Подобрано = черновик.Where(i => i.Номенклатура == item.Id).Sum(i => i.Количество * (i.Коэффициент == 0 ? 1 : i.Коэффициент));
            }
            return результат;
        }
    }
}

using System;
using KlientDB;
using SQLite;

namespace SaleDB
{
    /// <summary>
    /// Строка заявки. IdДокумента - Id заявки (черновик "ИДЧерновика") или ключ корзины партнера
    /// (Id партнера + Id мероприятия). Хранится в ЗаявкиТоварыSQLLite.
    /// </summary>
    [Table("ЗаявкиТовары")]
    public class ЗаявкиТовары : Справочник
    {
        decimal количество;
        decimal сумма;
        decimal цена;
        bool этоТекущийЭлемент;

        public ЗаявкиТовары()
        {
        }

        /// <summary>
        /// Новая строка количеством 1 в единице единица; цена - цена за базовую единицу.
        /// </summary>
        public ЗаявкиТовары(string idДокумента, string номенклатураИд, string номенклатураНаименование, decimal цена, Единицы единица)
        {
            Id = Guid.NewGuid().ToString();
            IdДокумента = idДокумента;
            Номенклатура = номенклатураИд;
            НоменклатураНаименование = номенклатураНаименование;
            ГостьИД = "";
            ЦенаБазовая = цена;
            Коэффициент = 1;
            if (единица != null)
            {
                Единица = единица.Наименование;
                ИДЕдиница = единица.Id;
                if (единица.Коэффициент != 0) Коэффициент = единица.Коэффициент;
            }
            Цена = ЦенаБазовая * Коэффициент;
            Количество = 1;
            Сумма = Цена;
        }

        [Indexed]
        public string IdДокумента { get; set; }
        public string Номенклатура { get; set; }
        public string НоменклатураНаименование { get; set; }
        public decimal Количество { get => количество; set { количество = value; OnPropertyChanged("Количество"); } }
        public decimal Цена { get => цена; set { цена = value; OnPropertyChanged("Цена"); } }
        public decimal ЦенаБазовая { get; set; }
        public decimal Коэффициент { get; set; }
        public decimal Сумма { get => сумма; set { сумма = value; OnPropertyChanged("Сумма"); } }
        public string Единица { get; set; }
        public string ИДЕдиница { get; set; }
        public string Комментарий { get; set; }
        public string ГостьИД { get; set; }

        [Ignore]
        public bool ЭтоТекущийЭлемент { get => этоТекущийЭлемент; set { этоТекущийЭлемент = value; OnPropertyChanged("ЭтоТекущийЭлемент"); } }

        /// <summary>
        /// Переоценивает строку по типу цен и скидке (в процентах) нового покупателя; возвращает
        /// изменение суммы строки. Без цены этого типа строка остается как была.
        /// </summary>
        public decimal Пересчитать(ТипыЦен типЦены, decimal скидка)
        {
            if (типЦены == null) return 0;
            var цена = new API.ЦеныSQLLite().Получить(Номенклатура, типЦены.Id);
            if (цена == null) return 0;
            decimal старая = Сумма;
            ЦенаБазовая = цена.Value * (100 - скидка) / 100;
            Цена = ЦенаБазовая * (Коэффициент == 0 ? 1 : Коэффициент);
            Сумма = Цена * Количество;
            return Сумма - старая;
        }

        /// <summary>
        /// Поле-ссылка из текста сервера; наследник разбирает свои ссылки.
        /// </summary>
        public virtual void УстановитьПоле(string имяПоля, string значение)
        {
        }
    }
}

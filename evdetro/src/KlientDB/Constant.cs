using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Строка таблицы настроек: ключ и значение; булево хранится в значении как "Да"/"Нет".
    /// </summary>
    [Table("constants")]
    public class Constant
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Value { get; set; }
        [Ignore]
        public bool ValueBool
        {
            get => Value == "Да";
            set => Value = value ? "Да" : "Нет";
        }

        public Constant() { }
        public Constant(string id, string value)
        {
            Id = id;
            Value = value;
        }
    }
}

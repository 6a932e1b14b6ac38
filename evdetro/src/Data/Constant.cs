namespace evdetro.Data
{
    /// <summary>
    /// Настройка (ключ — значение) приложения.
    /// </summary>
    public class Constant : KlientDB.Constant
    {
        public Constant() : base() { }
        public Constant(string id, string value) : base(id, value) { }
    }
}

/*
 * Local page type that takes everything from the shared KlientDB.Страница.
 */
namespace evdetro.Data
{
    public class Страница :KlientDB.Страница
    {
        public Страница() { }
    }
}

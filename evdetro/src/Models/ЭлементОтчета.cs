/*
 * Extends the SaleDB report element with a service style and a layout grid width, and adds its
 * SQLite store.
 */
using Xamarin.Forms;
using SaleDB.API;


namespace evdetro.Models
{
    public class ЭлементОтчета : SaleDB.ЭлементОтчета
    {
        public Стиль СтильДанные { get=> Стиль.СтильСервиса; }

        public GridLength Ширина4 { get; set; }
  
    }


    public class ЭлементОтчетаSQLLite:ЭлементОтчетаSQLLite<ЭлементОтчета>
    {
    }

}

// Names the app only imports (using / using static); nothing of them is used.
namespace SaleDB.JSON { }
namespace SaleDB.DataBinding { }
namespace SaleDB.Views.My { }
namespace SaleDB.Models { }

namespace SaleDB
{
    public class Дата { }
    public class ИсторияЗаказов { }
    public class ПромоАкции { }
    public class РегистрацияПродаж
    {
        public class Класс { }
    }
}

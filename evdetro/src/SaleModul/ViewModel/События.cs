/*
 * Delegate signatures that hand the affected Номенклатура or Контрагенты to handlers of selection
 * and Подобрано-change events.
 */
using SaleDB;
using SQLite;

namespace evdetro.SaleModul.ViewModel
{
    public delegate void СобытиеВыборНоменклатуры(evdetro.Data.Номенклатура номенклатура);
    public delegate void СобытиеВыборКонтрагента(SaleDB.Контрагенты контрагент);
    public delegate void СобытиеИзменениеПодобрано(evdetro.Data.Номенклатура номенклатура);
}

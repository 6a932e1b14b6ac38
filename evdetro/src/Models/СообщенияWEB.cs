/*
 * Binds the generic KlientDB.API.СообщенияWEB base to Картинка, Сообщение, ДокументСтрока and
 * Цвет; each constructor only forwards to the base.
 */
using KlientDB;


namespace evdetro.Models
{
  public class СообщенияWEB : KlientDB.API.СообщенияWEB<evdetro.Data.Картинка, evdetro.Data.Сообщение, evdetro.Data.ДокументСтрока, Цвет>
  {
    public СообщенияWEB() : base()
    {
    }
public СообщенияWEB(string idБазы) : base(idБазы)
    {
    }

    /// <summary>
    /// Passes the given SQLite connection unchanged to the base constructor.
    /// </summary>
    public СообщенияWEB(SQLite.SQLiteConnection DB) : base(DB)
    {

    }
  }
}

/*
 * Fixes the generic СтатистикаWEB base to Статистика, Картинка and Цвет; all behavior is
 * inherited.
 */
using KlientDB;

namespace evdetro.Models
{
  public class СтатистикаWEB : KlientDB.API.СтатистикаWEB<evdetro.Data.Статистика, evdetro.Data.Картинка, Цвет>
  {
    public СтатистикаWEB() : base()
    {
    }
  }
}

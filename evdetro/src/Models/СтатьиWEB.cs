/*
 * Fixes the generic СтатьиWEB base to Статьи, Картинка and Цвет; all behavior is inherited.
 */
using KlientDB;

namespace evdetro.Models
{
  public class СтатьиWEB : KlientDB.API.СтатьиWEB<evdetro.Data.Статьи, evdetro.Data.Картинка, Цвет>
  {
    public СтатьиWEB() : base()
    {

    }

  }
}

/*
 * Closes the generic KlientDB.API.СотрудникиWEB over evdetro.Data.Сотрудники; all behavior is
 * inherited.
 */
using KlientDB;
using evdetro.Data;

namespace evdetro.Models
{
  public class СотрудникиWEB : KlientDB.API.СотрудникиWEB<evdetro.Data.Сотрудники>
  {
    public СотрудникиWEB() : base()
    {

    }
  }
}

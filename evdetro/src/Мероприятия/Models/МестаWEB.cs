/*
 * Web directory client for seats that uses the generic СправочникиWEB behaviour with nothing
 * overridden.
 */
using evdetro;
using KlientDB;
using KlientDB.API;
using evdetro.Мероприятия.Data;
using static KlientDB.API.СправочникиWEB<evdetro.Мероприятия.Data.Места>;
using Xamarin.Forms;

namespace evdetro.Мероприятия.Models
{
    public class МестаWEB : СправочникиWEB<Места>
    {
    }
}

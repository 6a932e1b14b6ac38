/*
 * Web directory client for tickets that turns its Вариант filter string into fields of the request
 * body.
 */
using evdetro;
using KlientDB;
using KlientDB.API;
using evdetro.Мероприятия.Data;
using System;
using static KlientDB.API.СправочникиWEB<evdetro.Мероприятия.Data.Билеты>;
using Xamarin.Forms;
using Шифрование0;

namespace evdetro.Мероприятия.Models
{
    public class БилетыWEB : СправочникиWEB<Билеты>
    {
        /// <summary>
        /// Вариант holds name=value pairs separated by commas; "a=1,b=2" adds body fields a→1 and
        /// b→2. Every piece must contain "=", including the single piece that an empty string
        /// produces. The packet is cast to ПакетДанныхKлиент.
        /// </summary>
        public override void UpdateПараметры(ПакетДанных пакет, string Вариант)
        {
            string[] ПараметрыID = Вариант.Split(new[] { ",", }, System.StringSplitOptions.None);
            foreach (String Параметр1 in ПараметрыID)
            {
                string[] ПараметрМассив = Параметр1.Split(new[] { "=", }, System.StringSplitOptions.None);
                ((ПакетДанныхКлиент)пакет).ДобавитьТело(ПараметрМассив[0], ПараметрМассив[1]);
            }
        }
    }
}

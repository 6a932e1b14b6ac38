/*
 * Closes the library's generic ЗапросыЛицензийWEB class over the app's ЗапросыЛицензий type.
 */
using evdetro.Data;
using Шифрование0;
using KlientDB.API;

namespace evdetro.Models
{
    public class ЗапросыЛицензийWEB : ЗапросыЛицензийWEB<ЗапросыЛицензий>
    {



    }

}

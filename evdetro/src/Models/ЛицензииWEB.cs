/*
 * Closes the library's generic ЛицензииWEB class over the app's Лицензии type.
 */
using evdetro.Data;
using Шифрование0;
using KlientDB.API;

namespace evdetro.Models
{
    public class ЛицензииWEB : ЛицензииWEB<Лицензии>
    {
    }

}

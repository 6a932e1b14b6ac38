/*
 * Closes the library's generic ОпросWEB class over six app types. The alias fixes ОтветНаВопрос to
 * the evdetro.Data type.
 */
using evdetro.Data;
using Шифрование0;
using KlientDB.API;
using KlientDB;
using ОтветНаВопрос = evdetro.Data.ОтветНаВопрос;

namespace evdetro.Models
{
    public class ОпросWEB : ОпросWEB<Статьи, Картинка, Вопрос, Опрос, ОтветНаВопрос, Цвет>
    {
    }

}

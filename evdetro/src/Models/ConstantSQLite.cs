/*
 * Wraps the library constant store over a SQLite connection. Static helpers each build a fresh
 * instance to read or write one named value. The list-taking methods copy app-side constants into
 * a new List<KlientDB.Constant> before handing them to the base. That copy compiles only because
 * evdetro.Data.Constant derives from KlientDB.Constant.
 */
using evdetro.Data;
using KlientDB;
using KlientDB.API;
using SQLite;
using System.Collections.Generic;

namespace evdetro.Models
{
    public class ConstantSQLite : KlientDB.API.ConstantSQLite
    {
        public static string УстановитьРежимМедиа(string значение)

        {
            var k = new evdetro.Models.ConstantSQLite();

            return k.SaveItem("РежимМедиа", "Только Фото");
        }
        public ConstantSQLite(SQLiteConnection DB) : base(DB)
        {
            // Keeps the supplied connection in the inherited db field as well as passing it to the
            // base.
            db = DB;
        }
        public ConstantSQLite() : base()
        {

            // The parameterless form binds to the shared application database instead of a
            // supplied connection.
            db = SQLiteBase.DataBase.database;
        }

        public static string ПолучитьВерсиюСайта()
        {
            var H = new ConstantSQLite();
            return H.Получить("ВерсияНастройкиСайт");
        }
        public void УстановитьОсновныеНастройки(string ФИО, string Слоган, string Должность, string КартинкаТХТ, List<evdetro.Data.Constant> СписокОпций)
        {
            // Copies into a new list of the base element type, since List<T> is not covariant.
            var S = new List<KlientDB.Constant>(СписокОпций);
            base.УстановитьОсновныеНастройки(ФИО, Слоган, Должность, КартинкаТХТ, S);
        }

        public void УстановитьКонстанты(List<evdetro.Data.Constant> СписокКонстант, string Роль, string Доступ)
        {
            var S = new List<KlientDB.Constant>(СписокКонстант);
            base.УстановитьКонстанты(S, Роль, Доступ);
        }

        public static string ПолучитьИДКлиента()
        {
            // Returns the current user id when it is set. Only when that id is null or empty does
            // it fall back to the stored ИДКлиента constant, so a logged-in user takes precedence.
            var Ас = new ConstantSQLite(SQLiteBase.DataBase.database);
            var Ид = SQLiteBase.ТекущийПользователь;
            if ((Ид == null) || (Ид == ""))
            {
                Ид = Ас.GetItem("ИДКлиента");
            }
            return Ид;
        }

    }



}

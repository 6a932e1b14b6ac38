/*
 * Encrypts and decrypts text bodies with keys read from the SQLite constants "Ключ" and "КлючШ",
 * handing the ciphers themselves to the Шифрование0 base. ШифруемТело encrypts only when a "КлючШ"
 * constant exists. ШифруемДанные puts a marker before the result that names the method chosen by
 * МетодШифрования. ДешифруемТело splits on "#!#" and chooses the decryption by the tag before it.
 * The keys are looked up on each call and are not cached.
 */
using System;
using System.Text;
using Шифрование0;
using KlientDB;
using KlientDB.API;
using static KlientDB.API.SQLiteBase;

namespace evdetro.Models
{
    public class Шифрование : Шифрование0.Шифрование0
    {
        /// <summary>
        /// Возвращает не зашифрованные данные
        /// </summary>
        /// <param name="данные"></param>
        /// <returns></returns>
        public static string ДеШифруемДанные(string данные)
        {
            // Both key constants are read through the shared DataBase.database connection.
            ConstantSQLite cs = new ConstantSQLite(DataBase.database);
            string ключ = cs.Получить("Ключ");
            string ключЭ = cs.Получить("КлючШ");
            return ДеШифруем64(данные, ключ, ключЭ);
        }
        /// <summary>
        /// Возвращает шифруемй ключ
        /// </summary>
        /// <returns></returns>
        public static string ПолучитьКлюч(string key = "")
        {
            ConstantSQLite cs = new ConstantSQLite(DataBase.database);
            // Method 2 builds the long byte-derived key; any other value uses the base
            // ПолучитьКлюч with the same inputs.
            if(МетодШифрования == 2)
            {
                return ПолучитьКлючBYTE(cs.Получить("Ключ"), cs.Получить("КлючШ"), key);
            }
            return ПолучитьКлюч(cs.Получить("Ключ"), cs.Получить("КлючШ"), key);
            
        }

        /// <summary>
        /// Возвращает шифруемй ключ
        /// </summary>
        /// <returns></returns>
        public static string  ПолучитьКлючBYTE(string ключ1, string ключ2, string key = "")
        {
            
            // An empty key is replaced by the first 8 characters of a new GUID, which is different
            // on every call.
            if (key == "")
            {
                key = Guid.NewGuid().ToString().Substring(0, 8);
            }

            // The loops index ks up to position 7, so key must give at least 8 ASCII bytes or the
            // indexing throws.
            byte[] ks = System.Text.Encoding.ASCII.GetBytes(key);
            byte[]  b1 = System.Text.Encoding.ASCII.GetBytes(ключ1);
            byte[]  b2 = System.Text.Encoding.ASCII.GetBytes(ключ2);
            string s = "";
            int всего = 0;
            // Each index combination that passes the filters adds one Base64 chunk of
            // ПолучитьКлюч0 output, with the '=' padding trimmed.
            for (int i01=0;i01<5;i01++)
            {
                for (int i1 = 3; i1 < 8; i1++)
                {
                    if (i01 != i1)
                    {
                        for (int p = 0; p < 4; p++)
                        {
                            if (p != i1 || i01 != i1)
                            {
                                for (int j = 4; j < 8; j++)
                                {
                                    if (j != i1 || j != p)
                                    {
                                        s = s + Convert.ToBase64String(ПолучитьКлюч0(b1, b2, ks[i01], ks[i1], ks[p], ks[j])).TrimEnd('=');
                                        всего++;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            // The plain key comes first in the result, followed by the joined chunks.
            return key + s;
        }

        /// <summary>
        /// Вовращает тело шифруемое по костанте в БД
        /// </summary>
        /// <returns></returns>
        public static string ШифруемТело(string тело)
        {
            ConstantSQLite constantSQLite = new ConstantSQLite();
            // Unlike the other methods, this uses the parameterless ConstantSQLite and GetItem; a
            // null or empty "КлючШ" returns the body unchanged.
            string q = constantSQLite.GetItem("КлючШ");
            bool b = false;
            if (q != "" && q != null) { b = true; }
            if (b)
            {
                return ШифруемДанные(тело);
            }
            else
            {
                return тело;
            }
        }
        /// <summary>
        /// Возвращает зашифрованные данные
        /// </summary>
        /// <param name="данные"></param>
        /// <returns></returns>
        internal static string ШифруемДанные(string данные)
        {
            // A new key is built on every call, and under method 2, with no key argument, it
            // starts from a fresh GUID part.
            string ключ = ПолучитьКлюч();
            if (МетодШифрования == 2)
            {
                // The marker names the cipher: КШ2 for Шифруем64ВСЕ and КШ for Шифруем64.
                return "#$#КШ2#-#" + Шифруем64ВСЕ(данные, ключ);
            }
            return "#$#КШ#-#" + Шифруем64(данные, ключ); 
        }

        /// <summary>
        /// Возвращает расшифрованное тело
        /// </summary>
        /// <returns></returns>
        public static string ДешифруемТело(string тело)
        {
            // Without "#!#" the split gives one part and the body is returned as it is; an unknown
            // tag before "#!#" also returns it unchanged.
            string[] bodySTR = тело.Split(new string[] { "#!#" }, StringSplitOptions.None);
            string s = тело;
            if (bodySTR.Length > 1)
            {
                ConstantSQLite cs = new ConstantSQLite(DataBase.database);
                string ключ = cs.Получить("Ключ");
                string ключЭ = cs.Получить("КлючШ");
                switch (bodySTR[0]) 
                {
                    case "КШ":
                        // The КШ case reads the keys again inside ДеШифруемДанные instead of using
                        // the ones just read.
                        s = ДеШифруемДанные(bodySTR[1]);
                        break;
                    case "КШ2":
                        s = ДеШифруем64ВСЕ(bodySTR[1], ключ, ключЭ);
                        break;
                }
                
            }
            return s;
        }

    }
}

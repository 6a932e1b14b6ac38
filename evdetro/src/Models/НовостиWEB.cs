/*
 * Fetches a list of news records and exposes it as Items, with completion reported through the
 * Ответ event. UPDate either sends a background web-service command built from stored IDs and the
 * app version, or, in view mode, fills a fixed sample list on a worker thread. The reply goes to
 * ПолученОтвет, which hands the text to LoadTXT for parsing before raising Ответ. Subscribe to
 * Ответ before calling UPDate, and read Items only after Ответ fires.
 */
using evdetro.Data;
using Шифрование0;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using evdetro.Services;
using Xamarin.Essentials;
using KlientDB;

namespace evdetro.Models
{
    /// <summary>
    /// Loads news from the web service, or a fixed sample list in view mode.
    /// </summary>
    public class НовостиWEB
    {
        /// <summary>
        /// Raised with (data, "") after a successful parse, ("", error) on failure, and ("", "")
        /// after the sample list is built.
        /// </summary>
        public Событие Ответ { get; set; }
        /// <summary>
        /// Each load assigns a new collection instead of clearing the old one, so code holding the
        /// previous instance does not see new records.
        /// </summary>
        public ObservableCollection<Новость> Items;
        public void UPDate()
        {
            if (РежимПросмотра)
            {
                ПолучитьУчебныйСписокФоново();
                return;
            }
            // Connection settings come from a fresh view model on every call.
            var S = new evdetro.ViewModels.ConnectViewModel();
            var Кс = new evdetro.Models.ConstantSQLite();
            var Ws = new evdetro.Services.WebServiceSOAP(S.IPServer, S.NameService, "globalservice", S.User, S.Password);
            // Parameters are "name#-#value" pairs joined by "#$#".
            var Прм = "ИДБазы#-#" + Кс.GetItem("ИДЛицензии");

            // For example, with licence "L1", version "1.0" and client "K7", the result is
            // "ИДБазы#-#L1#$#Версия#-#1.0#$#ТипДокумента#-#ПолучитьНовостиISO#$#ИДКлиента#-#K7".
            Прм = Прм + "#$#Версия#-#" + App.getVersion();
            Прм = Прм + "#$#ТипДокумента#-#ПолучитьНовостиISO";
            Прм = Прм + "#$#ИДКлиента#-#" + Кс.Получить("ИДКлиента");
            Ws.Commanda = "GetFiscalPacet";
            Ws.ДобавитьПараметр("Parametrs", Прм);
            // The handler is attached before the background run starts, so an early reply is not
            // lost.
            Ws.Ответ += ПолученОтвет;
            Ws.ВыполнитьФоново();
        }

        /// <summary>
        /// On error the handler gets empty data and the error text, and Items is left as it was.
        /// </summary>
        void ПолученОтвет(string данные, string ошибка)
        {
            // Both null and "" count as no error.
            if (ошибка != null && ошибка != "")
            {
                Ответ?.Invoke("", ошибка);
                return;
            }

            // Items is rebuilt before subscribers are notified, so handlers see the new list.
            LoadTXT(данные);

            Ответ?.Invoke(данные, ошибка);
        }

        /// <summary>
        /// One record per "#$#" block with 15 "#-#" fields; empty blocks are skipped. A bad record
        /// ends parsing silently and keeps the records read before it.
        /// </summary>
        public void LoadTXT(string данные)
        {

            Items = new ObservableCollection<Новость>();
            // Empty input leaves Items as an empty collection, not null.
            if (данные == "") return;
            // StringSplitOptions.None keeps empty blocks; for example, a trailing "#$#" produces a
            // final "" that the check below skips.
            var Буфер = данные.Split(new string[] { "#$#" }, StringSplitOptions.None);
            try
            {
                foreach (var row in Буфер)
                {

                    if (row == "") continue;
                    // Fields past index 14 are ignored. A block with fewer than 15 fields throws
                    // on indexing, and the catch ends the loop.
                    var Буфер1 = row.Split(new string[] { "#-#" }, StringSplitOptions.None);

                    var Н = new Новость();
                    Н.ID = Буфер1[0];
                    Н.Наименование = Буфер1[1];
                    Н.ОписаниеКраткое = Буфер1[2];
                    Н.СтильМакета = Буфер1[3];
                    Н.КартинкаТекст = Буфер1[4];
                    // Colours are converted from their text form by Стиль.ЦветИзТекста.
                    Н.ЦветФона = evdetro.Models.Стиль.ЦветИзТекста(Буфер1[5]);
                    Н.ЦветТекста = Стиль.ЦветИзТекста(Буфер1[6]);
                    Н.ЦветРамки = Стиль.ЦветИзТекста(Буфер1[7]);
                    // Field 8 must be an integer, for example "5".
                    Н.Скругление = Int32.Parse(Буфер1[8]);
                    Н.РазмерТекста = Буфер1[9];
                    Н.СтильТекста = Буфер1[10];
                    Н.ТекстГоризонтТекст = Буфер1[11];
                    Н.ТекстВертикальТекст = Буфер1[12];
                    Н.КартинкаГоризонтальТекст = Буфер1[13];
                    Н.КартинкаВертикальТекст = Буфер1[14];



                    Items.Add(Н);
                }
            }
            catch
            {
            }
        }

        public bool РежимПросмотра { get; set; }

        public void ПолучитьУчебныйСписокФоново()
        {
            // Returns at once. Items is replaced and Ответ is raised on a thread-pool thread, not
            // the caller's thread.
            Task.Run(() => ПолучитьУчебныйСписок());
        }

        /// <summary>
        /// Sample news for view mode. Fourth repeats the third's text.
        /// </summary>
        public void ПолучитьУчебныйСписок()
        {
            // Ответ is raised only after all four sample records have been added.
            Items = new ObservableCollection<Новость>();

            var Н1 = new Новость();

            Н1.ID = "1";
            Н1.Наименование = "Новость 1";
            Н1.ОписаниеКраткое = "Скидка 1%";
            Н1.ЦветФона = Xamarin.Forms.Color.Red;
            Н1.ЦветТекста = Xamarin.Forms.Color.White;
            Н1.ЦветРамки = Xamarin.Forms.Color.Black;
            Н1.Скругление = 5;
            Items.Add(Н1);





            var Н2 = new Новость();
            Н2.ID = "2";
            Н2.Наименование = "Новость 2";
            Н2.ОписаниеКраткое = "Скидка 2%";
            Н2.ЦветФона = Xamarin.Forms.Color.DarkBlue;
            Н2.ЦветТекста = Xamarin.Forms.Color.White;
            Н2.ЦветРамки = Xamarin.Forms.Color.Black;
            Н2.Скругление = 5;
            Items.Add(Н2);






            var Н3 = new Новость();
            Н3.ID = "3";
            Н3.Наименование = "Новость 3";
            Н3.ОписаниеКраткое = "Скидка 3%";
            Н3.ЦветФона = Xamarin.Forms.Color.DarkCyan;
            Н3.ЦветТекста = Xamarin.Forms.Color.White;
            Н3.ЦветРамки = Xamarin.Forms.Color.Black;
            Н3.Скругление = 5;
            Items.Add(Н3);


            var Н4 = new Новость();
            Н4.ID = "4";
            Н4.Наименование = "Новость 3";
            Н4.ОписаниеКраткое = "Скидка 3%";
            Н4.ЦветФона = Xamarin.Forms.Color.Green;
            Н4.ЦветТекста = Xamarin.Forms.Color.White;
            Н4.ЦветРамки = Xamarin.Forms.Color.Black;
            Н4.Скругление = 5;
            Items.Add(Н4);


            // Empty data with an empty error marks success here, unlike the error path, which
            // passes a non-empty error.
            Ответ?.Invoke("", "");
        }
    }

}

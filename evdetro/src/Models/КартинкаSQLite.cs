/*
 * Image store over the shared database. It fills in pixel sizes and a resized JPEG for images
 * returned by GetItemsБезРазмера, either inline or on a thread-pool task. After the sizing pass it
 * sets StartViewModel.СчетчикПотока to 4000. A private pass walks the buffered list and raises the
 * reply event before and after uploading each image whose creator flag is set and whose attachment
 * is not yet uploaded.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using KlientDB;
using KlientDB.API;
using evdetro.Data;
using SQLite;
using Xamarin.Essentials;

namespace evdetro.Models
{
    class КартинкаSQLite : KlientDB.API.КартинкаSQLite<Картинка>
    {
        List<Картинка> СписокКартинокБуфер;
        public КартинкаSQLite() : base()
        {
            db = SQLiteBase.DataBase.database;
        }

        public КартинкаSQLite(SQLiteConnection DB) : base(DB)
        {

        }
        public void ОпределитьРазмерыКартинок()
        {
            foreach (var row in GetItemsБезРазмера())
            {
                // Rows with an empty picture string are skipped and stay without a size.
                if (row.КартинкаТХТ != "")
                {
                    var Размер = row.ПолучитьРазмерBitmapИзСтроки();
                    // Index 0 of the returned pair is taken as width and index 1 as height.
                    row.ШиринаКартинки = Размер[0];
                    row.ВысотаКартинки = Размер[1];

                    // Rebuilds the smaller copy from the full picture text, with arguments 120,
                    // 180 and 25, before the row is saved.
                    row.КартинкаТХТ120 = Картинка<Картинка>.ИзменитьРазмерJpeg(row.КартинкаТХТ, 120, 180, 25);
                    row.Save();
                }
            }
            // Set once after the whole loop, even when no row needed sizing.
            global::evdetro.ViewModels.StartViewModel.СчетчикПотока = 4000;
        }
        public void ОпределитьРазмерыКартинокФоново()
        {
            // The task is not awaited, so the caller returns at once and never sees an exception
            // from the pass.
            Task.Run(() => ОпределитьРазмерыКартинок());
        }

        void ВыгрузитьВидео()
        {
            foreach (var картинка in СписокКартинокБуфер)
            {
                if (картинка.ЭтоСоздатель && !картинка.ВложениеВыгружено)
                {
                    // The false and true flags bracket the upload, so listeners can tell its start
                    // from its finish.
                    OnОтветКартинка(картинка, false, "");
                    картинка.ВыгрузитьВидео();
                    OnОтветКартинка(картинка, true, "");

                }
            }
        }

    }




}

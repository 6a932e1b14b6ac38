/*
 * Maps theme records to the SQLite table "temas" and turns the theme's splash text
 * (ДанныеЗаставка) into style objects for the login form, its button, the delete button and the
 * title. The four style properties fill lazily: the first read of a null one parses the whole
 * text, which sets every style found there at once. Заполнить copies another theme's stored values
 * and re-parses at once. A static filter shared by all instances decides Показывать.
 */
using evdetro.Models;
using evdetro.ViewModels;
using SQLite;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.Data
{
    [SQLite.Table("temas")]
    public class Темы : KlientDB.Темы<Картинка>
    {
        /// <summary>
        /// Shared by every theme instance, and null or empty shows all. It is compared as stored
        /// against the upper-cased name, so only an upper-case filter can match letters.
        /// </summary>
        public static string ФильтрОтбора;

        private СтильПлитка формаВхода;
        private СтильКнопки формаВходаКнопка;
        private СтильКнопки кнопкаУдалить;
        public СтильКнопки  титул;

        /// <summary>
        /// Показывать в фильтре
        /// </summary>
        [Ignore]
        public bool Показывать 
        { 
            get 
            {
                if (Темы.ФильтрОтбора == null || Темы.ФильтрОтбора == "") return true;

                // Substring match anywhere in the name: for name "Синяя" and filter "СИН", IndexOf
                // gives 0, so the theme is shown.
                if (this.Наименование.ToUpper().IndexOf(Темы.ФильтрОтбора) >= 0)
                    return true;

                return false;
            } 
        }
        /// <summary>
        /// Обновлять видимость при загрузке списка  при фильтре
        /// </summary>
        public void ОбновитьВидимость()
        {
            // Показывать has no setter and depends on the static filter, so bound views learn of a
            // filter change only through this notification.
            OnPropertyChanged("Показывать");
        }
        /// <summary>
        /// Заполняет поля родительского элемента
        /// </summary>
        /// <param name="тема"></param>
        public void Заполнить(Темы тема)
        {
            this.ВстроеннаяТема = тема.ВстроеннаяТема;
            this.ТемаОснованиеНаименование = тема.ТемаОснованиеНаименование;
            this.ТемаОснованиеId = тема.ТемаОснованиеId;
            this.Наименование = тема.Наименование;
            this.Данные = тема.Данные;
            this.ДанныеЗаставка = тема.ДанныеЗаставка;
            this.Версия = тема.Версия;
            
            // Re-parse so the cached style fields reflect the newly copied ДанныеЗаставка instead
            // of the previous values.
            ЗаполнитьЭлементыЗаставки();
        }


        [Ignore]
        public Models.Стиль СтильНастройки
        {
            get
            {
                // A new Стиль is built and loaded on every read, so changes made to the returned
                // object are not kept.
                Models.Стиль стиль = new Стиль();
                стиль.ЗагрузитьTXTЗаставка(this.ДанныеЗаставка);
                return стиль;
            }
        }



        #region Тема 

        /// <summary>
        /// Фоновая сборка мусора
        /// </summary>
        public static void СборкаМусораФоново()
        {
            // Runs on the thread pool without being awaited, so the caller continues at once.
            System.Threading.Tasks.Task.Run(() =>
            {
                Темы.СборкаМусора();
            }); 
        }


        /// <summary>
        /// Сборка мусора с предварительной установкой счетчика
        /// </summary>
        public static void СборкаМусора()
        {
            // Only sets the shared counter on StartViewModel.
            ViewModels.StartViewModel.СчетчикПотока = 4000;
        }
        #endregion

        #region Обработка событий
        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        [Ignore]
        public СтильПлитка ФормаВхода 
        { 
            get 
            { 
                // If the splash text has no ФормаВхода record, the field stays null and every read
                // parses the whole text again.
                if( формаВхода == null)
                {
                    ЗаполнитьЭлементыЗаставки();
                }
                return формаВхода;
            } 
            set 
            {
                формаВхода = value;
            } 
        }
        [Ignore]
        public СтильКнопки ФормаВходаКнопка
        {
            get
            {
                if( формаВходаКнопка == null)
                {
                    ЗаполнитьЭлементыЗаставки();
                }

                return формаВходаКнопка;
            }
            set
            {
                формаВходаКнопка = value;
            }
        }

        [Ignore]
        public СтильКнопки КнопкаУдалить
        {
            get
            {
                if (кнопкаУдалить == null)
                {
                    ЗаполнитьЭлементыЗаставки();
                }

                return кнопкаУдалить;
            }
            set
            {
                кнопкаУдалить = value;
            }
        }


        [Ignore]
        public СтильКнопки Титул
        {
            get
            {
                if( титул == null)
                {
                    ЗаполнитьЭлементыЗаставки();
                }
                return титул;
            }
            set
            {
                титул = value;
            }
        }

        public void ЗаполнитьЭлементыЗаставки()
        {
            // Records are separated by "#$#". With StringSplitOptions.None, a trailing or doubled
            // separator yields empty pieces, which are skipped below.
            string[] строки = this.ДанныеЗаставка.Split(new string[] { "#$#" }, StringSplitOptions.None);

            foreach (var item in строки)
            {
                if (item == "")
                    continue;

                // Each record is a key, then "#-#", then a value. For example, "Титул#-#x" gives
                // key "Титул" and value "x", which is loaded into a new title style.
                string[] словарь = item.Split(new string[] { "#-#" }, StringSplitOptions.None);
                // Unknown keys are ignored. A repeated key replaces the earlier object, since a
                // new instance is created each time.
                if (словарь[0] == "ФормаВхода")
                {
                    формаВхода = new СтильПлитка();
                    формаВхода.ЗагрузитьTXT(словарь[1]);
                }
                if (словарь[0] == "ФормаВходаКнопка")
                {
                    формаВходаКнопка = new СтильКнопки();
                    // The button styles are loaded with "#k#" as an inner separator, while the
                    // tile style's load is called without one.
                    формаВходаКнопка.ЗагрузитьTXT(словарь[1], "#k#");
                }
                if (словарь[0] == "КнопкаУдалить")
                {
                    кнопкаУдалить = new СтильКнопки();
                    кнопкаУдалить.ЗагрузитьTXT(словарь[1], "#k#");
                }
                if (словарь[0] == "Титул")
                {
                    титул = new СтильКнопки();
                    титул.ЗагрузитьTXT(словарь[1], "#k#");
                }
            }
        }
        #endregion
    }
}

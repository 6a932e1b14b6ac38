/*
 * Holds the app's visual theme: button and tile styles, two colour palettes, server-side text
 * settings and the tinting of the shared icon set, plus static helpers for images and colours.
 * Создать fills every style with defaults. ЗагрузитьTXT, ЗагрузитьTXTЗаставка or ЗагрузитьДанные
 * then overwrite those styles from text made of "Ключ#-#значение" segments joined by "#$#", and
 * each loader re-tints Иконки from the loaded text colours. ПолучитьTXT writes the same format
 * back. Several properties query ConstantSQLite on DataBase.database on every read. The static
 * half decodes base64 images, resizes and re-encodes photos, and cuts an object out of a photo by
 * aligning it with a background shot and clearing pixels whose HSV colour matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using evdetro.Data;
using SkiaSharp;
using static KlientDB.API.SQLiteBase;
using System.Linq;
using evdetro.Views;

namespace evdetro.Models
{
    public partial class Стиль : INotifyPropertyChanged
    {

        /// <summary>
        /// Static, so this flag and the three static properties below are shared by every Стиль
        /// instance and by code that never holds one.
        /// </summary>
        public static  bool РежимДизайна = false;

        public static bool РежимПросмотра { get; set; }

        public static bool РежимНастройки { get; set; }

        /// <summary>
        /// Static, so every caller reading it sees the same Стиль object, independent of any
        /// instance's own settings.
        /// </summary>
        public static Стиль СтильСервиса { get; set; }

        /// <summary>
        /// Read-only instance view of the static РежимНастройки, so code holding a Стиль instance
        /// can read the shared flag through it.
        /// </summary>
        public bool РежимНастройки0
        {
            get { return РежимНастройки; }
        }



        /// <summary>
        /// Each read opens a new ConstantSQLite on DataBase.database and queries it again; nothing
        /// is cached. A null or empty stored value falls back to a fixed default text.
        /// </summary>
        public string ТорговаяМарка
        {
            get
            {

                ConstantSQLite ПарамСлужебный = new ConstantSQLite(DataBase.database);
                var ТорговаяМарка0 = ПарамСлужебный.Получить("ТорговаяМарка");
                if (ТорговаяМарка0 == null || ТорговаяМарка0 == "")
                {
                    ТорговаяМарка0 = "Общественный деятель";
                }
                return ТорговаяМарка0;
            }
        }


        /// <summary>
        /// Queried from the database on every read and returned as stored, with no fallback, unlike
        /// ТорговаяМарка.
        /// </summary>
        public string Должность
        {
            get {

                ConstantSQLite ПарамСлужебный = new ConstantSQLite(DataBase.database);
                return ПарамСлужебный.Получить("Должность");
            }
        }


        /// <summary>
        /// Reads the same key that Создать loads into ПодключениеОписаниеНадпись, but with no
        /// fallback. When the stored value is empty, that property holds "Сделаем мир лучше" while
        /// this one returns the empty value.
        /// </summary>
        public string Слоган
        {
            get {

                ConstantSQLite ПарамСлужебный = new ConstantSQLite(DataBase.database);
                return ПарамСлужебный.Получить("ПодключениеОписаниеНадпись");
            }
        }


        /// <summary>
        /// Текущая тема оформления
        /// </summary>
        public Темы Тема { get; set; }

        /// <summary>
        /// Loaded once in Создать. An empty or null stored value is replaced by a fixed default
        /// text.
        /// </summary>
        public string ПодключениеОписаниеНадпись { get; set; }

        /// <summary>
        /// Loaded in Создать and again in Инициализировать, both times as stored, with no fallback.
        /// </summary>
        public string ПодключениеЗаголовокНадпись { get; set; }

        /// <summary>
        /// The style properties from here to КнопкаУдалить are created with defaults in Создать,
        /// written by ПолучитьTXT under their own name as key, and parsed back by
        /// ЗагрузитьПоказатель. A new style property has to be added in all three places, and also
        /// in ЗаполнитьПалитру and Заполнить, or it will not round-trip.
        /// </summary>
        public СтильПлитка ФормаВхода { get; set; }


        public СтильКнопки ФормаВходаКнопка { get; set; }




        public СтильКнопки Титул { get; set; }

        public СтильКнопки Меню { get; set; }

        /// <summary>
        /// A single colour rather than a button style. Создать sets it to 255,255,0, and it is
        /// written and read without the "#k#" separator.
        /// </summary>
        public Цвет СуммаКорзины { get; set; }


        public Цвет ИконкаОчисткаКорзины { get; set; }


        /// <summary>
        /// Created at the end of Создать. Every loader and Заполнить re-tint it from the text
        /// colours of the styles, so it must exist before any of them runs.
        /// </summary>
        public evdetro.Images.КартинкиРесурсы Иконки { get; set; }


        public СтильКнопки Новости { get; set; }

        public СтильПлитка ФормаГлавная { get; set; }

        public СтильПлитка ПанельНовости { get; set; }

        public СтильПлитка КнопкаЗапросАкции { get; set; }


        public СтильКнопки Каталог { get; set; }

        public СтильПлитка Группа { get; set; }

        public СтильПлитка Элемент { get; set; }

        public СтильКнопки КнопкаНазад { get; set; }

        public СтильПлитка Вкладка { get; set; }

        /// <summary>
        /// Shortcut to the colour of Вкладка's background gradient. It depends on Вкладка having
        /// been created by Создать.
        /// </summary>
        public Color ВкладкаФон { get { return Вкладка.ГрадиентФона.Цвет; } }

        public СтильПлитка ФормаКарточка { get; set; }



        public СтильКнопки ПанельВКорзину { get; set; }

        public СтильКнопки КнопкаВКорзину { get; set; }

        public СтильКнопки КнопкаКоличество { get; set; }

        public СтильКнопки КнопкаДобавитьУбавить { get; set; }

        public СтильКнопки МаркерВКорзине { get; set; }

        public СтильКнопки ШапкаТаблицы { get; set; }

        public СтильКнопки СодержаниеТаблицы { get; set; }

        public СтильКнопки Кнопка { get; set; }

        public СтильКнопки КнопкаПрименить { get; set; }

        public СтильКнопки КнопкаОтменить { get; set; }

        public СтильКнопки КнопкаУдалить { get; set; }

        

        /// <summary>
        /// Set by Инициализировать from "r;g;b" text. A missing constant yields black through
        /// ЦветИзТекста.
        /// </summary>
        public Color РазделЦветТекста { get; set; }

        public string ГлавнаяНадпись1 { get; set; }

        public string ГлавнаяНадпись2 { get; set; }

        /// <summary>
        /// Base64 image text. Создать turns null into "", and ЗагрузитьДанные replaces it when the
        /// data holds a "Логотип" key.
        /// </summary>
        public string ЛоготипTXT { get; set; }

        /// <summary>
        /// These four flags are true only when the stored text is exactly "да"; any other value,
        /// including null, gives false.
        /// </summary>
        public bool ЗапросКодаАкции { get; set; }

        public bool ЗапросКодаАкцииНаГлавной { get; set; }

        public bool ЗаказТовара { get; set; }

        public bool ЕстьДоставка { get; set; }

        public int ВысотаМеню { get; set; }

        /// <summary>
        /// Menu height plus a fixed 30, for example 50 gives 80.
        /// </summary>
        public int ВысотаМеню0 { get { return ВысотаМеню + 30; } }



        /// <summary>
        /// Horizontal padding of the menu is exposed as a Thickness through МенюОтступ further
        /// down.
        /// </summary>
        public int МенюРасстояние { get; set; }
        public int МенюОтступПоБокам { get; set; }

        public int МенюСкругление { get; set; }

        public double ПодключениеСкругление { get; set; }

        public int КнопкаВходаШиринаРамки { get; set; }



        /// <summary>
        /// Decodes ЛоготипTXT again on every read, so each read returns a new ImageSource. An empty
        /// text gives null through ПолучитьКартинкуИзСтроки, and text that is not valid base64
        /// makes Convert.FromBase64String throw, which the catch turns into null.
        /// </summary>
        public ImageSource Логотип
        {
            get
            {
                try
                {
                    if (ЛоготипTXT == null)
                    {
                        return null;
                    }

                    return ПолучитьКартинкуИзСтроки(ЛоготипTXT);

                }
                catch
                {
                    return null;
                }
            }
        }


        public LinearGradientBrush ТитулГрадиент { get; set; }





        /// <summary>
        /// Base64 image texts that Инициализировать loads from the server constants.
        /// </summary>
        public string КартинкаЭлементаТХТ { get; set; }
        public string КартинкаГруппыТХТ { get; set; }
        public string КартинкаАкцияТХТ { get; set; }

        /// <summary>
        /// Same decoding rules as Логотип: null or empty text gives null, and a decoding exception
        /// is caught and also gives null.
        /// </summary>
        public ImageSource КартинкаАкция
        {
            get
            {
                if (КартинкаАкцияТХТ == "" || КартинкаАкцияТХТ == null)
                {
                    return null;
                }
                try
                {
                    return ПолучитьКартинкуИзСтроки(КартинкаАкцияТХТ);
                }
                catch
                {
                    return null;
                }
            }
        }



        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name. The null check avoids a
        /// NullReferenceException when nothing is subscribed.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Applies the side padding left and right only: a value of 12 gives Thickness(12, 0, 12,
        /// 0).
        /// </summary>
        public Thickness МенюОтступ { get { return new Thickness(МенюОтступПоБокам, 0, МенюОтступПоБокам, 0); } }


        //=====

        public List<Градиент> ПалитраГрадиентво { get; set; }
        /// <summary>
        /// Both palettes stay null until ЗаполнитьПалитру creates them. Their entries are unique by
        /// the text that ПолучитьТХТ returns, not by object identity.
        /// </summary>
        public List<Цвет> ПалитраЦветов { get; set; }

        /// <summary>
        /// Adds a gradient only if no gradient with the same ПолучитьТХТ text is already listed.
        /// </summary>
        void ДобавитьВПалитруГрадиент(Градиент гр)
        {
            string градиент_txt = гр.ПолучитьТХТ();
            // Find compares the text form of every listed gradient, so two separate objects with
            // identical settings count as one entry.
            if (ПалитраГрадиентво.Find(i => i.ПолучитьТХТ() == градиент_txt) == null)
            {
                ПалитраГрадиентво.Add(гр);
                // The two end colours are added only when the gradient itself is new; a repeated
                // gradient contributes no colours.
                ДобавитьВПалитруЦвет(гр.Лево);
                ДобавитьВПалитруЦвет(гр.Право);
            }



        }

        /// <summary>
        /// Adds a colour unless one with the same ПолучитьТХТ text is already in ПалитраЦветов.
        /// </summary>
        void ДобавитьВПалитруЦвет(Цвет цв)
        {
            string ц = цв.ПолучитьТХТ();
            if (ПалитраЦветов.Find(i => i.ПолучитьТХТ() == ц) == null)
            {
                ПалитраЦветов.Add(цв);
            }
        }




        public void ИзменитьЦветИконок(Цвет цв)
        {
        }



        /// <summary>
        /// Collects the four colour sources of a button style: background gradient, text colour,
        /// text background and frame colour.
        /// </summary>
        void ДобавитиВПалитру(СтильКнопки кн)
        {
            ДобавитьВПалитруГрадиент(кн.ГрадиентФона);
            ДобавитьВПалитруЦвет(кн.Текст.Цвет);
            ДобавитьВПалитруЦвет(кн.Текст.Фон);
            ДобавитьВПалитруЦвет(кн.ЦветРамки);
        }

        void ДобавитиВПалитру(СтильПлитка кн)
        {
            // The cast sends the shared button parts through the СтильКнопки overload. After that,
            // only the tile's extra price and description colours are added here.
            ДобавитиВПалитру((СтильКнопки)кн);
            ДобавитьВПалитруЦвет(кн.Цена.Цвет);
            ДобавитьВПалитруЦвет(кн.Цена.Фон);
            ДобавитьВПалитруЦвет(кн.Описание.Цвет);
            ДобавитьВПалитруЦвет(кн.Описание.Фон);

        }


        /// <summary>
        /// Fills only the colour palette, from the colour texts of directory entries. The gradient
        /// palette is neither created nor touched, and the list is not sorted afterwards.
        /// </summary>
        public void ЗаполнитьПалитру(List<KlientDB.Справочник> список)
        {
            if (ПалитраЦветов == null)
            {
                ПалитраЦветов = new List<Цвет>();
            }


            foreach (var item in список)
            {

                // Null or empty texts are skipped, so only filled fields reach the Цвет text
                // constructor.
                if (item.ЦветРамкаТХТ != "" && item.ЦветРамкаТХТ != null)
                {
                    Цвет техт = new Цвет(item.ЦветРамкаТХТ);
                    ДобавитьВПалитруЦвет(техт);
                }

                if (item.ЦветТекстаТХТ != "" && item.ЦветТекстаТХТ != null)
                {
                    Цвет техт = new Цвет(item.ЦветТекстаТХТ);
                    ДобавитьВПалитруЦвет(техт);
                }
                if (item.ЦветФонаТХТ != "" && item.ЦветФонаТХТ != null)
                {
                    Цвет техт = new Цвет(item.ЦветФонаТХТ);
                    ДобавитьВПалитруЦвет(техт);
                }


            }
        }

        /// <summary>
        /// Creates any missing palette, then walks every style property that Создать sets up, so it
        /// must not run before construction has finished. Calling it again only appends entries
        /// that are not listed yet, then sorts again.
        /// </summary>
        public void ЗаполнитьПалитру()
        {
            if (ПалитраГрадиентво == null)
            {
                ПалитраГрадиентво = new List<Градиент>();
            }

            if (ПалитраЦветов == null)
            {
                ПалитраЦветов = new List<Цвет>();
            }


            ДобавитиВПалитру(ФормаВхода);
            ДобавитиВПалитру(ФормаВходаКнопка);
            ДобавитиВПалитру(Титул);
            ДобавитиВПалитру(Меню);
            ДобавитиВПалитру(Новости);

            ДобавитиВПалитру(ФормаГлавная);
            ДобавитиВПалитру(ПанельНовости);
            
            ДобавитиВПалитру(КнопкаЗапросАкции);

            ДобавитиВПалитру(Каталог);

            ДобавитиВПалитру(Группа);

            ДобавитиВПалитру(Элемент);

            ДобавитиВПалитру(КнопкаНазад);

            ДобавитиВПалитру(Вкладка);

            ДобавитиВПалитру(ФормаКарточка);
            ДобавитиВПалитру(ПанельВКорзину);
            ДобавитиВПалитру(КнопкаВКорзину);
            ДобавитиВПалитру(КнопкаКоличество);
            ДобавитиВПалитру(КнопкаДобавитьУбавить);
            ДобавитиВПалитру(МаркерВКорзине);

            ДобавитиВПалитру(ШапкаТаблицы);
            ДобавитиВПалитру(СодержаниеТаблицы);

            ДобавитиВПалитру(Кнопка);
            ДобавитиВПалитру(КнопкаПрименить);
            ДобавитиВПалитру(КнопкаОтменить);
            ДобавитиВПалитру(КнопкаУдалить);

            ДобавитьВПалитруЦвет(ИконкаОчисткаКорзины);
            ДобавитьВПалитруЦвет(СуммаКорзины);


            // List.Sort with the default comparer requires Градиент and Цвет to be comparable,
            // otherwise it throws InvalidOperationException.
            ПалитраГрадиентво.Sort();
            ПалитраЦветов.Sort();


        }






        /// <summary>
        /// Loads only the theme's style text. Unlike the Стиль(Темы) constructor, it leaves the
        /// Тема property unchanged.
        /// </summary>
        public void ЗаполнитьПоТеме(Темы тема)
        {
            this.ЗагрузитьTXT(тема.Данные);
        }

        /// <summary>
        /// Преобразует в текст через разделитель согласно алгоритма сериализации свойства этого стиля.
        /// </summary>
        /// <returns></returns>
        public string ПолучитьTXT()
        {
            // Produces "Ключ#-#значение" segments joined by "#$#", for example
            // "ФормаВхода#-#…#$#ФормаВходаКнопка#-#…". Button styles pass "#k#" as their inner
            // separator, while tiles and plain colours use their own default. The key names must
            // match ЗагрузитьПоказатель exactly. Keeping КнопкаУдалить last matters, because
            // loading ФормаВходаКнопка also overwrites КнопкаУдалить. Text settings such as
            // ГлавнаяНадпись1 or Логотип are not written here.
            return "ФормаВхода#-#" + ФормаВхода.ПолучитьТХТ() +
                   "#$#" + "ФормаВходаКнопка#-#" + ФормаВходаКнопка.ПолучитьТХТ("#k#") +
                   "#$#" + "Титул#-#" + Титул.ПолучитьТХТ("#k#") +
                   "#$#" + "ФормаГлавная#-#" + ФормаГлавная.ПолучитьТХТ() +
                   "#$#" + "ПанельНовости#-#" + ПанельНовости.ПолучитьТХТ() +
                   "#$#" + "Меню#-#" + Меню.ПолучитьТХТ("#k#") +
                   "#$#" + "КнопкаЗапросАкции#-#" + КнопкаЗапросАкции.ПолучитьТХТ() +
                   "#$#" + "Каталог#-#" + Каталог.ПолучитьТХТ("#k#") +
                   "#$#" + "Группа#-#" + Группа.ПолучитьТХТ() +
                   "#$#" + "Элемент#-#" + Элемент.ПолучитьТХТ() +
                   "#$#" + "КнопкаНазад#-#" + КнопкаНазад.ПолучитьТХТ("#k#") +

                   "#$#" + "Вкладка#-#" + Вкладка.ПолучитьТХТ() +
                   "#$#" + "ФормаКарточка#-#" + ФормаКарточка.ПолучитьТХТ() +

                   "#$#" + "ПанельВКорзину#-#" + ПанельВКорзину.ПолучитьТХТ("#k#") +
                   "#$#" + "КнопкаВКорзину#-#" + КнопкаВКорзину.ПолучитьТХТ("#k#") +
                   "#$#" + "КнопкаКоличество#-#" + КнопкаКоличество.ПолучитьТХТ("#k#") +
                   "#$#" + "КнопкаДобавитьУбавить#-#" + КнопкаДобавитьУбавить.ПолучитьТХТ("#k#") +
                   "#$#" + "МаркерВКорзине#-#" + МаркерВКорзине.ПолучитьТХТ("#k#") +
                   "#$#" + "ШапкаТаблицы#-#" + ШапкаТаблицы.ПолучитьТХТ("#k#") +
                   "#$#" + "СодержаниеТаблицы#-#" + СодержаниеТаблицы.ПолучитьТХТ("#k#") +
                   "#$#" + "Кнопка#-#" + Кнопка.ПолучитьТХТ("#k#") +
                   "#$#" + "КнопкаПрименить#-#" + КнопкаПрименить.ПолучитьТХТ("#k#") +
                   "#$#" + "КнопкаОтменить#-#" + КнопкаОтменить.ПолучитьТХТ("#k#") +
                   "#$#" + "Новости#-#" + Новости.ПолучитьТХТ("#k#") +

                   "#$#" + "СуммаКорзины#-#" + СуммаКорзины.ПолучитьТХТ() +
                   "#$#" + "ИконкаОчисткаКорзины#-#" + ИконкаОчисткаКорзины.ПолучитьТХТ() +
                   "#$#" + "КнопкаУдалить#-#" + КнопкаУдалить.ПолучитьТХТ("#k#")
            ;
        }


    

        /// <summary>
        /// Writes only the four login-screen segments. ЗагрузитьTXTЗаставка reads back three of
        /// them and ignores the Меню segment.
        /// </summary>
        public string ПолучитьTXTВход()
        {
            return "ФормаВхода#-#" + ФормаВхода.ПолучитьТХТ() +
                   "#$#" + "ФормаВходаКнопка#-#" + ФормаВходаКнопка.ПолучитьТХТ("#k#") +
                   "#$#" + "Титул#-#" + Титул.ПолучитьТХТ("#k#") +
                   "#$#" + "Меню#-#" + Меню.ПолучитьТХТ("#k#")
            ;
        }






        /// <summary>
        /// Заполняет дочерние свойства стилей из текста. Используем при загрузке из диалога выбора стиля.
        /// </summary>
        /// <param name="данные"></param>
        public void ЗагрузитьTXT(string данные)
        {
            // A null input returns before the icons are re-tinted, so nothing changes at all.
            if (данные == null)
            {
                return;
            }
            string s = "#$#";
            // StringSplitOptions.None keeps empty pieces, so a trailing "#$#" yields an empty
            // segment, which the check below skips.
            string[] МассивСтилей = данные.Split(new string[] { s }, StringSplitOptions.None);

            foreach (var ЧастьСтиля in МассивСтилей)
            {
                if (ЧастьСтиля == "") continue;
                // A segment without "#-#" has no element 1. The resulting IndexOutOfRangeException
                // is raised here, outside ЗагрузитьПоказатель's try, so it leaves this method with
                // earlier segments applied and the icons not re-tinted. A value that itself
                // contains "#-#" is cut at that point.
                string[] КусокСтиля = ЧастьСтиля.Split(new string[] { "#-#" }, StringSplitOptions.None);
                ЗагрузитьПоказатель(КусокСтиля[0], КусокСтиля[1]);


            }

            // Tinting comes after the loop, so the icons follow the final colours even if a key
            // was set more than once.
            Иконки.ИзменитьЦвет(this.Меню.Текст.Цвет);
            Иконки.ТитулЦвет(this.Титул.Текст.Цвет);
            Иконки.ПанельИзменитьЦвет(this.ПанельВКорзину.Текст.Цвет);
            Иконки.КорзинаОчиститьИзменитьЦвет(this.ИконкаОчисткаКорзины);
            Иконки.ИзменитьЦветКнопки(this.Кнопка.Текст.Цвет);
            Иконки.ИзменитьЦветКнопкиНазад(this.КнопкаНазад.Текст.Цвет);


            // 128 is passed to each Цвет constructor alongside the text colour; Заполнить and
            // ЗагрузитьДанные use the same value.
            int g = 128;
            // In this method, the icons whose names end in 0, plus ОбсуждениеЦветКнопка, follow
            // Группа's text colour, and those ending in 1 or 10 follow Элемент's.
            Иконки.ОбсуждениеЦветКнопка.ИзменитьЦвет(new Цвет (this.Группа.Текст.Цвет ,g));
            Иконки.ЛояльныхЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.НеЛояльныхЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ВниманиеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.СкрытьОтПоказаЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ОбщениеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));



            Иконки.СтопЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ПоказыватьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.БлокироватьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ВРаботеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ОбращениеНовоеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.АрхивЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.АрхивЦвет10.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ВРаботеЦвет10.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ОбращениеНовоеЦвет10.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));

            Иконки.ЗвездаЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));


            Иконки.НовостиЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.ЗадачаНоваяЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ЗадачаУточнитьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ЗадачаНаПроверкуЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.СтопЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.АрхивЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ЗадачаНоваяЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ЗадачаУточнитьЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ЗадачаНаПроверкуЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ПрименитьЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ВРаботеЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));


            Иконки.ПрименитьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            // ОбновитьЦвет2 takes Титул's text colour directly, without the 128 variant.
            Иконки.ОбновитьЦвет2.ИзменитьЦвет(this.Титул.Текст.Цвет);


        }

        /// <summary>
        /// Each key is compared in its own if statement, and unknown keys fall through silently.
        /// The empty catch means a value that fails to parse leaves that style as far as it got,
        /// while the caller moves on to the next segment.
        /// </summary>
        void ЗагрузитьПоказатель(string поле0 , string поле1 )
        {
            try
            {
                if (поле0 == "ФормаВхода") { ФормаВхода.ЗагрузитьTXT(поле1); }

                if (поле0 == "ФормаВходаКнопка")
                {
                    // The login button value is also loaded into КнопкаУдалить. Text that lacks a
                    // КнопкаУдалить segment therefore gives the delete button the login button's
                    // look, and text that has one overrides it, since that segment comes later.
                    ФормаВходаКнопка.ЗагрузитьTXT(поле1, "#k#");
                    КнопкаУдалить.ЗагрузитьTXT(поле1, "#k#");

                }

                if (поле0 == "Титул") { Титул.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "ФормаГлавная") { ФормаГлавная.ЗагрузитьTXT(поле1); }
                if (поле0 == "ПанельНовости") { ПанельНовости.ЗагрузитьTXT(поле1); }
                if (поле0 == "Меню") { Меню.ЗагрузитьTXT(поле1, "#k#"); }

                if (поле0 == "КнопкаЗапросАкции") { КнопкаЗапросАкции.ЗагрузитьTXT(поле1); }

                if (поле0 == "Каталог") { Каталог.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "Группа") { Группа.ЗагрузитьTXT(поле1); }
                if (поле0 == "Элемент") { Элемент.ЗагрузитьTXT(поле1); }
                if (поле0 == "КнопкаНазад") { КнопкаНазад.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "Вкладка") { Вкладка.ЗагрузитьTXT(поле1); }
                if (поле0 == "ФормаКарточка") { ФормаКарточка.ЗагрузитьTXT(поле1); }

                if (поле0 == "ПанельВКорзину") { ПанельВКорзину.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "КнопкаВКорзину") { КнопкаВКорзину.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "КнопкаКоличество") { КнопкаКоличество.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "КнопкаДобавитьУбавить") { КнопкаДобавитьУбавить.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "МаркерВКорзине") { МаркерВКорзине.ЗагрузитьTXT(поле1, "#k#"); }

                if (поле0 == "ШапкаТаблицы") { ШапкаТаблицы.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "СодержаниеТаблицы") { СодержаниеТаблицы.ЗагрузитьTXT(поле1, "#k#"); }

                if (поле0 == "Кнопка") { Кнопка.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "КнопкаПрименить") { КнопкаПрименить.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "КнопкаОтменить") { КнопкаОтменить.ЗагрузитьTXT(поле1, "#k#"); }
                if (поле0 == "Новости") { Новости.ЗагрузитьTXT(поле1, "#k#"); }

                if (поле0 == "СуммаКорзины") { СуммаКорзины.ЗагрузитьTXT(поле1); }
                if (поле0 == "ИконкаОчисткаКорзины") { ИконкаОчисткаКорзины.ЗагрузитьTXT(поле1); }
                if (поле0 == "КнопкаУдалить") { КнопкаУдалить.ЗагрузитьTXT(поле1, "#k#"); }
             
            }
            catch
            {

            }
        }

        

        /// <summary>
        /// Заполняет дочерние свойства стилей из текста. Используем при гринерации стиля на основе запроса.
        /// </summary>
        /// <param name="данные"></param>
        public void ЗагрузитьTXTЗаставка(string данные)
        {
            // Reads only the ФормаВхода, ФормаВходаКнопка and Титул segments and ignores all other
            // keys. There is no try block, so an exception from a sub-style's parser reaches the
            // caller.
            if (данные == null)
            {
                return;
            }
            string s = "#$#";
            string[] МассивСтилей = данные.Split(new string[] { s }, StringSplitOptions.None);

            foreach (var ЧастьСтиля in МассивСтилей)
            {
                if (ЧастьСтиля == "") continue;
                // As in ЗагрузитьTXT, a segment without "#-#" throws IndexOutOfRangeException on
                // the element 1 access.
                string[] КусокСтиля = ЧастьСтиля.Split(new string[] { "#-#" }, StringSplitOptions.None);

                if (КусокСтиля[0] == "ФормаВхода") { ФормаВхода.ЗагрузитьTXT(КусокСтиля[1]); }

                if (КусокСтиля[0] == "ФормаВходаКнопка") { ФормаВходаКнопка.ЗагрузитьTXT(КусокСтиля[1], "#k#"); }

                if (КусокСтиля[0] == "Титул") { Титул.ЗагрузитьTXT(КусокСтиля[1], "#k#"); }


            }

            // Uses ИзменитьЦветДемо rather than ИзменитьЦвет, and re-tints only the menu, title
            // and refresh icons.
            Иконки.ИзменитьЦветДемо(Меню.Текст.Цвет);
            Иконки.ТитулЦвет(Титул.Текст.Цвет);

            Иконки.ОбновитьЦвет2.ИзменитьЦвет(this.Титул.Текст.Цвет);


        }


        /// <summary>
        /// Each read calls Градиент.ПолучитьПример with the preset name. Nothing is cached on the
        /// Стиль instance.
        /// </summary>
        public Градиент ФонМоно { get { return evdetro.Models.Градиент.ПолучитьПример("Моно"); } }
        public Градиент ФонВертикаль { get { return evdetro.Models.Градиент.ПолучитьПример("Вертикаль"); } }
        public Градиент ФонВертикальЦентр { get { return evdetro.Models.Градиент.ПолучитьПример("Вертикаль Центр"); } }
        public Градиент ФонГоризонт { get { return evdetro.Models.Градиент.ПолучитьПример("Горизонт"); } }
        public Градиент ФонГоризонЦентр { get { return evdetro.Models.Градиент.ПолучитьПример("Горизон Центр"); } }
        public Градиент ФонЛевоВерхкПравоНиз { get { return evdetro.Models.Градиент.ПолучитьПример("Лево Верх к Право Низ"); } }
        public Градиент ФонЛевоНизкПравоВерх { get { return evdetro.Models.Градиент.ПолучитьПример("Лево Низ к Право Верх"); } }
        public Градиент ФонРадиальный { get { return evdetro.Models.Градиент.ПолучитьПример("Радиальный"); } }

        public Градиент ФонПоловинаНиз { get { return evdetro.Models.Градиент.ПолучитьПример("Половина Низ"); } }
        public Градиент ФонПоловинаНизЛево { get { return evdetro.Models.Градиент.ПолучитьПример("Половина Низ Лево"); } }
        public Градиент ФонПоловинаНизПраво { get { return evdetro.Models.Градиент.ПолучитьПример("Половина Низ Право"); } }
        public Градиент ФонПоловинаВерх { get { return evdetro.Models.Градиент.ПолучитьПример("Половина Верх"); } }
        public Градиент ФонПоловинаВерхЛево { get { return evdetro.Models.Градиент.ПолучитьПример("Половина Верх Лево"); } }
        public Градиент ФонПоловинаВерхПраво { get { return evdetro.Models.Градиент.ПолучитьПример("Половина Верх Право"); } }
        public Градиент ФонРадиальныйНизЛево { get { return evdetro.Models.Градиент.ПолучитьПример("Радиальный Низ Лево"); } }
        public Градиент ФонРадиальныйНизПраво { get { return evdetro.Models.Градиент.ПолучитьПример("Радиальный Низ Право"); } }
        public Градиент ФонРадиальныйВерхЛево { get { return evdetro.Models.Градиент.ПолучитьПример("Радиальный Верх Лево"); } }
        public Градиент ФонРадиальныйВерхПраво { get { return evdetro.Models.Градиент.ПолучитьПример("Радиальный Верх Право"); } }
        public Градиент ФонВерхПравоНизЛево { get { return evdetro.Models.Градиент.ПолучитьПример("Верх Право Низ Лево"); } }
        public Градиент ФонВерхЛевоНизПраво { get { return evdetro.Models.Градиент.ПолучитьПример("Верх Лево Низ Право"); } }
        public Градиент ФонВертикальЦентр2 { get { return evdetro.Models.Градиент.ПолучитьПример("Вертикаль Центр 2"); } }
        public Градиент ФонГоризонтЦентр2 { get { return evdetro.Models.Градиент.ПолучитьПример("Горизонт Центр 2"); } }




        /// <summary>
        /// Преобразует текст со структурой "0;255;255" в цвет
        /// </summary>
        /// <param name="текст"></param>
        /// <returns></returns>
        public static Color ЦветИзТекста(string текст)
        {
            // A null input gives black rather than an exception.
            if (текст == null)
            {
                return new Color(0, 0, 0);
            }

            string[] ТекстЦвет = текст.Split(new string[] { ";" }, StringSplitOptions.None);
            // Each part is scaled from 0–255 to the 0–1 range of Color: "0;255;255" gives Color(0,
            // 1, 1). Fewer than three parts throws IndexOutOfRangeException, and parts beyond the
            // third are ignored.
            return new Color(double.Parse(ТекстЦвет[0]) / 255d, double.Parse(ТекстЦвет[1]) / 255d, double.Parse(ТекстЦвет[2]) / 255d);

        }

        /// <summary>
        /// Same "r;g;b" parsing as ЦветИзТекста, but the whole numbers go unscaled into Цвет, and
        /// null gives a default Цвет.
        /// </summary>
        public static Цвет ЦветИзТекста0(string текст)
        {
            if (текст == null)
            {
                return new Цвет();
            }

            string[] ТекстЦвет = текст.Split(new string[] { ";" }, StringSplitOptions.None);
            return new Цвет(long.Parse(ТекстЦвет[0]), long.Parse(ТекстЦвет[1]), long.Parse(ТекстЦвет[2]));

        }


        /// <summary>
        /// Загружает изображения  , которые закодированы первичную строку
        /// </summary>
        /// <param name="данные"></param>
        /// <returns></returns>
        public static ImageSource ПолучитьКартинкуИзСтроки(string данные)
        {
            // Null or empty text gives null before any decoding is tried.
            if (данные == "" || данные == null)
            {
                return null;
            }
            // Text that is not valid base64 makes Convert.FromBase64String throw FormatException;
            // callers such as Логотип catch it.
            byte[] бинарныеДанные = Convert.FromBase64String(данные);

            // The factory creates a fresh MemoryStream over the same byte array each time it is
            // invoked, so the image can be loaded more than once.
            return ImageSource.FromStream(() => new MemoryStream(бинарныеДанные));

        }


        /// <summary>
        /// Загружает изображения  , которые закодированы первичную строку . Только для ресурсов
        /// </summary>
        /// <param name="данные"></param>
        /// <returns></returns>
        public static SKBitmap ПолучитьBitmapИзИДРессурса(string данные)
        {
            // Decodes in the same way as ПолучитьBitmapИзСтроки: empty input gives null, and
            // otherwise base64 is decoded and passed to SKBitmap.Decode.
            if (данные == "" || данные == null)
            {
                return null;
            }

            byte[] бинарныеДанные = Convert.FromBase64String(данные);

            // The using block disposes the stream once Decode returns. The bitmap holds the
            // decoded pixels, not the stream.
            using (Stream stream = new MemoryStream(бинарныеДанные))
            {


                return SKBitmap.Decode(stream); 

            }

        }

        /// <summary>
        /// Загружает изображения  , которые закодированы первичную строку
        /// </summary>
        /// <param name="данные"></param>
        /// <returns></returns>
        public static SKBitmap ПолучитьBitmapИзСтроки(string данные)
        {
            if (данные == "" || данные == null)
            {
                return null;
            }

            byte[] бинарныеДанные = Convert.FromBase64String(данные);
            using (Stream stream = new MemoryStream(бинарныеДанные))
            {


                return SKBitmap.Decode(stream);
            }

        }

        /// <summary>
        /// Загружает изображения  , которые закодированы первичную строку
        /// </summary>
        /// <param name="данные"></param>
        /// <returns></returns>
        public static Rect ПолучитьРазмерBitmapИзСтроки(string данные)
        {
            // Empty input returns a zero-size Rect rather than null.
            Rect rect = new Rect();
            if (данные == "" || данные == null)
            {
                return rect;
            }

            byte[] бинарныеДанные = Convert.FromBase64String(данные);
            using (Stream stream = new MemoryStream(бинарныеДанные))
            {
                // The image is fully decoded only to read its width and height.
                var bm = SKBitmap.Decode(stream);

                rect.Width = bm.Width;
                rect.Height = bm.Height;
            }

            return rect;
        }

        /// <summary>
        /// Загружает изображения  , которые закодированы первичную строку
        /// </summary>
        /// <param name="картинка"></param>
        /// <returns></returns>
        public static Rect ПолучитьРазмерBitmapИзСтроки(Картинка картинка)
        {
            // Reads the base64 text from the given Картинка, so that object itself must not be
            // null.
            Rect rect = new Rect();
            if (картинка.КартинкаТХТ == "" || картинка.КартинкаТХТ == null)
            {
                return rect;
            }

            byte[] бинарныеДанные = Convert.FromBase64String(картинка.КартинкаТХТ);
            using (Stream stream = new MemoryStream(бинарныеДанные))
            {
                var bm = SKBitmap.Decode(stream);

                rect.Width = bm.Width;
                rect.Height = bm.Height;
            }

            return rect;
        }


        /// <summary>
        /// возвращает картинку с камеры как форматированный текст
        /// </summary>
        /// <returns></returns>
        public static async Task<string> СнятьФото(int Ширина = 600)
        {
            // MediaPicker returns null when no photo is taken, which gives an empty string instead
            // of an exception.
            var photo = await MediaPicker.CapturePhotoAsync();

            if (photo == null)
            {
                return "";
            }

            var stream0 = await photo.OpenReadAsync();
            MemoryStream stream = new MemoryStream();
            // The camera stream is copied into memory so that SKBitmap.Decode can take the whole
            // image as a byte array.
            stream0.CopyTo(stream);


            var originalBitmap = SKBitmap.Decode(stream.ToArray());

            // Keeps the aspect ratio with integer maths: 3000×4000 at width 600 gives
            // 4000·600/3000 = 800 rows, and 1000×333 gives 199 because 199.8 is truncated.
            SKImageInfo resizeInfo = new SKImageInfo(Ширина, originalBitmap.Height * Ширина / originalBitmap.Width);

            originalBitmap = originalBitmap.Resize(resizeInfo, SKBitmapResizeMethod.Triangle);
            stream0.Close();

            // JPEG at quality 50, returned as base64, the same text form that
            // ПолучитьКартинкуИзСтроки decodes.
            string resizedImgString = Convert.ToBase64String(originalBitmap.Encode(SKEncodedImageFormat.Jpeg, 50).ToArray());

            return resizedImgString;
        }


        /// <summary>
        /// Runs the same resize-to-width, JPEG 50 and base64 steps as СнятьФото on a stream
        /// supplied by the caller.
        /// </summary>
        public static string УпаковатьКартинку(Stream stream, int Ширина = 600)
        {
            MemoryStream stream0 = new MemoryStream();
            stream.CopyTo(stream0);


            var originalBitmap = SKBitmap.Decode(stream0.ToArray());

            SKImageInfo resizeInfo = new SKImageInfo(Ширина, originalBitmap.Height * Ширина / originalBitmap.Width);

            originalBitmap = originalBitmap.Resize(resizeInfo, SKBitmapResizeMethod.Triangle);
            // The caller's stream is closed here, so the caller must not read from it afterwards.
            stream.Close();

            string resizedImgString = Convert.ToBase64String(originalBitmap.Encode(SKEncodedImageFormat.Jpeg, 50).ToArray());

            return resizedImgString;
        }

        public static void НормализоватьОбъектИФон(string объект, string фон)
        {






        }



        /// <summary>
        /// Decodes an object photo and a background photo, fits the background, resizes the object
        /// to 900 px wide and matches the background's brightness to it. It then finds the vertical
        /// shift that best aligns the two and makes every object pixel transparent whose HSV colour
        /// is within the given tolerances of the shifted background pixel. Finally it crops a
        /// margin, scales to 600 px wide, trims with ОбрезатьПустое(10) and returns base64 PNG.
        /// </summary>
        public static string ВычестьBitmapИзBitmap(string объект, string фон, int ПоказательЦвета, int ПоказательЧистоты, int ПоказательЯркости)
        {

            var картинка = ПолучитьBitmapИзСтроки(объект);
            var bitmap0 = ПолучитьBitmapИзСтроки(фон);


            var canvas0 = new BitmapCropperCanvasView()
            {

                Фон = bitmap0,
                bitmap = картинка
            };
            // bitmap0 is replaced by the result of АвтоФокус on a canvas holding both images.
            bitmap0 = canvas0.АвтоФокус();



            //уменьшили
            var resizeInfo0 = new SKImageInfo(900, картинка.Height * 900 / картинка.Width);
            // Фон0 is a second 900-wide copy of the object, made before any pixel of картинка is
            // cleared. It is the reference read as c2 in the loop below. For example, 1800×2400
            // becomes 900×1200.
            var Фон0 = картинка.Resize(resizeInfo0, SKBitmapResizeMethod.Triangle);
            картинка = картинка.Resize(resizeInfo0, SKBitmapResizeMethod.Triangle);


            float Яркость0 = KlientDB.Картинка<Картинка>.ПолучитьЯркость(bitmap0);
            float Яркость1 = KlientDB.Картинка<Картинка>.ПолучитьЯркость(картинка);

            // Кф is the object's brightness divided by the background's, both measured with
            // KlientDB.Картинка<Картинка>.ПолучитьЯркость, and it is handed to that class's
            // ИзменитьЯркость for bitmap0.
            float Кф = Яркость1 / Яркость0;

            KlientDB.Картинка<Картинка>.ИзменитьЯркость(bitmap0, Кф);
            // This calls Картинка.НормализироватФон, the method on the Картинка type, not the
            // method of the same name further down in this class.
            Картинка.НормализироватФон(bitmap0, картинка);


            // Both pixel arrays below are indexed with this width and height, so bitmap0 must
            // match the resized object's dimensions.
            int Ширина = картинка.Width;
            int Высота = картинка.Height;

            SKColor[] Пиксели1 = картинка.Pixels;

            SKColor[] Пиксели2 = Фон0.Pixels;
            SKColor[] Пиксели3 = bitmap0.Pixels;

            // dy is added to an object row to find the background row: with dy = 5, object row 100
            // is compared with background row 105.
            int dy = СмешениеПоY(Пиксели2, Пиксели3, Ширина, Высота);




            var Белый = new SKColor((byte)0, (byte)0, (byte)0, (byte)0);//Прозрачный

            // Rows whose shifted index y_0 falls outside the image keep their pixels; with dy = 5,
            // the last 5 rows are never cleared.
            for (int i = 0; i < Ширина; i++)
            {
                for (int j = 0; j < Высота; j++)
                {
                    int y_0 = j + dy;
                    if (y_0 >= 0 && y_0 < Высота)
                    {
                        SKColor c2 = Пиксели2[Ширина * j + i];

                        SKColor c3 = Пиксели3[Ширина * y_0 + i];

                        // The three tolerances are hue, saturation and value thresholds in the
                        // units SKColor.ToHsv produces, and each limit is inclusive.
                        if (СравнитьЦветаHSV(c2, c3, ПоказательЦвета, ПоказательЧистоты, ПоказательЯркости))
                        {
                            Пиксели1[Ширина * j + i] = Белый;
                        }
                    }

                }

            }


            // Assigning the array back stores the cleared pixels in the bitmap.
            картинка.Pixels = Пиксели1;

            var AutoFocus = new BitmapCropperCanvasView()
            {
                Фон = картинка
            };
            // 30 px are cut from the left and right edges.
            int Отступ = 30;
            // The height-to-width ratio is computed in floating point before it is converted.
            // A 900×1200 image gives 1.33 × 30 = 40, keeping the crop proportional.
            int ВертикОтсп = (int)((double)картинка.Height / картинка.Width * Отступ);
            // The crop keeps the original centre and removes the proportional margins on all four
            // sides.
            AutoFocus.cropRect = new SKRect(Отступ, ВертикОтсп, картинка.Width - Отступ, картинка.Height - ВертикОтсп);

            // The target size is taken from the uncropped image: 900×1200 gives 600×800, which has
            // the same 3:4 ratio as the 840×1120 crop, because the margins are proportional.
            resizeInfo0 = new SKImageInfo(600, картинка.Height * 600 / картинка.Width);
            картинка = AutoFocus.CroppedBitmap;
            картинка = картинка.Resize(resizeInfo0, SKBitmapResizeMethod.Triangle);

            AutoFocus.Фон = картинка;
            картинка = AutoFocus.ОбрезатьПустое(10);


            // PNG is used because it keeps the alpha channel, so the cleared pixels stay
            // transparent; JPEG would drop them.
            string resizedImgString = Convert.ToBase64String(картинка.Encode(SKEncodedImageFormat.Png, 1).ToArray());

            return resizedImgString;






        }



        /// <summary>
        /// Turns an image into a two-valued mask. Fully transparent pixels become transparent
        /// black, and every other pixel, including partly transparent ones, becomes opaque white.
        /// </summary>
        public static string ПолучитьМаскуPNG(string картинкаТХТ)
        {

            var картинка = ПолучитьBitmapИзСтроки(картинкаТХТ);

            int Ширина = картинка.Width;
            int Высота = картинка.Height;

            SKColor[] Пиксели0 = картинка.Pixels;

            int количество = 0;

            var Прозрачный = new SKColor((byte)0, (byte)0, (byte)0, (byte)0);
            var Белый = new SKColor((byte)255, (byte)255, (byte)255, (byte)255);


            for (int i = 0; i < Ширина; i++)
            {
                for (int j = 0; j < Высота; j++)
                {

                    var d = Пиксели0[Ширина * j + i];

                    if (d.Alpha == 0)
                    {
                        Пиксели0[Ширина * j + i] = Прозрачный;

                        количество++;
                    }
                    else
                    {
                        Пиксели0[Ширина * j + i] = Белый;
                    }
                }
            }
            картинка.Pixels = Пиксели0;

            string resizedImgString = Convert.ToBase64String(картинка.Encode(SKEncodedImageFormat.Png, 1).ToArray());


            return resizedImgString;
        }




        /// <summary>
        /// Only pixels that are exactly black (0,0,0) get alpha 0; near-black pixels such as
        /// (1,0,0) stay opaque.
        /// </summary>
        public static string JEPGвPNG(string объект)
        {
            var картинка = ПолучитьBitmapИзСтроки(объект);

            int Ширина = картинка.Width;
            int Высота = картинка.Height;

            SKColor[] Пиксели0 = картинка.Pixels;

            int количество = 0;

            for (int i = 0; i < Ширина; i++)
            {
                for (int j = 0; j < Высота; j++)
                {
                    var d = Пиксели0[Ширина * j + i];
                    if (d.Red == 0 && d.Green == 0 && d.Blue == 0)
                    {
                        Пиксели0[Ширина * j + i] = d.WithAlpha(0);
                        количество++;
                    }
                }
            }

            // The last argument false marks the new bitmap as not opaque, so the zero alphas
            // survive into the PNG.
            var р = new SKBitmap(картинка.Width, картинка.Height, false);
            р.Pixels = Пиксели0;

            string resizedImgString = Convert.ToBase64String(р.Encode(SKEncodedImageFormat.Png, 1).ToArray());


            return resizedImgString;

        }

        /// <summary>
        /// Сжатие
        /// </summary>
        /// <returns></returns>
        public static string СжатьКартинку(string КартинкаТХТ)
        {
            // Re-encodes as JPEG at quality 60 without resizing; any transparency is lost because
            // JPEG has no alpha.
            var картинка = ПолучитьBitmapИзСтроки(КартинкаТХТ);

            string resizedImgString = Convert.ToBase64String(картинка.Encode(SKEncodedImageFormat.Jpeg, 60).ToArray());



            return resizedImgString;
        }

        /// <summary>
        /// Clears every picture pixel whose mask pixel is fully transparent; mask pixels with any
        /// other alpha leave the picture pixel unchanged. The mask is indexed with the picture's
        /// width, so it must have the same width and at least the same height.
        /// </summary>
        public static string НаложитьМаску(string КартинкаТХТ, string МаскаТХТ)
        {
            var картинка = ПолучитьBitmapИзСтроки(КартинкаТХТ);
            var маска = ПолучитьBitmapИзСтроки(МаскаТХТ);

            int Ширина = картинка.Width;
            int Высота = картинка.Height;

            SKColor[] Пиксели = картинка.Pixels;
            SKColor[] МаскаПиксели = маска.Pixels;
            int количество = 0;

            var Прозрачный = new SKColor((byte)0, (byte)0, (byte)0, (byte)0);

            for (int i = 0; i < Ширина; i++)
            {
                for (int j = 0; j < Высота; j++)
                {
                    var d = МаскаПиксели[Ширина * j + i];

                    if (d.Alpha == 0)
                    {
                        Пиксели[Ширина * j + i] = Прозрачный;

                        количество++;
                    }
                }
            }

            // Created as not opaque so the cleared pixels stay transparent when encoded as PNG.
            var р = new SKBitmap(картинка.Width, картинка.Height, false);

            р.Pixels = Пиксели;

            string resizedImgString = Convert.ToBase64String(р.Encode(SKEncodedImageFormat.Png, 1).ToArray());

            return resizedImgString;
        }


        public static bool СравнитьЦветаRGB(SKColor c0, SKColor c2, long d)
        {
            int rt = c0.Red - c2.Red;
            int bt = c0.Blue - c2.Blue;
            int gt = c0.Green - c2.Green;

            // Compares the integer mean of the squared channel differences with d, strictly.
            // (10,20,30) against (13,20,36) gives (9+0+36)/3 = 15, which is true for d = 16 and
            // false for d = 15.
            if ((rt * rt + bt * bt + gt * gt) / 3 < d)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the hue, saturation and value differences are all within their
        /// tolerances, each limit inclusive.
        /// </summary>
        public static bool СравнитьЦветаHSV(SKColor color0, SKColor color1, float eh, float es, float ev)
        {
            float Hue0 = 0;
            float Saturation0 = 0;
            float Value0 = 0;
            color0.ToHsv(out Hue0, out Saturation0, out Value0);


            float Hue = 0;
            float Saturation = 0;
            float Value = 0;
            color1.ToHsv(out Hue, out Saturation, out Value);


            // Hue wraps around the circle: 350 against 10 gives 10 − 350 = −340, then +360 = 20,
            // so the distance is 20, not 340. Any difference above 180 is measured the short way
            // round.
            float dh = Hue - Hue0;
            if (dh < 0)
            {
                dh += 360;
            }
            if (dh > 180)
            {
                dh = 360 - dh;
            }

            float ds = Saturation - Saturation0;
            if (ds < 0)
            {
                ds = -ds;
            }

            float dv = Value - Value0;
            if (dv < 0)
            {
                dv = -dv;
            }


            if (dh <= eh && ds <= es && dv <= ev)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Проверяет цвета в hsl.
        /// </summary>
        /// <param name="color0"></param>
        /// <param name="color1"></param>
        /// <param name="eh"></param>
        /// <param name="es"></param>
        /// <param name="ev"></param>
        /// <returns></returns>
        public static bool СравнитьЦветаHSL(SKColor color0, SKColor color1, float eh, float es, float ev)
        {
            float Hue0 = 0;
            float Saturation0 = 0;
            float Value0 = 0;
            color0.ToHsl(out Hue0, out Saturation0, out Value0);



            float Hue = 0;
            float Saturation = 0;
            float Value = 0;
            color1.ToHsl(out Hue, out Saturation, out Value);


            float dh = Hue - Hue0;
            if (dh < 0)
            {
                dh += 360;
            }
            if (dh > 180)
            {
                dh = 360 - dh;
            }

            float ds = Saturation - Saturation0;
            if (ds < 0)
            {
                ds = -ds;
            }

            float dv = Value - Value0;
            if (dv < 0)
            {
                dv = -dv;
            }


            if (dh <= eh && ds <= es && dv <= ev)
            {
                return true;
            }
            return false;




        }

        /// <summary>
        /// Возвращает отличие картинок по красному каналу при смещении фона по y.
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        static long ОтличиеПоY(SKColor[] p0, SKColor[] p2, int Ширина, int Высота, int dy)
        {
            long difference = 0;

            // For width 900, columns 300 to 749 are read, so the image must be at least 300 px
            // wide.
            for (int i = Ширина / 2 - 150; i < Ширина / 2 + 150; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    // The top band reads object rows 40–49 and background rows 40+dy to 49+dy.
                    // With dy from −20 to 20 that reaches rows 20 to 69, so the height must be at
                    // least 70.
                    SKColor c0 = p0[Ширина * (j + 40) + i];
                    SKColor c2 = p2[Ширина * (j + 40 + dy) + i];

                    int d = c0.Red - c2.Red;
                    d *= d;

                    difference += d;

                }
            }

            for (int i = Ширина / 2 - 150; i < Ширина / 2 + 150; i++)
                for (int j = 0; j < 10; j++)
                {
                    SKColor c0 = p0[Ширина * (j + Высота - 40) + i];
                    SKColor c2 = p2[Ширина * (j + Высота - 40 + dy) + i];

                    int d = c0.Red - c2.Red;
                    d *= d;

                    difference += d;
                }

            return difference;
        }

        /// <summary>
        /// НормализоватьФон
        /// </summary>
        /// <param name="Фон"></param>
        /// <param name="картинка"></param>
        public static void НормализироватФон(SKBitmap Фон, SKBitmap картинка)
        {
            SKColor[] Пиксели1 = картинка.Pixels; //object
            SKColor[] Пиксели2 = Фон.Pixels;


            for (int j = 0; j < картинка.Height; j++)
            {

                // A fresh ГрадиентНормаль per row, so each row is normalised only from its own
                // edge samples.
                var ГрадиентНормаль10 = new ГрадиентНормаль();
                for (int i = 0; i < 10; i++)
                {
                    // Left samples come from columns 5 to 14, right samples from column Width−5
                    // down to Width−14, giving 10 pairs per row from each image.
                    SKColor c2л = Пиксели1[картинка.Width * j + i + 5];
                    SKColor c2п = Пиксели1[картинка.Width * j + картинка.Width - i - 5];

                    ГрадиентНормаль10.Картинка.Добавить(Пиксели1[картинка.Width * j + i + 5], Пиксели1[картинка.Width * j + картинка.Width - i - 5]);
                    ГрадиентНормаль10.Фон.Добавить(Пиксели2[картинка.Width * j + i + 5], Пиксели2[картинка.Width * j + картинка.Width - i - 5]);

                }
                ГрадиентНормаль10.Картинка.Нормализовать();
                ГрадиентНормаль10.Фон.Нормализовать();

                //нормализовать каждую строку фона
                for (int i = 0; i < Фон.Width; i++)
                {
                    // The background is indexed with the object's width, so both bitmaps must
                    // share the same width.
                    Пиксели2[картинка.Width * j + i] = ГрадиентНормаль10.Получить(i, Фон.Width, Пиксели2[картинка.Width * j + i]);
                }
            }
            Фон.Pixels = Пиксели2;
        }

        /// <summary>
        /// ИзменитьЯркость
        /// </summary>
        /// <param name="картинка"></param>
        /// <param name="кф"></param>
        public static void ИзменитьЯркость(SKBitmap картинка, float кф)
        {
            SKColor[] Пиксели1 = картинка.Pixels;

            for (int i = 0; i < картинка.Width; i++)
            {
                for (int j = 0; j < картинка.Height; j++)
                {
                    var d = Пиксели1[картинка.Width * j + i];

                    float h = 0;
                    float s = 0;
                    float l = 0;
                    d.ToHsl(out h, out s, out l);

                    // A negative кф multiplies the lightness. Otherwise l becomes (1 − l)·(1 − кф)
                    // + l, which is l unchanged when кф = 1 and 1 when кф = 0; with l = 40 and кф
                    // = 0.5 it gives −19.5 + 40 = 20.5.
                    if (кф < 0)
                    {
                        l *= кф;
                    }
                    else
                    {
                        l = (1 - l) * (1 - кф) + l;
                    }

                    // Every pixel is rebuilt with alpha 255, so any transparency is lost.
                    Пиксели1[картинка.Width * j + i] = SKColor.FromHsl(h, s, l,(byte) 255);
                }
            }

            картинка.Pixels =  Пиксели1;
        }

        /// <summary>
        /// ПолучитьЯркость
        /// </summary>
        /// <param name="картинка"></param>
        /// <returns></returns>
        public static float ПолучитьЯркость(SKBitmap картинка)
        {
            // Sums R+G+B over the 40×40 block at columns and rows 10 to 49, then divides by 256
            // and by 3. The maximum is 1600·765/768 ≈ 1593.75, and the image must be at least
            // 50×50.
            SKColor[] Пиксели1 = картинка.Pixels;

            float Яркость12 = 0;

            for (int i = 10; i < 50; i++)
            {
                for (int j = 10; j < 50; j++)
                {
                    var d = Пиксели1[картинка.Width * j + i];
                    Яркость12 += d.Red + d.Green + d.Blue;
                }
            }

            return Яркость12 / 256f / 3f;
        }


        /// <summary>
        /// Возвращает число-смещение фона по y для наилучшей ложоки одной картинки поверх другой.
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int СмешениеПоY(SKColor[] p0, SKColor[] p2, int Ширина, int Высота)
        {

            // The start value exceeds the largest possible difference, 300·20·255² = 390,150,000,
            // so the first dy always replaces it. The strict comparison keeps the earliest of
            // equal results, which is the most negative dy.
            long min = 100000000000;
            int dy0 = 0;

            // 41 shifts from −20 to 20 are tried, and each one is a full ОтличиеПоY pass.
            for (int dy = -20; dy <= 20; dy++)
            {
                long difference = ОтличиеПоY(p0, p2, Ширина, Высота, dy);

                if (min > difference)
                {
                    dy0 = dy;
                    min = difference;
                }
            }

            return dy0;
        }



        public static ImageSource FromResource(string filenameWithExtension)
        {
            // Looks up the embedded resource in the assembly that contains Стиль, so the name must
            // match a resource id in that assembly.
            return ImageSource.FromResource(filenameWithExtension, typeof(Стиль).GetTypeInfo().Assembly);
        }




        public Стиль()
        {
            // Every constructor calls Создать first, so all style objects and Иконки exist before
            // any loading code touches them.
            Создать();
        }

        public Стиль(Темы тема)
        {
            // Создать assigns Тема a new Темы, so the given theme has to be stored after it, or it
            // would be overwritten. A theme with null Данные leaves the defaults in place, because
            // ЗагрузитьTXT returns early.
            Создать();
            Тема = тема;
            ЗагрузитьTXT(Тема.Данные);
        }


        /// <summary>
        /// Builds the default state: texts from the database, default style objects, then Иконки,
        /// which is tinted from styles created earlier in this method. Loaders depend on every
        /// style property set here being non-null.
        /// </summary>
        void Создать()
        {
            СуммаКорзины = new Цвет();
            СуммаКорзины.Установить(255, 255, 0);

            ConstantSQLite ПарамСлужебный = new ConstantSQLite(DataBase.database);

            ПодключениеЗаголовокНадпись = ПарамСлужебный.Получить("ПодключениеЗаголовокНадпись");

            Тема = new Темы();

            ПодключениеОписаниеНадпись = ПарамСлужебный.Получить("ПодключениеОписаниеНадпись");
            if (ПодключениеОписаниеНадпись == null || ПодключениеОписаниеНадпись == "")
            {
                ПодключениеОписаниеНадпись = "Сделаем мир лучше";
            }

            // On a new object ЛоготипTXT is still null here, so it becomes "" and Логотип returns
            // null rather than attempting a decode.
            if (ЛоготипTXT == null)
            {
                ЛоготипTXT = "";
            }
            Титул = new СтильКнопки();
            Титул.ТитулПоУмолчанию();


            Элемент = new СтильПлитка();
            Элемент.ЭлементПоУмолчанию();
            Группа = new СтильПлитка();
            Группа.ГруппаПоУмолчанию();
            Вкладка = new СтильПлитка();
            Вкладка.ВкладкаПоУмолчанию();


            Кнопка = new СтильКнопки();
            Кнопка.ТемнаяКнопка();

            КнопкаНазад = new СтильКнопки();
            КнопкаНазад.КнопкаНазадПоУмолчанию();

            КнопкаПрименить = new СтильКнопки();
            КнопкаПрименить.КнопкаНазадПоУмолчанию();

            КнопкаОтменить = new СтильКнопки();
            КнопкаОтменить.КнопкаНазадПоУмолчанию();


            КнопкаЗапросАкции = new СтильПлитка();
            КнопкаОтменить.КнопкаНазадПоУмолчанию();
            // КнопкаЗапросАкции defaults to a tile 110 high with white text, a corner radius of 5
            // and the default button background.
            КнопкаЗапросАкции.ВысотаПлитки = 110;
            КнопкаЗапросАкции.ГрадиентФона.ФонКнопкиПоУмолчанию();
            КнопкаЗапросАкции.Текст.Цвет.Установить(255, 255, 255);
            КнопкаЗапросАкции.Скругление = 5;

            Каталог = new СтильКнопки();

            ФормаВхода = new СтильПлитка();
            ФормаВхода.ГрадиентФона.ВидГрадиента = "Моно";
            ФормаВхода.ГрадиентФона.Лево.Установить(98, 0, 16);

            ФормаВходаКнопка = new СтильКнопки();
            ФормаВходаКнопка.КнопкаНазадПоУмолчанию();

            КнопкаУдалить = new СтильКнопки();
            КнопкаУдалить.КнопкаНазадПоУмолчанию();


            ИконкаОчисткаКорзины = new Цвет();
            ИконкаОчисткаКорзины.Белый();

            ФормаГлавная = new СтильПлитка();
            ФормаГлавная.ГрадиентФона.ФонПоУмолчаниюСветлый();


            ПанельНовости = new СтильПлитка();


            Меню = new СтильКнопки();
            Меню.МенюПоУмолчанию();




            Новости = new СтильКнопки();
            Новости.ГрадиентФона.ФонПоУмолчаниюСветлый();
            Новости.ВысотаПлитки = 100;

            ФормаКарточка = new СтильПлитка();


            ПанельВКорзину = new СтильКнопки();
            КнопкаВКорзину = new СтильКнопки();
            КнопкаКоличество = new СтильКнопки();
            КнопкаДобавитьУбавить = new СтильКнопки();
            МаркерВКорзине = new СтильКнопки();

            ШапкаТаблицы = new СтильКнопки();
            ШапкаТаблицы.ШапкаПоУмолчанию();
            СодержаниеТаблицы = new СтильКнопки();
            СодержаниеТаблицы.ГрадиентФона.УстановитьМоно(255, 255, 255, 0);  
            
            // Created last because the following calls read the text colours of Меню,
            // ПанельВКорзину and Кнопка, and the colour ИконкаОчисткаКорзины.
            Иконки = new evdetro.Images.КартинкиРесурсы();
            Иконки.ИзменитьЦвет(this.Меню.Текст.Цвет);


            Иконки.ПанельИзменитьЦвет(this.ПанельВКорзину.Текст.Цвет);
            Иконки.ИзменитьЦветКнопки(this.Кнопка.Текст.Цвет);
            Иконки.КорзинаОчиститьИзменитьЦвет(this.ИконкаОчисткаКорзины);




        }


        /// <summary>
        /// Copies each sub-style and the two standalone colours from основание into this instance's
        /// existing objects through their Заполнить methods, then re-tints Иконки. основание and
        /// all its style properties must be non-null.
        /// </summary>
        public void Заполнить(Стиль основание)
        {
            //запасное заучение основных компонентов
            Элемент.Заполнить(основание.Элемент);
            Группа.Заполнить(основание.Группа);
            Вкладка.Заполнить(основание.Вкладка);
            Кнопка.Заполнить(основание.Кнопка);
            ФормаВхода.Заполнить(основание.ФормаВхода);

            Титул.Заполнить(основание.Титул);
            ФормаГлавная.Заполнить(основание.ФормаГлавная);
            ПанельНовости.Заполнить(основание.ПанельНовости);
            Меню.Заполнить(основание.Меню);

            Новости.Заполнить(основание.Новости);

            КнопкаЗапросАкции.Заполнить(основание.КнопкаЗапросАкции);

            КнопкаУдалить.Заполнить(основание.КнопкаУдалить);

            КнопкаНазад.Заполнить(основание.КнопкаНазад);



            ФормаКарточка.Заполнить(основание.ФормаКарточка);

            ПанельВКорзину.Заполнить(основание.ПанельВКорзину);
            КнопкаВКорзину.Заполнить(основание.КнопкаВКорзину);
            КнопкаКоличество.Заполнить(основание.КнопкаКоличество);
            КнопкаДобавитьУбавить.Заполнить(основание.КнопкаДобавитьУбавить);
            МаркерВКорзине.Заполнить(основание.МаркерВКорзине);

            ШапкаТаблицы.Заполнить(основание.ШапкаТаблицы);
            СодержаниеТаблицы.Заполнить(основание.СодержаниеТаблицы);


            КнопкаПрименить.Заполнить(основание.КнопкаПрименить);
            КнопкаОтменить.Заполнить(основание.КнопкаОтменить);

            ФормаВхода.Заполнить(основание.ФормаВхода);

            СуммаКорзины.Заполнить(основание.СуммаКорзины);
            ИконкаОчисткаКорзины.Заполнить(основание.ИконкаОчисткаКорзины);

            // Tinting comes after all the copies so the icons follow the copied colours.
            Иконки.КорзинаОчиститьИзменитьЦвет(this.ИконкаОчисткаКорзины);
            Иконки.ИзменитьЦвет(this.Меню.Текст.Цвет);
            Иконки.ТитулЦвет(this.Титул.Текст.Цвет);
            Иконки.ПанельИзменитьЦвет(this.ПанельВКорзину.Текст.Цвет);
            Иконки.ИзменитьЦветКнопки(основание.Кнопка.Текст.Цвет);
            Иконки.ИзменитьЦветКнопкиНазад(this.КнопкаНазад.Текст.Цвет);


            int g = 128;//цвет с прозрачностью
            Иконки.ОбсуждениеЦветКнопка.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ЛояльныхЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.НеЛояльныхЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ВниманиеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.СкрытьОтПоказаЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ОбщениеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.СтопЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ПоказыватьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.БлокироватьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ВРаботеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ОбращениеНовоеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.АрхивЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.ВРаботеЦвет10.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ОбращениеНовоеЦвет10.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.АрхивЦвет10.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));

            Иконки.СтопЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.АрхивЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ЗадачаНоваяЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ЗадачаУточнитьЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ЗадачаНаПроверкуЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ПрименитьЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ВРаботеЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));

            Иконки.ЗадачаНоваяЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ЗвездаЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.НовостиЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ЗадачаУточнитьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ЗадачаНаПроверкуЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ПрименитьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.ОбновитьЦвет2.ИзменитьЦвет(this.Титул.Текст.Цвет);
        }


        /// <summary>
        /// Reloads text and feature settings from the local constant store. The flags are true only
        /// for the exact text "да".
        /// </summary>
        public void Инициализировать()
        {
            ConstantSQLite КонстантыССервера = new ConstantSQLite(DataBase.database);

            // A missing РазделЦветТекста constant gives black; text that is not "r;g;b" numbers
            // makes double.Parse throw out of this method.
            РазделЦветТекста = Стиль.ЦветИзТекста(КонстантыССервера.Получить("РазделЦветТекста"));

            ГлавнаяНадпись1 = КонстантыССервера.Получить("ГлавнаяНадпись1");
            ГлавнаяНадпись2 = КонстантыССервера.Получить("ГлавнаяНадпись2");

            ПодключениеЗаголовокНадпись = КонстантыССервера.Получить("ПодключениеЗаголовокНадпись");

            string rtt = КонстантыССервера.Получить("ЗапросКодаАкции");

            if (rtt == "да")
            { ЗапросКодаАкции = true; }
            else
            { ЗапросКодаАкции = false; }


            rtt = КонстантыССервера.Получить("ЗапросКодаАкцииНаГлавной");

            if (rtt == "да")
            {
                ЗапросКодаАкцииНаГлавной = true;
            }
            else
            {
                ЗапросКодаАкцииНаГлавной = false;
            }


            string rt = КонстантыССервера.Получить("ЗаказТовара");

            if (rt == "да")
            { ЗаказТовара = true; }
            else
            { ЗаказТовара = false; }

            rt = КонстантыССервера.Получить("ЕстьДоставка");

            if (rt == "да")
            { ЕстьДоставка = true; }
            else
            { ЕстьДоставка = false; }


            КартинкаАкцияТХТ = КонстантыССервера.Получить("КартинкаАкции");

            КартинкаЭлементаТХТ = КонстантыССервера.Получить("ЭлементПлиткаКартинка");
            КартинкаГруппыТХТ = КонстантыССервера.Получить("ГруппаПлиткаКартинка");
        }

        /// <summary>
        /// Parses the same "#$#"/"#-#" text as ЗагрузитьTXT, but also accepts keys for the main
        /// texts, feature flags and logo. It re-tints Иконки even when parsing stops early.
        /// </summary>
        public void ЗагрузитьДанные(string данные)
        {

            if (данные == null)
            {
                данные = "";
            }
            // Null becomes "", which splits into one empty segment; reading element 1 of it throws
            // and is caught, so nothing is loaded.
            string[] ДанныеМассив = данные.Split(new string[] { "#$#" }, StringSplitOptions.None);

            int j = 0;
            // The try wraps the whole loop, so the first segment without "#-#" ends processing.
            // Earlier segments stay applied, and later ones are skipped.
            try
            {
                foreach (string item in ДанныеМассив)
                {
                    string[] ДанныеПодМассив = item.Split(new string[] { "#-#" }, StringSplitOptions.None);

                    string ключ = ДанныеПодМассив[0];
                    string параметр = ДанныеПодМассив[1];
                    // Every key goes to ЗагрузитьПоказатель first and is then checked against the
                    // text keys, so style keys and text keys share one namespace.
                    ЗагрузитьПоказатель(ключ, параметр);


                    if (ключ == "ГлавнаяНадпись1")
                    {
                        ГлавнаяНадпись1 = параметр;
                    }
                    else if (ключ == "ГлавнаяНадпись2")
                    {
                        ГлавнаяНадпись2 = параметр;
                    }

                    else if (ключ == "ЗапросКодаАкции")
                    {
                        // Only the exact text "да" sets a flag; any other value clears it.
                        if (параметр == "да")
                        {
                            ЗапросКодаАкции = true;
                        }
                        else
                        {
                            ЗапросКодаАкции = false;
                        }

                    }

                    else if (ключ == "ЗаказТовара")
                    {
                        if (параметр == "да")
                        {
                            ЗаказТовара = true;
                        }
                        else
                        {
                            ЗаказТовара = false;
                        }

                    }
                    else if (ключ == "ЕстьДоставка")
                    {
                        if (параметр == "да")
                        {
                            ЕстьДоставка = true;
                        }
                        else
                        {
                            ЕстьДоставка = false;
                        }

                    }
                    else if (ключ == "Логотип")
                    {
                        // The logo is stored as base64 text; Логотип decodes it on each read.
                        ЛоготипTXT = параметр;
                    }

                    j++;
                }
            }
            catch
            {

            }

            // Runs after the try/catch, so the icons follow whatever colours were loaded before
            // any failure.
            Иконки.ИзменитьЦвет(this.Меню.Текст.Цвет);
            Иконки.ТитулЦвет(this.Титул.Текст.Цвет);
            Иконки.ПанельИзменитьЦвет(this.ПанельВКорзину.Текст.Цвет);
            Иконки.КорзинаОчиститьИзменитьЦвет(this.ИконкаОчисткаКорзины);
            Иконки.ИзменитьЦветКнопки(this.Кнопка.Текст.Цвет);
            Иконки.ИзменитьЦветКнопкиНазад(this.КнопкаНазад.Текст.Цвет);


            int g = 128;//цвет с прозрачностью
            Иконки.ОбсуждениеЦветКнопка.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ЛояльныхЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.НеЛояльныхЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ВниманиеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.СкрытьОтПоказаЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.СкрытьОтПоказаЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ОбщениеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.СтопЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ПоказыватьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.БлокироватьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ВРаботеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ОбращениеНовоеЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.АрхивЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.ЗвездаЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));


            Иконки.НовостиЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.СтопЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.АрхивЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ЗадачаНоваяЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ЗадачаУточнитьЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ЗадачаНаПроверкуЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ПрименитьЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));
            Иконки.ВРаботеЦвет1.ИзменитьЦвет(new Цвет(this.Элемент.Текст.Цвет, g));

            Иконки.ЗадачаНоваяЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ЗадачаУточнитьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));
            Иконки.ЗадачаНаПроверкуЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.ПрименитьЦвет0.ИзменитьЦвет(new Цвет(this.Группа.Текст.Цвет, g));

            Иконки.ОбновитьЦвет2.ИзменитьЦвет(this.Титул.Текст.Цвет);
        }

        /// <summary>
        /// Builds defaults first, then applies ЗагрузитьДанные, so keys missing from данные keep
        /// the values set by Создать.
        /// </summary>
        public Стиль(string данные)
        {
            Создать();
            ЗагрузитьДанные(данные);




        }


        /// <summary>
        /// Возвращает градиент 
        /// </summary>
        /// <returns></returns>
        public static LinearGradientBrush Градиент(double НачалоХ, double НачалаY, double КонецX, double КонецY, float Начало, float Конец, Color ЦветНачала, Color ЦветКонца)
        {
            // Start and end points are relative to the painted area: (0,0) to (0,1) runs top to
            // bottom, and (0,0) to (1,0) runs left to right.
            LinearGradientBrush МаркерГрадиент = new LinearGradientBrush();
            МаркерГрадиент.StartPoint = new Point(НачалоХ, НачалаY);
            МаркерГрадиент.EndPoint = new Point(КонецX, КонецY);


            GradientStop НачалоГрадиента = new GradientStop();
            НачалоГрадиента.Color = ЦветНачала;
            // Начало and Конец are the positions of the two stops along that line, for example 0
            // and 1 for a gradient spanning the whole distance.
            НачалоГрадиента.Offset = Начало;

            GradientStop ток = new GradientStop();
            ток.Color = ЦветКонца;

            ток.Offset = Конец;

            МаркерГрадиент.GradientStops.Add(НачалоГрадиента);
            МаркерГрадиент.GradientStops.Add(ток);
            return МаркерГрадиент;
        }
    }

}

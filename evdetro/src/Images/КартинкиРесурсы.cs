/*
 * Holds the interface's icon images as Data.Картинка properties. Most are per-instance
 * auto-properties that start null and keep whatever is assigned to them. A smaller set is static
 * and created lazily: on first read each builds a Data.Картинка, sets its КартинкаТХТ from a
 * static source, sometimes recolors it with ИзменитьЦвет, and caches it in a static field, so
 * every instance and every later read share that same object. A few instance properties only
 * forward to those statics. The constructor calls ОбновитьКартинкиМеню and then sets ЦветИконки,
 * whose setter passes the color to ИзменитьЦвет.
 */
using KlientDB.API;

namespace evdetro.Images
{
    public partial class КартинкиРесурсы
    {
        /// <summary>
        /// Plain auto-properties: each is null until something assigns it, and reading one neither
        /// creates nor recolors an image.
        /// </summary>
        public Data.Картинка ВВерхЦвет { get; set; }
        public Data.Картинка ВНизЦвет { get; set; }
        public Data.Картинка ЦветЦвет { get; set; }
        public Data.Картинка ВыравниваниеЛевоЦвет { get; set; }
        public Data.Картинка ВыравниваниеПравоЦвет { get; set; }
        public Data.Картинка ВыравниваниеЦентрЦвет { get; set; }
        public Data.Картинка ТекстЦвет { get; set; }
        public Data.Картинка КартинкаЦвет { get; set; }

        public Data.Картинка МестаЦвет { get; set; }
        public Data.Картинка МероприятияЦвет { get; set; }
        public Data.Картинка РубльЦвет { get; set; }
        public Data.Картинка НакладнаяЦвет { get; set; }
        public Data.Картинка НакладнаяНазадЦвет { get; set; }
        public Data.Картинка УпаковкаЦвет { get; set; }
        public Data.Картинка ГруппаЦвет { get; set; }
        /// <summary>
        /// A digit suffix marks a separate property with its own storage, so ГруппаЦвет0 does not
        /// share a value with ГруппаЦвет.
        /// </summary>
        public Data.Картинка ГруппаЦвет0 { get; set; }
        public Data.Картинка ВидеоЦвет { get; set; }
        public Data.Картинка ВидеоЗагрузкаЦвет { get; set; }
        public Data.Картинка ВидеоВыгрузкаЦвет { get; set; }
        public Data.Картинка СмайликУлыбкаЦвет { get; set; }
        public Data.Картинка СмайликУдивлениеЦвет { get; set; }
        public Data.Картинка СмайликГрустьЦвет { get; set; }
        public Data.Картинка СмайликЗлостьЦвет { get; set; }
        public Data.Картинка СтатистикаЦвет { get; set; }
        public Data.Картинка ВверхЛевоЦвет { get; set; }
        public Data.Картинка ВверхПравоЦвет { get; set; }
        public Data.Картинка ЗвездаЦвет { get; set; }
        public Data.Картинка ЗвездаЦвет0 { get; set; }
        public Data.Картинка ПрименитьЦвет0 { get; set; }

        public Data.Картинка ПрименитьЦвет1 { get; set; }
        public Data.Картинка ЗадачаНоваяЦвет { get; set; }
        public Data.Картинка ЗадачаНоваяЦвет0 { get; set; }
        public Data.Картинка ЗадачаНоваяЦвет1 { get; set; }
        public Data.Картинка ЗадачаУточнитьЦвет { get; set; }
        public Data.Картинка ЗадачаУточнитьЦвет0 { get; set; }
        public Data.Картинка ЗадачаУточнитьЦвет1 { get; set; }
        public Data.Картинка ЗадачаНаПроверкуЦвет { get; set; }
        public Data.Картинка ЗадачаНаПроверкуЦвет0 { get; set; }
        public Data.Картинка ЗадачаНаПроверкуЦвет1 { get; set; }
        public Data.Картинка ОтправитьВАрхивЦвет { get; set; }
        public Data.Картинка ВРаботеЦвет { get; set; }
        public Data.Картинка ВРаботеЦвет0 { get; set; }
        public Data.Картинка ВРаботеЦвет1 { get; set; }
        public Data.Картинка ВРаботеЦвет10 { get; set; }
        public Data.Картинка ОбращениеНовоеЦвет { get; set; }
        public Data.Картинка ОбращениеНовоеЦвет0 { get; set; }
        public Data.Картинка ОбращениеНовоеЦвет1 { get; set; }
        public Data.Картинка ОбращениеНовоеЦвет10 { get; set; }
        public Data.Картинка АрхивЦвет { get; set; }
        public Data.Картинка АрхивЦвет0 { get; set; }
        public Data.Картинка АрхивЦвет1 { get; set; }
        public Data.Картинка АрхивЦвет10 { get; set; }
        public Data.Картинка ЛупаПлюсЦвет0 { get; set; }

        public Data.Картинка ЛицензииЦвет { get; set; }
        public Data.Картинка ЗапросЛицензийЦвет { get; set; }
        public Data.Картинка ПользователиЦвет { get; set; }
        public Data.Картинка ЗадачиЦвет { get; set; }
        public Data.Картинка НастройкиЦвет { get; set; }
        public Data.Картинка ОпросыЦвет { get; set; }
        public Data.Картинка ВидыОпросовЦвет { get; set; }
        public Data.Картинка ОбращенияНастройкиЦвет { get; set; }
        public Data.Картинка БлокироватьЦвет { get; set; }
        public Data.Картинка РазблокироватьЦвет { get; set; }
        public Data.Картинка БлокироватьЦвет0 { get; set; }
        public Data.Картинка НейтральноЦвет { get; set; }
        public Data.Картинка НейтральноЦвет0 { get; set; }

        public Data.Картинка ЛояльныхЦвет { get; set; }
        public Data.Картинка ЛояльныхЦвет0 { get; set; }
        public Data.Картинка НеЛояльныхЦвет { get; set; }
        public Data.Картинка НеЛояльныхЦвет0 { get; set; }
        public Data.Картинка ВниманиеЦвет { get; set; }
        public Data.Картинка ВниманиеЦвет0 { get; set; }
        public Data.Картинка ПоказыватьЦвет { get; set; }
        public Data.Картинка ПоказыватьЦвет0 { get; set; }
        public Data.Картинка СкрытьОтПоказаЦвет { get; set; }
        public Data.Картинка СкрытьОтПоказаЦвет0 { get; set; }
        public Data.Картинка ОбщениеЦвет { get; set; }
        public Data.Картинка ОбщениеЦвет0 { get; set; }
        public Data.Картинка СтопЦвет { get; set; }
        public Data.Картинка СтопЦвет0 { get; set; }
        public Data.Картинка СтопЦвет1 { get; set; }
        /// <summary>
        /// ЛупаПлюсЦвет and ЛупаПлюсЦвет0 are two independent settable properties; assigning one
        /// leaves the other unchanged.
        /// </summary>
        public Data.Картинка ЛупаПлюсЦвет { get; set; }
        public Data.Картинка СтрелкаНазадЦвет { get; set; }
        public Data.Картинка СтрелкаВпередЦвет { get; set; }
        public Data.Картинка ВыходЦвет { get; set; }

        public Data.Картинка ОбновитьЦвет { get; set; }
        public Data.Картинка ОбновитьЦвет0 { get; set; }
        public Data.Картинка ОбновитьЦвет2 { get; set; }

        public Data.Картинка ДобавитьЦвет { get; set; }
        public Data.Картинка НазадЦвет { get; set; }

        public Data.Картинка НайтиЦвет { get; set; }
        public Data.Картинка КорзинаЦвет { get; set; }
        public Data.Картинка ОчиститьКорзинуЦвет { get; set; }

        //********************** ПЕРВИЧНЫЕ *************************** //

        public Data.Картинка ПрофильЦвет { get; set; }
        public Data.Картинка СкидкаЦвет { get; set; }
        public Data.Картинка ДомойЦвет { get; set; }
        public Data.Картинка СообщенияЦвет { get; set; }
        public Data.Картинка СообщенияКорзинуЦвет { get; set; }
        public Data.Картинка ИсторияЦвет { get; set; }
        public Data.Картинка ЗаявкиЦвет { get; set; }
        public Data.Картинка ЗаявкиЦвет0 { get; set; }

        public Data.Картинка КопироватьЦвет { get; set; }
        public Data.Картинка ОтозватьЦвет { get; set; }
        public Data.Картинка РазвернутьЦвет { get; set; }
        public Data.Картинка СвернутьЦвет { get; set; }
        public Data.Картинка ФОТОЦвет { get; set; }
        public Data.Картинка ФОТОЦвет0 { get; set; }
        public Data.Картинка ФОТОЦвет1 { get; set; }
        public Data.Картинка СкрепкаЦвет1 { get; set; }
        public Data.Картинка УдалитьЦвет2 { get; set; }

        public Data.Картинка ДоставкаЦвет { get; set; }

        // ВыделенныеИконки
        public Data.Картинка ПрофильЦветКнопка { get; set; }
        /// <summary>
        /// The Кнопка variants are separate settable properties, not derived from the matching
        /// non-Кнопка ones, so each must be assigned on its own.
        /// </summary>
        public Data.Картинка СвернутьЦветКнопка { get; set; }
        public Data.Картинка СообщенияЦветКнопка { get; set; }
        public Data.Картинка ЗаявкиЦветКнопка { get; set; }
        public Data.Картинка УдалитьЦветКнопка { get; set; }
        public Data.Картинка ИсторияЦветКнопка { get; set; }
        public Data.Картинка ПрименитьЦветКнопка { get; set; }
        public Data.Картинка ПрименитьЦветКнопкаНазад { get; set; }

        public Data.Картинка НазадЦветКнопка { get; set; }
        public Data.Картинка РедактироватьЦветКнопка { get; set; }
        public Data.Картинка ОчиститьКорзинуЦветКнопка { get; set; }
        public Data.Картинка ИзберательнаяПрограммаЦветКнопка { get; set; }
        public Data.Картинка АвтобиографияЦветКнопка { get; set; }

        public Data.Картинка ОбсужденияЦветКнопка { get; set; }
        public Data.Картинка ОбсуждениеЦветКнопка { get; set; }
        public Data.Картинка НовостиЦветКнопка { get; set; }
        public Data.Картинка НовостиЦвет0 { get; set; }

        // КнопкиКарточек
        public Data.Картинка КорзинаКарточкаЦвет { get; set; }
        public Data.Картинка КорзинаОчиститьКарточкаЦвет { get; set; }
        public Data.Картинка ОтправитьСообщениеЦвет { get; set; }

        /// <summary>
        /// Read-only instance forwarder to the static УдалитьЦвет, giving code that holds an
        /// instance the shared cached image; the first read triggers its lazy creation.
        /// </summary>
        public Data.Картинка УдалитьЦвет0 { get { return УдалитьЦвет; } }
        /// <summary>
        /// Forwards to the static Удалить1Цвет, the recolored variant, not to УдалитьЦвет, even
        /// though the digits in the two names differ.
        /// </summary>
        public Data.Картинка УдалитьЦвет1 { get { return Удалить1Цвет; } }
        public Data.Картинка ЗвездочкаЦвет { get; set; }

        /// <summary>
        /// A settable instance property with its own storage, unrelated to the static lazily built
        /// СохранитьЦвет.
        /// </summary>
        public Data.Картинка СохранитьЦвет1 { get; set; }

        /// <summary>
        /// The null check means the image is created and its КартинкаТХТ set from Редактировать
        /// only on the first read; later reads return that same object, so any change made to it is
        /// seen by every user.
        /// </summary>
        public static Data.Картинка РедактироватьЦвет
        {
            get
            {
                if (редактироватьЦвет == null)
                {
                    редактироватьЦвет = new Data.Картинка();
                    редактироватьЦвет.КартинкаТХТ = Редактировать;
                }
                return редактироватьЦвет;
            }
        }

        /// <summary>
        /// Same lazy pattern with Удалить as the source and no recoloring; Удалить1Цвет builds a
        /// second, separate object from the same source.
        /// </summary>
        public static Data.Картинка УдалитьЦвет
        {
            get
            {
                if (удалитьЦвет == null)
                {
                    удалитьЦвет = new Data.Картинка();
                    удалитьЦвет.КартинкаТХТ = Удалить;
                }
                return удалитьЦвет;
            }
        }

        /// <summary>
        /// A distinct cached object from УдалитьЦвет, so recoloring it leaves the uncolored one
        /// unchanged.
        /// </summary>
        public static Data.Картинка Удалить1Цвет
        {
            get
            {
                if (удалить1Цвет == null)
                {
                    удалить1Цвет = new Data.Картинка();
                    удалить1Цвет.КартинкаТХТ = Удалить;
                    // Runs only inside the null branch, so the recolor is applied once, at
                    // creation, with a new Models.Цвет built from the components 128, 0, 0.
                    удалить1Цвет.ИзменитьЦвет(new Models.Цвет(128, 0, 0));
                }
                return удалить1Цвет;
            }
        }

        /// <summary>
        /// Uncolored shared image from Применить; ПрименитьЦветЗеленый and ПрименитьЦветСерый each
        /// hold their own object built from the same source, so the three can differ in color.
        /// </summary>
        public static Data.Картинка ПрименитьЦвет
        {
            get
            {
                if (применитьЦвет == null)
                {
                    применитьЦвет = new Data.Картинка();
                    применитьЦвет.КартинкаТХТ = Применить;
                }
                return применитьЦвет;
            }
        }

        public static Data.Картинка ПрименитьЦветЗеленый
        {
            get
            {
                if (применитьЦветЗеленый == null)
                {
                    применитьЦветЗеленый = new Data.Картинка();
                    применитьЦветЗеленый.КартинкаТХТ = Применить;
                    // Applied once, at creation, after КартинкаТХТ is set, with components 0, 128,
                    // 0.
                    применитьЦветЗеленый.ИзменитьЦвет(new Models.Цвет(0, 128, 0));
                }
                return применитьЦветЗеленый;
            }
        }

        /// <summary>
        /// Instance forwarders to the statics next to them, giving instance-level access to the
        /// shared cached objects.
        /// </summary>
        public Data.Картинка ПрименитьЦветСерый0 { get { return ПрименитьЦветСерый; } }
        public Data.Картинка ПрименитьЦветЗеленый0 { get { return ПрименитьЦветЗеленый; } }

        public static Data.Картинка ПрименитьЦветСерый
        {
            get
            {
                if (применитьЦветСерый == null)
                {
                    применитьЦветСерый = new Data.Картинка();
                    применитьЦветСерый.КартинкаТХТ = Применить;
                    // Applied once, at creation, after КартинкаТХТ is set, with components 192,
                    // 192, 192.
                    применитьЦветСерый.ИзменитьЦвет(new Models.Цвет(192, 192, 192));
                }
                return применитьЦветСерый;
            }
        }

        /// <summary>
        /// Uncolored shared image from Сохранить, cached on first read like the others.
        /// </summary>
        public static Data.Картинка СохранитьЦвет
        {
            get
            {
                if (сохранитьЦвет == null)
                {
                    сохранитьЦвет = new Data.Картинка();
                    сохранитьЦвет.КартинкаТХТ = Сохранить;
                }
                return сохранитьЦвет;
            }
        }

        /// <summary>
        /// The source is picked once, on the first read, and then cached; later changes to
        /// SQLiteBase.Логотип or Models.Стиль.РежимДизайна do not change the returned image.
        /// </summary>
        public static Data.Картинка ЛогоДизайнЦвет
        {
            get
            {
                if (логоДизайнЦвет == null)
                {
                    логоДизайнЦвет = new Data.Картинка();
                    // Priority: a non-null, non-empty SQLiteBase.Логотип wins; otherwise
                    // РежимДизайна picks ЛогоДизайн when true and ЛогоИзбиратель when false. For
                    // example, Логотип null and РежимДизайна false gives ЛогоИзбиратель.
                    if (SQLiteBase.Логотип != null && SQLiteBase.Логотип != "") логоДизайнЦвет.КартинкаТХТ = SQLiteBase.Логотип;
                    else if (Models.Стиль.РежимДизайна) логоДизайнЦвет.КартинкаТХТ = ЛогоДизайн;
                    else логоДизайнЦвет.КартинкаТХТ = ЛогоИзбиратель;
                }
                return логоДизайнЦвет;
            }
        }

        /// <summary>
        /// Unlike the logo properties around it, this one is a settable instance property with no
        /// lazy default, so it stays null until assigned.
        /// </summary>
        public Data.Картинка ЛогоИзбирательТитулЦвет { get; set; }

        /// <summary>
        /// Cached on first read from ЛогоГончар, with no recoloring.
        /// </summary>
        public static Data.Картинка ЛогоГончарЦвет
        {
            get
            {
                if (логоГончарЦвет == null)
                {
                    логоГончарЦвет = new Data.Картинка();
                    логоГончарЦвет.КартинкаТХТ = ЛогоГончар;
                }
                return логоГончарЦвет;
            }
        }

        /// <summary>
        /// A separate cached object built from ЛогоГончарБ, independent of ЛогоГончарЦвет.
        /// </summary>
        public static Data.Картинка ЛогоГончарЦветБ
        {
            get
            {
                if (логоГончарЦветБ == null)
                {
                    логоГончарЦветБ = new Data.Картинка();
                    логоГончарЦветБ.КартинкаТХТ = ЛогоГончарБ;
                }
                return логоГончарЦветБ;
            }
        }

        /// <summary>
        /// Stores the color and, on every non-null assignment, recolors through ИзменитьЦвет;
        /// reading it just returns the stored object.
        /// </summary>
        public Models.Цвет ЦветИконки
        {
            get { return цветИконки; }
            set
            {
                цветИконки = value;
                // The cast to object makes this a reference null check that bypasses any ==
                // operator Models.Цвет may define; assigning null stores null and skips
                // recoloring.
                if ((object)цветИконки != null)
                {
                    ИзменитьЦвет(цветИконки);
                }
            }
        }
        /// <summary>
        /// ОбновитьКартинкиМеню runs before the icon color is set, so whatever it sets up is
        /// already in place when the ЦветИконки setter calls ИзменитьЦвет.
        /// </summary>
        public КартинкиРесурсы()
        {
            ОбновитьКартинкиМеню();
            // This assignment goes through the setter, so ИзменитьЦвет runs here with the newly
            // constructed Цвет, before Белый is called on it.
            ЦветИконки = new Models.Цвет();
            // Белый is called on the stored object after the setter has already run, and calling
            // it does not run the setter again.
            ЦветИконки.Белый();
        }
    }
}

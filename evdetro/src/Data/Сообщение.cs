/*
 * Extends the shared message record with the view-side state a Xamarin.Forms list needs. That
 * state covers author text, status icons picked from Стиль.СтильСервиса, up to four picture slots
 * and visibility under filter flags. Most added properties are marked SQLite.Ignore, so they are
 * computed on each read rather than stored. The getters depend on static filter flags, the current
 * user in MainViewModel and the picture list, and none of these raise notifications on their own.
 * Callers therefore change that state and then call the matching Обновить… method, which raises
 * OnPropertyChanged for the affected names. ДобавитьКартинки packs the picture list into one
 * string and collects media of type "1" into Медеа.
 */
using evdetro.Models;
using evdetro.ViewModels;
using KlientDB;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace evdetro.Data
{
    /// <summary>
    /// Mapped to the table named in the attribute; the generic argument of the base record is this
    /// app's Картинка.
    /// </summary>
    [SQLite.Table("messangs")]
    public class Сообщение : KlientDB.Сообщение<Картинка>
    {

        /// <summary>
        /// Name shown as the message's author. Outgoing messages show the static ФИОПолитика from
        /// ОбсужденияViewModel instead of the stored Автор. The status and style getters below
        /// compare this value, not Автор, with the current user's Наименование.
        /// </summary>
        public string АвторТХТ
        {
            get
            {
                if (ТипСообщения == "Исходящие")
                {
                    return ОбсужденияViewModel.ФИОПолитика;
                }
                else
                {
                    return Автор;
                }
            }
        }


        /// <summary>
        /// Backing field for a count that is never stored; the setter raises the change on every
        /// assignment, even when the value is the same.
        /// </summary>
        private int количествоНовых;
        [SQLite.Ignore]
        public int КоличествоНовых
        {
            get
            {
                return количествоНовых;
            }
            set
            {
                количествоНовых = value;
                OnPropertyChanged("КоличествоНовых");
            }
        }



        /// <summary>
        /// Task status icon. The Цвет1 set is used when the current user is the author (through
        /// АвторТХТ) or the executor, and the Цвет0 set otherwise. Адекватность picks the icon: 0
        /// ЗадачаНовая, 1 ВРаботе, 2 ЗадачаУточнить, 5 Стоп, 3 ЗадачаНаПроверку, and both 4 and 10
        /// Применить. Any other value falls back to ЗадачаНовая, so 7 gives ЗадачаНоваяЦвет1 for
        /// the user's own task.
        /// </summary>
        [SQLite.Ignore]
        public Картинка СтатусЗадачиКартинка
        {
            get
            {
                if (АвторТХТ == MainViewModel.Пользователь.Наименование || Исполнитель == MainViewModel.Пользователь.Наименование)
                {
                    if (Адекватность == 0)
                    {
                        return Стиль.СтильСервиса.Иконки.ЗадачаНоваяЦвет1;
                    }
                    else
                    if (Адекватность == 1)
                    {
                        return Стиль.СтильСервиса.Иконки.ВРаботеЦвет1;
                    }
                    else
                    if (Адекватность == 2)
                    {
                        return Стиль.СтильСервиса.Иконки.ЗадачаУточнитьЦвет1;
                    }
                    else
                    if (Адекватность == 5)
                    {
                        return Стиль.СтильСервиса.Иконки.СтопЦвет1;
                    }
                    else
                    if (Адекватность == 3)
                    {
                        return Стиль.СтильСервиса.Иконки.ЗадачаНаПроверкуЦвет1;
                    }
                    else
                    if (Адекватность == 4 || Адекватность == 10)
                    {
                        return Стиль.СтильСервиса.Иконки.ПрименитьЦвет1;
                    }
                    else
                    {
                        return Стиль.СтильСервиса.Иконки.ЗадачаНоваяЦвет1;
                    }
                }
                else
                {
                    if (Адекватность == 0)
                    {
                        return Стиль.СтильСервиса.Иконки.ЗадачаНоваяЦвет0;
                    }
                    else
                    if (Адекватность == 1)
                    {
                        return Стиль.СтильСервиса.Иконки.ВРаботеЦвет0;
                    }
                    else
                    if (Адекватность == 2)
                    {
                        return Стиль.СтильСервиса.Иконки.ЗадачаУточнитьЦвет0;
                    }
                    else
                    if (Адекватность == 5)
                    {
                        return Стиль.СтильСервиса.Иконки.СтопЦвет0;
                    }
                    else
                    if (Адекватность == 3)
                    {
                        return Стиль.СтильСервиса.Иконки.ЗадачаНаПроверкуЦвет0;
                    }
                    else
                    if (Адекватность == 4 || Адекватность == 10)
                    {
                        return Стиль.СтильСервиса.Иконки.ПрименитьЦвет0;
                    }
                    else
                    {
                        return Стиль.СтильСервиса.Иконки.ЗадачаНоваяЦвет0;
                    }
                }
            }
        }



        /// <summary>
        /// Two-colour request icon: incoming messages use the Цвет0 icons, and every other type,
        /// including empty, uses the Цвет10 ones. Архив is checked before ВРаботе, so an archived
        /// item that is also in work shows the archive icon.
        /// </summary>
        [SQLite.Ignore]
        public Картинка СтатусОбращенияКартинка0
        {
            get
            {
                if (ТипСообщения == "Входящие")
                {
                    if (Архив)
                    {
                        return Стиль.СтильСервиса.Иконки.АрхивЦвет0;
                    }
                    else
                    if (ВРаботе)
                    {
                        return Стиль.СтильСервиса.Иконки.ВРаботеЦвет0;
                    }
                    else
                    {
                        return Стиль.СтильСервиса.Иконки.ОбращениеНовоеЦвет0;
                    }
                }
                else
                {
                    if (Архив)
                    {
                        return Стиль.СтильСервиса.Иконки.АрхивЦвет10;
                    }
                    else
                    if (ВРаботе)
                    {
                        return Стиль.СтильСервиса.Иконки.ВРаботеЦвет10;
                    }
                    else
                    {
                        return Стиль.СтильСервиса.Иконки.ОбращениеНовоеЦвет10;
                    }
                }
            }
        }

        /// <summary>
        /// Same archive-before-in-work precedence as above, without regard to message type.
        /// </summary>
        [SQLite.Ignore]
        public Картинка СтатусОбращенияКартинка
        {
            get
            {
               {
                    if (Архив)
                    {
                        return Стиль.СтильСервиса.Иконки.АрхивЦвет;
                    }
                    else
                    if (ВРаботе)
                    {
                        return Стиль.СтильСервиса.Иконки.ВРаботеЦвет;
                    }
                    else
                    {
                        return Стиль.СтильСервиса.Иконки.ОбращениеНовоеЦвет;
                    }
                }
            }
        }









        /// <summary>
        /// Moderation icon for discussions. Outgoing messages get null, as do moderation codes
        /// other than 0, 1, 3 and 4. Codes 0 and 1 share the СкрытьОтПоказа icon.
        /// </summary>
        [SQLite.Ignore]
        public Картинка СтатусОбсуждениеКартинка
        {
            get
            {
                if (ТипСообщения == "Исходящие")
                {
                    return null;
                }
                else
                {
                    if (СтатусМодерацииЧисло == 0)
                    {
                        return Стиль.СтильСервиса.Иконки.СкрытьОтПоказаЦвет0;
                    }
                    else
                    if (СтатусМодерацииЧисло == 1)
                    {
                        return Стиль.СтильСервиса.Иконки.СкрытьОтПоказаЦвет0;
                    }
                    else
                    if (СтатусМодерацииЧисло == 3)
                    {
                        return Стиль.СтильСервиса.Иконки.НеЛояльныхЦвет0;
                    }
                    else
                    if (СтатусМодерацииЧисло == 4)
                    {
                        return Стиль.СтильСервиса.Иконки.ЛояльныхЦвет0;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
        /// <summary>
        /// Raises the moderation icon and the code together, so bindings to either re-read after
        /// СтатусМодерацииЧисло changes.
        /// </summary>
        public void ОбновитьКартинкуОбсуждения()
        {
            OnPropertyChanged("СтатусОбсуждениеКартинка");
            OnPropertyChanged("СтатусМодерацииЧисло");

        }

        /// <summary>
        /// Both request-icon variants depend on Архив and ВРаботе, so both are refreshed together.
        /// </summary>
        public void ОбновитьКартинкуОбращения()
        {
            OnPropertyChanged("СтатусОбращенияКартинка");
            OnPropertyChanged("СтатусОбращенияКартинка0");
        }
        /// <summary>
        /// Refreshes only the moderation icon, not the code itself.
        /// </summary>
        public void ОбновитьКартинкуСтатусаОсуждения()
        {
            OnPropertyChanged("СтатусОбсуждениеКартинка");
        }

        /// <summary>
        /// Call after Адекватность, Исполнитель or the current user changes, since the task icon
        /// raises no notification of its own.
        /// </summary>
        public void ОбновитьКартинкуСтатуса()
        {
            OnPropertyChanged("СтатусЗадачиКартинка");

        }


        /// <summary>
        /// Raises change notifications for the four picture slots. With no picture given,
        /// ОбновляемыеПоля "Маркер" refreshes only heights and loading flags. Any other value
        /// refreshes everything, but re-raises a picture slot only while ТребуетсяПодгрузкаКартинки
        /// reports its element still missing. With a picture given, only the slot whose ID matches
        /// is touched: "Текущая" refreshes that slot's picture, height, video status and loading
        /// flag, and "Маркер" refreshes only its video status and loading flag. Any other value
        /// raises nothing.
        /// </summary>
        public override void ОбновитьВидимостьКартинок(Картинка КартинкаОбновления = null, string ОбновляемыеПоля = "")
        {
            if (КартинкаОбновления == null)
            {
                // Обновление только МАРКЕРА
                if (ОбновляемыеПоля == "Маркер")
                {
                    OnPropertyChanged("ВысотаКартинки1");
                    OnPropertyChanged("ВысотаКартинки2");
                    OnPropertyChanged("ВысотаКартинки3");
                    OnPropertyChanged("ВысотаКартинки4");

                    OnPropertyChanged("ИдетЗагрузка1");
                    OnPropertyChanged("ИдетЗагрузка2");
                    OnPropertyChanged("ИдетЗагрузка3");
                    OnPropertyChanged("ИдетЗагрузка4");
                }
                else
                {
                    // КартинкаОдна depends on the first slot, so it is gated on index 0 like
                    // Картинка1.
                    if (ТребуетсяПодгрузкаКартинки(0))
                        OnPropertyChanged("КартинкаОдна");

                    if (ТребуетсяПодгрузкаКартинки(0))
                        OnPropertyChanged("Картинка1");

                    if (ТребуетсяПодгрузкаКартинки(1))
                        OnPropertyChanged("Картинка2");

                    if (ТребуетсяПодгрузкаКартинки(2))
                        OnPropertyChanged("Картинка3");

                    if (ТребуетсяПодгрузкаКартинки(3))
                        OnPropertyChanged("Картинка4");
                    OnPropertyChanged("ВысотаКартинки1");
                    OnPropertyChanged("ВысотаКартинки2");
                    OnPropertyChanged("ВысотаКартинки3");
                    OnPropertyChanged("ВысотаКартинки4");
                    OnPropertyChanged("КартинкаВидео1");
                    OnPropertyChanged("КартинкаВидео2");
                    OnPropertyChanged("КартинкаВидео3");
                    OnPropertyChanged("КартинкаВидео4");
                    OnPropertyChanged("ИдетЗагрузка1");
                    OnPropertyChanged("ИдетЗагрузка2");
                    OnPropertyChanged("ИдетЗагрузка3");
                    OnPropertyChanged("ИдетЗагрузка4");
                }
            }
            else
            {
                // Slots are matched by ID, not by reference. КартинкаОдна and СписокКартинок are
                // raised even when the picture sits in none of the four slots.
                if (ОбновляемыеПоля == "Текущая")
                {
                    OnPropertyChanged("КартинкаОдна");
                    OnPropertyChanged("СписокКартинок");
                    // Картинки
                    if (Картинка1 != null && КартинкаОбновления.ID == Картинка1.ID)
                        OnPropertyChanged("Картинка1");
                    if (Картинка2 != null && КартинкаОбновления.ID == Картинка2.ID)
                        OnPropertyChanged("Картинка2");
                    if (Картинка3 != null && КартинкаОбновления.ID == Картинка3.ID)
                        OnPropertyChanged("Картинка3");
                    if (Картинка4 != null && КартинкаОбновления.ID == Картинка4.ID)
                        OnPropertyChanged("Картинка4");
                    // Высота.
                    if (Картинка1 != null && КартинкаОбновления.ID == Картинка1.ID)
                        OnPropertyChanged("ВысотаКартинки1");
                    if (Картинка2 != null && КартинкаОбновления.ID == Картинка2.ID)
                        OnPropertyChanged("ВысотаКартинки2");
                    if (Картинка3 != null && КартинкаОбновления.ID == Картинка3.ID)
                        OnPropertyChanged("ВысотаКартинки3");
                    if (Картинка4 != null && КартинкаОбновления.ID == Картинка4.ID)
                        OnPropertyChanged("ВысотаКартинки4");
                    // Обновление видимости картинки видео
                    if (Картинка1 != null && КартинкаОбновления.ID == Картинка1.ID)
                        OnPropertyChanged("КартинкаВидео1");
                    if (Картинка2 != null && КартинкаОбновления.ID == Картинка2.ID)
                        OnPropertyChanged("КартинкаВидео2");
                    if (Картинка3 != null && КартинкаОбновления.ID == Картинка3.ID)
                        OnPropertyChanged("КартинкаВидео3");
                    if (Картинка4 != null && КартинкаОбновления.ID == Картинка4.ID)
                        OnPropertyChanged("КартинкаВидео4");
                    // Загрузка
                    if (Картинка1 != null && КартинкаОбновления.ID == Картинка1.ID)
                        OnPropertyChanged("ИдетЗагрузка1");
                    if (Картинка2 != null && КартинкаОбновления.ID == Картинка2.ID)
                        OnPropertyChanged("ИдетЗагрузка2");
                    if (Картинка3 != null && КартинкаОбновления.ID == Картинка3.ID)
                        OnPropertyChanged("ИдетЗагрузка3");
                    if (Картинка4 != null && КартинкаОбновления.ID == Картинка4.ID)
                        OnPropertyChanged("ИдетЗагрузка4");
                }
                else
                   if (ОбновляемыеПоля == "Маркер")
                {
                    // Обновление видимости картинки видео
                    if (Картинка1 != null && КартинкаОбновления.ID == Картинка1.ID)
                    {
                        OnPropertyChanged("КартинкаВидео1");
                        OnPropertyChanged("ИдетЗагрузка1");
                    }
                    if (Картинка2 != null && КартинкаОбновления.ID == Картинка2.ID)
                    {
                        OnPropertyChanged("КартинкаВидео2");
                        OnPropertyChanged("ИдетЗагрузка2");
                    }
                    if (Картинка3 != null && КартинкаОбновления.ID == Картинка3.ID)
                    {
                        OnPropertyChanged("КартинкаВидео3");
                        OnPropertyChanged("ИдетЗагрузка3");
                    }
                    if (Картинка4 != null && КартинкаОбновления.ID == Картинка4.ID)
                    {
                        OnPropertyChanged("КартинкаВидео4");
                        OnPropertyChanged("ИдетЗагрузка4");
                    }
                }

            }
        }

        #region Новое

        // признак отсутствия сообщения картинки

        [SQLite.Ignore]
        public bool КартинкиНеЗагружена1
        {
            // True only when there is at least one picture and the first one's картинкаЭлемента is
            // null; a null or empty list gives false. This reads картинкаЭлемента, while
            // ТребуетсяПодгрузкаКартинки reads картинкаЭлемента0.
            get
            {
                if (СписокКартинок == null)
                {
                    return false;
                }
                if (((СписокКартинок.Count >= 1 && СписокКартинок[0].картинкаЭлемента == null)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion





        /// <summary>
        /// Takes a zero-based slot index and returns true only if that slot exists and its picture
        /// reports ИдетЗагрузка. For example, with two pictures, index 2 fails the Count &gt;= 3
        /// check and gives false. A null list also gives false.
        /// </summary>
        public bool ПолучитьИдетЗагрузка(int НомерКартинки)
        {
            if (СписокКартинок == null)
            {
                return false;
            }
            if (СписокКартинок.Count >= НомерКартинки + 1 && СписокКартинок[НомерКартинки].ИдетЗагрузка)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Returns the СтатусВидео of the picture at a zero-based slot, or null when the list is
        /// null or shorter than index + 1.
        /// </summary>
        public Картинка ПолучитьПоНомеруСтатусВидео(int НомерКартинки)
        {
            if (СписокКартинок == null)
            {
                return null;
            }
            if (СписокКартинок.Count >= НомерКартинки + 1)
            {
                return СписокКартинок[НомерКартинки].СтатусВидео;
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// The four slot properties call the base ПолучитьПоНомеру with zero-based indexes 0 to 3.
        /// These are the names that ОбновитьВидимостьКартинок re-raises.
        /// </summary>
        [SQLite.Ignore]
        public Картинка Картинка1
        {
            get
            {
                Картинка Рез = ПолучитьПоНомеру(0);
                    return Рез;
            }
        }
        [SQLite.Ignore]
        public Картинка Картинка2
        {
            get
            {
                Картинка Рез = ПолучитьПоНомеру(1);
                    return Рез;
            }
        }
        [SQLite.Ignore]
        public Картинка Картинка3
        {
            get
            {
                Картинка Рез = ПолучитьПоНомеру(2);
                    return Рез;
            }
        }
        [SQLite.Ignore]
        public Картинка Картинка4
        {
            get
            {
                Картинка Рез = ПолучитьПоНомеру(3);
                    return Рез;
            }
        }

        /// <summary>
        /// Video status per slot; a missing slot gives null.
        /// </summary>
        [SQLite.Ignore]
        public Картинка КартинкаВидео1
        {
            get
            {
                return ПолучитьПоНомеруСтатусВидео(0);
            }
        }
        [SQLite.Ignore]
        public Картинка КартинкаВидео2
        {
            get
            {
                return ПолучитьПоНомеруСтатусВидео(1);
            }
        }
        [SQLite.Ignore]
        public Картинка КартинкаВидео3
        {
            get
            {
                return ПолучитьПоНомеруСтатусВидео(2);
            }
        }
        [SQLite.Ignore]
        public Картинка КартинкаВидео4
        {
            get
            {
                return ПолучитьПоНомеруСтатусВидео(3);
            }
        }

        /// <summary>
        /// Loading flag per slot; a missing slot gives false.
        /// </summary>
        [SQLite.Ignore]
        public bool ИдетЗагрузка1
        {
            get
            {
                return ПолучитьИдетЗагрузка(0);
            }
        }
        [SQLite.Ignore]
        public bool ИдетЗагрузка2
        {
            get
            {
                return ПолучитьИдетЗагрузка(1);
            }
        }
        [SQLite.Ignore]
        public bool ИдетЗагрузка3
        {
            get
            {
                return ПолучитьИдетЗагрузка(2);
            }
        }
        [SQLite.Ignore]
        public bool ИдетЗагрузка4
        {
            get
            {
                return ПолучитьИдетЗагрузка(3);
            }
        }


        /// <summary>
        /// True only for exactly one picture; a null list or any other count gives false.
        /// </summary>
        [SQLite.Ignore]
        public bool КартинкаОдна
        {
            get
            {
                if (СписокКартинок == null)
                {
                    return false;
                }
                else
                {
                    if (СписокКартинок.Count == 1)
                    {
                        return true;
                    }
                    else { return false; }
                }
            }
        }





        /// <summary>
        /// Pictures of the message this one answers (Основание), read from its own slots. Reading
        /// the first slot also raises ЕстьКартинкаОснование1, so that flag refreshes whenever a
        /// binding fetches this picture. The base is read through an as-cast to this Сообщение
        /// class.
        /// </summary>
        [SQLite.Ignore]
        public Картинка КартинкаОснование1
        {
            get
            {
                if (Основание == null)
                {
                    return null;
                }
                else
                {
                    OnPropertyChanged("ЕстьКартинкаОснование1");
                    return (Основание as Сообщение).Картинка1;
                }
            }
        }
        [SQLite.Ignore]
        public Картинка КартинкаОснование2
        {
            get
            {
                if (Основание == null)
                {
                    return null;
                }
                else
                {
                    return (Основание as Сообщение).Картинка2;
                }
            }
        }
        [SQLite.Ignore]
        public Картинка КартинкаОснование3
        {
            get
            {
                if (Основание == null)
                {
                    return null;
                }
                else
                {
                    return (Основание as Сообщение).Картинка3;
                }
            }
        }
        [SQLite.Ignore]
        public Картинка КартинкаОснование4
        {
            get
            {
                if (Основание == null)
                {
                    return null;
                }
                else
                {
                    return (Основание as Сообщение).Картинка4;
                }
            }
        }


        /// <summary>
        /// False when there is no base message; otherwise the base message's ЕстьКартинка1.
        /// </summary>
        [SQLite.Ignore]
        public bool ЕстьКартинкаОснование1
        {
            get
            {
                if (Основание == null)
                {
                    return false;
                }
                else
                {
                    return (Основание as Сообщение).ЕстьКартинка1;
                }
            }
        }


        /// <summary>
        /// Gives an empty string rather than null when there is no base message; the content
        /// property below follows the same rule.
        /// </summary>
        [SQLite.Ignore]
        public string ОснованиеАвторТХТ
        {
            get
            {
                if (Основание == null)
                {
                    return "";
                }
                else
                {
                    return (Основание as Сообщение).АвторТХТ;
                }
            }
        }

        [SQLite.Ignore]
        public string ОснованиеСодержание
        {
            get
            {
                if (Основание == null)
                {
                    return "";
                }
                else
                {
                    return (Основание as Сообщение).Содержание;
                }
            }
        }




        /// <summary>
        /// Tile style. With an empty or null type, the tile is Элемент when the current user is
        /// author or executor, and Группа otherwise. "Входящие" is always Группа, and any other
        /// type, such as "Исходящие", gets Элемент.
        /// </summary>
        [SQLite.Ignore]
        public СтильПлитка СтильПлитки
        {
            get
            {
                if (ТипСообщения == "" || ТипСообщения == null)
                {
                    if (АвторТХТ == MainViewModel.Пользователь.Наименование)
                    {
                        return Стиль.СтильСервиса.Элемент;
                    }
                    else
                    if (Исполнитель == MainViewModel.Пользователь.Наименование)
                    {
                        return Стиль.СтильСервиса.Элемент;
                    }
                    else
                    {
                        return Стиль.СтильСервиса.Группа;
                    }
                }
                else
                if (ТипСообщения == "Входящие")
                {
                    return Стиль.СтильСервиса.Группа;
                }
                else
                {
                    return Стиль.СтильСервиса.Элемент;
                }
            }
        }



        /// <summary>
        /// Applies the same ownership rule as the empty-type case above, whatever the message type.
        /// </summary>
        [SQLite.Ignore]
        public СтильПлитка СтильЗадачи
        {
            get
            {
                if (АвторТХТ == MainViewModel.Пользователь.Наименование || Исполнитель == MainViewModel.Пользователь.Наименование)
                {
                    return Стиль.СтильСервиса.Элемент;
                }
                else
                {
                    return Стиль.СтильСервиса.Группа;
                }
            }
        }


        /// <summary>
        /// Task filter built from two independent groups of static flags, combined with AND. In
        /// each group, no flag set means pass; otherwise the task passes if any set flag matches.
        /// For example, with ФлагЗадачиВам and ФлагНовые set, a task whose Исполнитель is the
        /// current user and whose Адекватность is 0 shows, while the same task at Адекватность 1
        /// does not. ФлагЗакрытые covers both 4 and 10, matching the shared icon in
        /// СтатусЗадачиКартинка.
        /// </summary>
        [SQLite.Ignore]
        public bool ПоказыватьВСпискеЗадачи
        {
            get
            {
                bool Рез = false;
                bool РезОт = false;
                // The operands are plain bools, so the non-short-circuit | gives the same result
                // as ||.
                if (ФлагЗадачиВам | ФлагЗадачиОтВас)
                {
                    if (ФлагЗадачиВам)
                        РезОт |= Исполнитель == MainViewModel.Пользователь.Наименование;
                    if (ФлагЗадачиОтВас)
                        РезОт |= АвторТХТ == MainViewModel.Пользователь.Наименование;
                }
                else
                    РезОт = true;
                if (ФлагНовые | ФлагРабочие | ФлагУточнить | ФлагВыполненые | ФлагНаДоработку | ФлагЗакрытые)
                {
                    if (ФлагНовые)
                        Рез |= Адекватность == 0;
                    if (ФлагРабочие)
                        Рез |= Адекватность == 1;
                    if (ФлагУточнить)
                        Рез |= Адекватность == 2;
                    if (ФлагВыполненые)
                        Рез |= Адекватность == 3;
                    if (ФлагНаДоработку)
                        Рез |= Адекватность == 5;
                    if (ФлагЗакрытые)
                        Рез |= Адекватность == 10 | Адекватность == 4;
                }
                else
                    Рез = true;

                return (Рез & РезОт);
            }
        }
        /// <summary>
        /// The flags are static and raise nothing, so after changing them call this on every task
        /// to re-evaluate it.
        /// </summary>
        public void ОбновитьВидимостьЗадача()
        {
            OnPropertyChanged("ПоказыватьВСпискеЗадачи");
        }





        /// <summary>
        /// Moderation filter, checked in order. No flag set, or all five set, shows the item.
        /// Otherwise it shows if it matches a set flag: code 0 with ФлагОжидаютПроверку (incoming
        /// messages only), code 1 with ФлагЗапретНаПоказ, ФлагСкрытыеОтПоказа (code 1 for a
        /// moderator, codes 0 and 1 otherwise), code 4 with ФлагЛояльных, and code 3 with
        /// ФлагНеЛояльных. For example, with only ФлагЛояльных set, code 3 gives false.
        /// </summary>
        [SQLite.Ignore]
        public bool ПоказыватьВСписке
        {
            get
            {
                if (!(ФлагОжидаютПроверку || ФлагЗапретНаПоказ || ФлагСкрытыеОтПоказа || ФлагЛояльных||ФлагНеЛояльных))
                {
                    return true;
                }
                else
                if (ФлагОжидаютПроверку && ФлагЗапретНаПоказ && ФлагСкрытыеОтПоказа && ФлагЛояльных && ФлагНеЛояльных)
                {
                    return true;
                }

                else
                if ((СтатусМодерацииЧисло == 0) && ФлагОжидаютПроверку && ТипСообщения == "Входящие")
                {
                    return true;
                }
                else
                if ((СтатусМодерацииЧисло == 1) && ФлагЗапретНаПоказ)
                {
                    return true;
                }
                else
                if (ЭтоМодератор)
                {
                    if (СтатусМодерацииЧисло == 1 && ФлагСкрытыеОтПоказа)
                    {
                        return true;
                    }
                }
                else
                {
                   if (СтатусМодерацииЧисло <= 1 && ФлагСкрытыеОтПоказа)
                    {
                        return true;
                    }

                }
                // Both the moderator and non-moderator branches fall through to these loyalty
                // checks when their own check fails.
                if ((СтатусМодерацииЧисло == 4) && ФлагЛояльных)
                {
                    return true;
                }
                if ((СтатусМодерацииЧисло == 3) && ФлагНеЛояльных)
                {
                    return true;
                }
                else
                { return false; }
            }
        }
        /// <summary>
        /// Call on each item after changing the static moderation flags or ЭтоМодератор.
        /// </summary>
        public void ОбновитьВидимость()
        {
            OnPropertyChanged("ПоказыватьВСписке");
        }


        [SQLite.Ignore]
        public СтильПлитка СтильПлитки0
        {
            get
            {
                return Стиль.СтильСервиса.Элемент;
            }
        }

        /// <summary>
        /// Exposes the shared style instance to bindings.
        /// </summary>
        [SQLite.Ignore]
        public Стиль СтильОбщий
        {
            get
            {
                return Стиль.СтильСервиса;
            }
        }


        /// <summary>
        /// Filled by ДобавитьКартинки with the pictures whose ТипМедиа is "1"; each call replaces
        /// it with a new list.
        /// </summary>
        public List<Картинка> Медеа;


        /// <summary>
        /// A new message gets a fresh GUID string as Id and empty strings instead of null, so type
        /// checks such as ТипСообщения == "" hold. Дата is set to local time.
        /// </summary>
        public Сообщение()
        {
            Id = System.Guid.NewGuid().ToString();
            ТипСообщения = "";
            ИДОбъекта = "";
            НаименованиеОбъекта = "";
            Содержание = "";
            Автор = "";
            Дата = DateTime.Now;
        }



        /// <summary>
        /// Filter flags shared by all messages: ПоказыватьВСписке reads these five, and
        /// ПоказыватьВСпискеЗадачи reads the group below.
        /// </summary>
        public static bool ФлагОжидаютПроверку;
        public static bool ФлагЗапретНаПоказ;
        public static bool ФлагСкрытыеОтПоказа;
        public static bool ФлагЛояльных;
        public static bool ФлагНеЛояльных;

        public static bool ФлагЗадачиВам;
        public static bool ФлагЗадачиОтВас;
        public static bool ФлагНовые;
        public static bool ФлагРабочие;
        public static bool ФлагУточнить;
        public static bool ФлагВыполненые;
        public static bool ФлагНаДоработку;
        public static bool ФлагЗакрытые;



  
        /// <summary>
        /// Serialises pictures into one string. An empty ТИД uses this message's СписокКартинок;
        /// otherwise the pictures stored under ТИД are loaded from КартинкаSQLite. Each picture
        /// adds the three separator literals and its КартинкаТХТ. A picture of ТипМедиа "1" is also
        /// saved, added to Медеа and followed by "#1#" and its ID. For example, two pictures where
        /// the second is type 1 with ID 7 produce segment one, segment two, then "#1#7". A null
        /// list returns an empty string and leaves Медеа empty.
        /// </summary>
        public string ДобавитьКартинки(string ТИД = "")
        {

            Медеа = new List<Картинка>();

            string a = "#$#";
            string a1 = "#-#";
            string a2 = "ТБТ";

            string Рез = "";
            List<Картинка> СписокСообщения;
            if (ТИД == "")
            {
                СписокСообщения = СписокКартинок;
            }
            else
            {
                СписокСообщения = new List<Картинка>(new КартинкаSQLite().GetItems(ТИД));
            }
            if (СписокСообщения != null)
            {
                foreach (Картинка Карт in СписокСообщения)
                {
                    Рез += a + a2 + a1 + Карт.КартинкаТХТ;
                    if (Карт.ТипМедиа == "1")
                    {
                        Карт.Save();
                        Медеа.Add(Карт);
                        Рез += "#" + Карт.ТипМедиа + "#" + Карт.ID;
                    }
                }
            }
            return Рез;
        }
        /// <summary>
        /// True when the zero-based slot exists but its картинкаЭлемента0 is still null. A null
        /// list or a missing slot gives false, so slots beyond the count are never re-raised.
        /// </summary>
        public bool ТребуетсяПодгрузкаКартинки(int НомерКартинки)
        {
            if (СписокКартинок == null)
            {
                return false;
            }
            if (((СписокКартинок.Count >= НомерКартинки + 1 && СписокКартинок[НомерКартинки].картинкаЭлемента0 == null)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }



        /// <summary>
        /// Created on first read and reused on every read after that.
        /// </summary>
        Command onМеню;
        public System.Windows.Input.ICommand OnМеню
        {
            get
            {
                if (onМеню == null)
                {
                    onМеню = new Command(НажатиеМеню);
                }
                return onМеню;
            }
        }
        /// <summary>
        /// Only the parameter "Ответ" has an effect: it broadcasts UpdateBaseMessageОснование
        /// through MessagingCenter with this message as sender. Any exception from sending is
        /// caught and dropped.
        /// </summary>
        private void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Ответ")
            {
                try
                {
                    MessagingCenter.Send<Object>(this, "UpdateBaseMessageОснование");
                }
                catch (Exception exd)
                {

                }
            }

        }







        /// <summary>
        /// Passes this message's picture list to the static viewer on Картинка and returns its
        /// result.
        /// </summary>
        public async Task<bool> ПросмотрМедиа()
        {
            return await Картинка.ПросмотретьМедиа(this.СписокКартинок);
        }

        /// <summary>
        /// Notifies bindings to Основание only; the base-message getters above are not re-raised
        /// here.
        /// </summary>
        public override void ОбновитьОснование()
        {
            OnPropertyChanged("Основание");
        }
 
    }

}

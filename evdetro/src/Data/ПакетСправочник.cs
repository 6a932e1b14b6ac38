/*
 * Provides three kinds of bindable data objects. The first is a generic collection that exposes
 * its first twenty items as fixed-name properties, each with a presence flag. The second is a
 * partner type that resolves its display colours from its own colour text or from the service
 * style, and keeps a payment-type list in step with a comma-separated id string. The third is a
 * two-level access-role model that every option change marks on the owning employee as modified.
 * The role model round-trips through delimited text: РольДоступа splits sections on "#$$#" and
 * "#--#", and each section is handed to РольДоступаОпции, which splits on "," and ":".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using KlientDB;
using SQLite;
using SaleDB;
using evdetro.Models;
using System.ComponentModel;
using Xamarin.Forms;
using evdetro.Мероприятия.Data;
using ВидыОплат = evdetro.Мероприятия.Data.ВидыОплат;

namespace evdetro.Data
{
    /// <summary>
    /// Because INotifyPropertyChanged is listed again here, C# maps the interface to the public
    /// PropertyChanged event declared below rather than to the base collection's own event. Binding
    /// code subscribing through the interface therefore sees only what Обновить raises, and the
    /// indexed properties refresh only when Обновить is called after the collection changes.
    /// </summary>
    public class ПакетСправочник<S> : ObservableCollection<S>, INotifyPropertyChanged where S : Справочник, new()
    {
        /// <summary>
        /// Each ЕстьN is true exactly when index N exists, and each ЭлементN returns that item or
        /// null past the end. For example, with three items Есть2 is true, Есть3 is false and
        /// Элемент3 is null. Items at index 20 and beyond have no property.
        /// </summary>
        public bool Есть0 { get { return Items.Count > 0; } }
        public S Элемент0 { get { if (Items.Count > 0) { return Items[0]; } return null; } }
        public bool Есть1 { get { return Items.Count > 1; } }
        public S Элемент1 { get { if (Items.Count > 1) { return Items[1]; } return null; } }
        public bool Есть2 { get { return Items.Count > 2; } }
        public S Элемент2 { get { if (Items.Count > 2) { return Items[2]; } return null; } }
        public bool Есть3 { get { return Items.Count > 3; } }
        public S Элемент3 { get { if (Items.Count > 3) { return Items[3]; } return null; } }
        public bool Есть4 { get { return Items.Count > 4; } }
        public S Элемент4 { get { if (Items.Count > 4) { return Items[4]; } return null; } }
        public bool Есть5 { get { return Items.Count > 5; } }
        public S Элемент5 { get { if (Items.Count > 5) { return Items[5]; } return null; } }
        public bool Есть6 { get { return Items.Count > 6; } }
        public S Элемент6 { get { if (Items.Count > 6) { return Items[6]; } return null; } }
        public bool Есть7 { get { return Items.Count > 7; } }
        public S Элемент7 { get { if (Items.Count > 7) { return Items[7]; } return null; } }
        public bool Есть8 { get { return Items.Count > 8; } }
        public S Элемент8 { get { if (Items.Count > 8) { return Items[8]; } return null; } }
        public bool Есть9 { get { return Items.Count > 9; } }
        public S Элемент9 { get { if (Items.Count > 9) { return Items[9]; } return null; } }
        public bool Есть10 { get { return Items.Count > 10; } }
        public S Элемент10 { get { if (Items.Count > 10) { return Items[10]; } return null; } }
        public bool Есть11 { get { return Items.Count > 11; } }
        public S Элемент11 { get { if (Items.Count > 11) { return Items[11]; } return null; } }
        public bool Есть12 { get { return Items.Count > 12; } }
        public S Элемент12 { get { if (Items.Count > 12) { return Items[12]; } return null; } }
        public bool Есть13 { get { return Items.Count > 13; } }
        public S Элемент13 { get { if (Items.Count > 13) { return Items[13]; } return null; } }
        public bool Есть14 { get { return Items.Count > 14; } }
        public S Элемент14 { get { if (Items.Count > 14) { return Items[14]; } return null; } }
        public bool Есть15 { get { return Items.Count > 15; } }
        public S Элемент15 { get { if (Items.Count > 15) { return Items[15]; } return null; } }
        public bool Есть16 { get { return Items.Count > 16; } }
        public S Элемент16 { get { if (Items.Count > 16) { return Items[16]; } return null; } }
        public bool Есть17 { get { return Items.Count > 17; } }
        public S Элемент17 { get { if (Items.Count > 17) { return Items[17]; } return null; } }
        public bool Есть18 { get { return Items.Count > 18; } }
        public S Элемент18 { get { if (Items.Count > 18) { return Items[18]; } return null; } }
        public bool Есть19 { get { return Items.Count > 19; } }
        public S Элемент19 { get { if (Items.Count > 19) { return Items[19]; } return null; } }
        /// <summary>
        /// Raises change notifications for all forty ЕстьN and ЭлементN names, from index 0 to 19.
        /// Call it after any add, remove or replace so that bound views re-read the positional
        /// properties.
        /// </summary>
        public void Обновить() {
            OnPropertyChanged("Есть0");
            OnPropertyChanged("Элемент0");
            OnPropertyChanged("Есть1");
            OnPropertyChanged("Элемент1");
            OnPropertyChanged("Есть2");
            OnPropertyChanged("Элемент2");
            OnPropertyChanged("Есть3");
            OnPropertyChanged("Элемент3");
            OnPropertyChanged("Есть4");
            OnPropertyChanged("Элемент4");
            OnPropertyChanged("Есть5");
            OnPropertyChanged("Элемент5");
            OnPropertyChanged("Есть6");
            OnPropertyChanged("Элемент6");
            OnPropertyChanged("Есть7");
            OnPropertyChanged("Элемент7");
            OnPropertyChanged("Есть8");
            OnPropertyChanged("Элемент8");
            OnPropertyChanged("Есть9");
            OnPropertyChanged("Элемент9");
            OnPropertyChanged("Есть10");
            OnPropertyChanged("Элемент10");
            OnPropertyChanged("Есть11");
            OnPropertyChanged("Элемент11");
            OnPropertyChanged("Есть12");
            OnPropertyChanged("Элемент12");
            OnPropertyChanged("Есть13");
            OnPropertyChanged("Элемент13");
            OnPropertyChanged("Есть14");
            OnPropertyChanged("Элемент14");
            OnPropertyChanged("Есть15");
            OnPropertyChanged("Элемент15");
            OnPropertyChanged("Есть16");
            OnPropertyChanged("Элемент16");
            OnPropertyChanged("Есть17");
            OnPropertyChanged("Элемент17");
            OnPropertyChanged("Есть18");
            OnPropertyChanged("Элемент18");
            OnPropertyChanged("Есть19");
            OnPropertyChanged("Элемент19");
        }


        public new event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this class's own event only and does nothing when nobody is subscribed.
        /// </summary>
        public new void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Closes the generic Партнеры base over Картинка, Цвет and itself, and adds colour, style and
    /// payment-type members on top of the inherited data.
    /// </summary>
    public class Партнеры : Партнеры<Картинка, Цвет, Партнеры>
    {

        /// <summary>
        /// An empty ЦветФонаТХТ falls back to the service style's background gradient colour,
        /// choosing the group or element style from ЭтоГруппа. Otherwise the text is parsed on
        /// every read into ФонЦвет, which is created once and reused, so the returned colour always
        /// follows the current text.
        /// </summary>
        public Xamarin.Forms.Color ФонColor { get
            {
                if (ЦветФонаТХТ == "")
                {
                    if (ЭтоГруппа)
                        return Стиль.СтильСервиса.Группа.ГрадиентФона.Цвет;
                    else
                        return Стиль.СтильСервиса.Элемент.ГрадиентФона.Цвет;
                }
                else
                {
                    if (ФонЦвет == null)
                        ФонЦвет = new Цвет();

                    ФонЦвет.ЗагрузитьTXT(ЦветФонаТХТ);
                    return ФонЦвет.Значение;
                }
            } }

        /// <summary>
        /// Follows the same rule as ФонColor but for text colour: an empty ЦветТекстаТХТ means the
        /// style's group or element text colour, and any other text is re-parsed into the cached
        /// ТекстЦвет on each read.
        /// </summary>
        public Xamarin.Forms.Color ТекстColor
        {
            get
            {
                if (ЦветТекстаТХТ == "")
                {
                    if (ЭтоГруппа)
                        return Стиль.СтильСервиса.Группа.Текст.Цвет.Значение;
                    else
                        return Стиль.СтильСервиса.Элемент.Текст.Цвет.Значение;
                }
                else
                {
                    if (ТекстЦвет == null)
                        ТекстЦвет = new Цвет();

                    ТекстЦвет.ЗагрузитьTXT(ЦветТекстаТХТ);
                    return ТекстЦвет.Значение;
                }
            }
        }

        /// <summary>
        /// Unlike the two properties above, this check treats null the same as an empty string, so
        /// both fall back to the group or element frame colour of the style.
        /// </summary>
        public Xamarin.Forms.Color РамкаColor
        {
            get
            {
                if (ЦветРамкаТХТ == "" || ЦветРамкаТХТ == null)
                {
                    if (ЭтоГруппа)
                        return Стиль.СтильСервиса.Группа.ЦветРамки.Значение;
                    else
                        return Стиль.СтильСервиса.Элемент.ЦветРамки.Значение;
                }
                else
                {

                    if (РамкаЦвет == null)
                        РамкаЦвет = new Цвет();

                    РамкаЦвет.ЗагрузитьTXT(ЦветРамкаТХТ);
                    return РамкаЦвет.Значение;
                }
            }
        }


        /// <summary>
        /// Always returns the element tile style, whether or not this partner is a group.
        /// </summary>
        public СтильПлитка СтильПлитки { get { return evdetro.Models.Стиль.СтильСервиса.Элемент; } }

        //Виды оплат
        private ObservableCollection<ВидыОплат> списокВидовОплат;
        /// <summary>
        /// The getter creates an empty list on first read without raising a notification. The
        /// setter replaces the whole list and notifies, which is how the web response reaches bound
        /// views.
        /// </summary>
        public ObservableCollection<ВидыОплат> СписокВидовОплат { get {
                if (списокВидовОплат == null)
                    списокВидовОплат = new ObservableCollection<ВидыОплат>();

                return списокВидовОплат;
            }
            set { списокВидовОплат = value; OnPropertyChanged("СписокВидовОплат"); } }

        /// <summary>
        /// Rebuilds the ВидыОплат id string from the list. ЗП is empty before the first id and a
        /// comma after it, so ids 3, 7 and 9 give "3,7,9", and an empty list gives "".
        /// </summary>
        public void ЗаполнитьПоСпискуВидыОплат()
        {
            ВидыОплат = "";
            string ЗП = "";
            // This reads through the property, so an unread list is created empty first.
            foreach (var id in СписокВидовОплат)
            {
                ВидыОплат = ВидыОплат + ЗП + id.Id;
                ЗП = ",";
            }
        }

        /// <summary>
        /// Requests the payment types named by the ВидыОплат id string and does nothing when that
        /// string is empty or null. Each call creates a new web client and handler subscription,
        /// and the list is replaced later in ОтветНаОбновитьВидыОплат rather than in this call.
        /// </summary>
        public void ПолучитьСписокОплат()
        {
            if (ВидыОплат != "" && ВидыОплат != null)
            {
                var ВидОП = new KlientDB.API.СправочникиWEB<ВидыОплат>();
                ВидОП.ОтветСписок += ОтветНаОбновитьВидыОплат;
                ВидОП.UpDate(ВидыОплат, "");
            }
        }

        /// <summary>
        /// Ignores ошибка and ДатаОбмена. It copies the answer into a new collection so that the
        /// СписокВидовОплат setter raises its change notification.
        /// </summary>
        private void ОтветНаОбновитьВидыОплат(List<ВидыОплат> ответ, string ошибка, string ДатаОбмена = "")
        {
            СписокВидовОплат = new ObservableCollection<ВидыОплат>(ответ);
        }




    }


    /// <summary>
    /// Holds one area's permission flags plus the string Отвечать. Every setter, including one that
    /// writes the same value, sets Владелец.Изменен to true, so Владелец must be assigned before
    /// any property is written, as both constructors do first.
    /// </summary>
    public class РольДоступаОпции : INotifyPropertyChanged
    {
        private Сотрудники Владелец;

        public bool Блокировать
        {
            get { return this.блокировать; }
            set { this.блокировать = value; Владелец.Изменен = true; }
        }

        public bool Добавлять
        {
            get { return this.добавлять; }
            set { this.добавлять = value; Владелец.Изменен = true; }
        }


        public bool Закрывать
        {
            get { return this.закрывать; }
            set { this.закрывать = value; Владелец.Изменен = true; }
        }

        public bool ИзменятьПароль
        {
            get { return this.изменятьПароль; }
            set { this.изменятьПароль = value; Владелец.Изменен = true; }
        }

        /// <summary>
        /// The only non-boolean option: it is stored and serialised as raw text rather than as Да
        /// or Нет.
        /// </summary>
        public string Отвечать
        {
            get { return this.отвечать; }
            set { this.отвечать = value; Владелец.Изменен = true; }
        }

        public bool ОтзыватьОтветы
        {
            get { return this.отзыватьОтветы; }
            set { this.отзыватьОтветы = value; Владелец.Изменен = true; }
        }

        public bool Проверять
        {
            get { return this.проверять; }
            set { this.проверять = value; Владелец.Изменен = true; }
        }

        public bool Просматривать
        {
            get { return this.просматривать; }
            set { this.просматривать = value; Владелец.Изменен = true; }
        }

        public bool Создавать
        {
            get { return this.создавать; }
            set { this.создавать = value; Владелец.Изменен = true; }
        }

        public bool СтатусЛояльности
        {
            get { return this.статусЛояльности; }
            set { this.статусЛояльности = value; Владелец.Изменен = true; }
        }

        public bool СтатусАдекватности
        {
            get { return this.статусАдекватности; }
            set { this.статусАдекватности = value; Владелец.Изменен = true; }
        }

        public bool Удалять
        {
            get { return this.удалять; }
            set { this.удалять = value; Владелец.Изменен = true; }
        }

        /// <summary>
        /// Produces "Key:value" pairs joined by commas in a fixed order, with booleans written as
        /// Да or Нет, for example "Блокировать:Да,Добавлять:Нет,...". A null Отвечать concatenates
        /// as empty, giving "Отвечать:". The text is read back by the string-taking constructor
        /// below.
        /// </summary>
        public override string ToString()
        {
            return "Блокировать:" + BoolString(Блокировать) + ",Добавлять:" + BoolString(Добавлять) + ",Закрывать:" + BoolString(Закрывать) + ",ИзменятьПароль:" + BoolString(ИзменятьПароль) + ",Отвечать:" + Отвечать + ",ОтзыватьОтветы:" + BoolString(ОтзыватьОтветы) + ",Проверять:" + BoolString(Проверять) + ",Просматривать:" + BoolString(Просматривать) + ",Создавать:" + BoolString(Создавать) + ",СтатусЛояльности:" + BoolString(СтатусЛояльности) + ",СтатусАдекватности:" + BoolString(СтатусАдекватности) + ",Удалять:" + BoolString(Удалять);
        }

        public РольДоступаОпции(Сотрудники владелец)
        {
            Владелец = владелец;
        }
  
        /// <summary>
        /// Sets every boolean to true and clears Отвечать to an empty string. Each assignment goes
        /// through its setter, so the owner is marked as changed.
        /// </summary>
        public void ПолныеПрава()
        {
            Блокировать = true;
            Добавлять = true;
            Закрывать = true;
            ИзменятьПароль = true;
            Отвечать = "";
            ОтзыватьОтветы = true;
            Проверять = true;
            Просматривать = true;
            Создавать = true;
            СтатусЛояльности = true;
            СтатусАдекватности = true;
            Удалять = true;
        }

        /// <summary>
        /// Flips each boolean to its opposite. Отвечать is not inverted but reset to an empty
        /// string.
        /// </summary>
        public void ИнвентироватьПрава()
        {
            Блокировать = !Блокировать;
            Добавлять = !Добавлять;
            Закрывать = !Закрывать;
            ИзменятьПароль = !ИзменятьПароль;
            Отвечать = "";
            ОтзыватьОтветы = !ОтзыватьОтветы;
            Проверять = !Проверять;
            Просматривать = !Просматривать;
            Создавать = !Создавать;
            СтатусЛояльности = !СтатусЛояльности;
            СтатусАдекватности = !СтатусАдекватности;
            Удалять = !Удалять;
        }

        /// <summary>
        /// Splits the data on "," and then each part on ":", and matches the key exactly. Unknown
        /// keys are skipped, and options that are absent keep their defaults, false or null. For
        /// example, "Добавлять:Да,Удалять:Нет" leaves only Добавлять true. A recognised key without
        /// a ":" throws IndexOutOfRangeException when пара[1] is read.
        /// </summary>
        public РольДоступаОпции(Сотрудники владелец, string данные)
        {
            Владелец = владелец;
            foreach (var элемент in данные.Split(new string[] { "," }, StringSplitOptions.None))
            {
                var пара = элемент.Split(new string[] { ":" }, StringSplitOptions.None);
                if (пара[0] == "Блокировать")
                    this.Блокировать = BoolString(пара[1]);

                else if (пара[0] == "Добавлять")
                    this.Добавлять = BoolString(пара[1]);

                else if (пара[0] == "Закрывать")
                    this.Закрывать = BoolString(пара[1]);

                else if (пара[0] == "ИзменятьПароль")
                    this.ИзменятьПароль = BoolString(пара[1]);

                else if (пара[0] == "Отвечать")
                    this.Отвечать = пара[1];

                else if (пара[0] == "ОтзыватьОтветы")
                    this.ОтзыватьОтветы = BoolString(пара[1]);

                else if (пара[0] == "Проверять")
                    this.Проверять = BoolString(пара[1]);

                else if (пара[0] == "Просматривать")
                    this.Просматривать = BoolString(пара[1]);

                else if (пара[0] == "Создавать")
                    this.Создавать = BoolString(пара[1]);

                else if (пара[0] == "СтатусЛояльности")
                    this.СтатусЛояльности = BoolString(пара[1]);

                else if (пара[0] == "СтатусАдекватности")
                    this.СтатусАдекватности = BoolString(пара[1]);

                else if (пара[0] == "Удалять")
                    this.Удалять = BoolString(пара[1]);
            }

        }

        /// <summary>
        /// Serialises a boolean as Да for true and Нет for false, the form that the string overload
        /// below reads back.
        /// </summary>
        public static string BoolString(bool vl)
        {
            if (vl)
            {
                return "Да";
            }
            return "Нет";
        }

        /// <summary>
        /// Only the exact text Да yields true. Нет, a differently cased word or null all yield
        /// false.
        /// </summary>
        public static bool BoolString(string vl)
        {
            if (vl == "Да")
                return true;

            return false;
        }



        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Backing fields that start as false, with отвечать starting as null, until a constructor
        /// or setter writes them.
        /// </summary>
        private bool блокировать;
        private bool добавлять;
        private bool закрывать;
        private bool изменятьПароль;
        private string отвечать;
        private bool отзыватьОтветы;
        private bool проверять;

        private bool просматривать;

        private bool создавать;

        private bool статусЛояльности;
        private bool статусАдекватности;

        private bool удалять;
    }

    /// <summary>
    /// The top-level role: three plain flags plus five option groups that share the same owner. The
    /// plain flags are auto-properties, so changing them does not mark the owner as modified.
    /// </summary>
    public class РольДоступа : INotifyPropertyChanged
    {
        private Сотрудники Владелец;

        public bool ОбщиеНастройки { get; set; }
        public bool Статьи { get; set; }
        public bool Дизайн { get; set; }
        public РольДоступаОпции Сотрудник { get; set; }
        public РольДоступаОпции Лицензии { get; set; }
        public РольДоступаОпции Электорат { get; set; }
        public РольДоступаОпции Обсуждения { get; set; }
        public РольДоступаОпции Вопросы { get; set; }

        public РольДоступа(Сотрудники владелец)
        {
            Владелец = владелец;
            Сотрудник = new РольДоступаОпции(Владелец);
            Лицензии = new РольДоступаОпции(Владелец);
            Электорат = new РольДоступаОпции(Владелец);
            Обсуждения = new РольДоступаОпции(Владелец);
            Вопросы = new РольДоступаОпции(Владелец);
        }

        /// <summary>
        /// Grants every right in all five groups and sets Статьи and ОбщиеНастройки. Дизайн is left
        /// as it is.
        /// </summary>
        public void ПолныеПрава()
        {
            Сотрудник.ПолныеПрава();
            Лицензии.ПолныеПрава();
            Электорат.ПолныеПрава();
            Обсуждения.ПолныеПрава();
            Вопросы.ПолныеПрава();
            Статьи = true;
            ОбщиеНастройки = true;
        }

        /// <summary>
        /// Inverts all five groups and the Статьи and ОбщиеНастройки flags. Дизайн is not touched.
        /// </summary>
        public void ИнвентироватьПрава()
        {
            Сотрудник.ИнвентироватьПрава();
            Лицензии.ИнвентироватьПрава();
            Электорат.ИнвентироватьПрава();
            Обсуждения.ИнвентироватьПрава();
            Вопросы.ИнвентироватьПрава();
            Статьи = !Статьи;
            ОбщиеНастройки = !ОбщиеНастройки;
        }

        /// <summary>
        /// All five groups are created first so that a section missing from the data still yields
        /// an all-false option set. Sections split on "#$$#" and key/value on "#--#", and a group
        /// section replaces its default with one parsed from the value. For example,
        /// "Статьи#--#Да#$$#Вопросы#--#Удалять:Да" sets Статьи and Вопросы.Удалять, and everything
        /// else keeps its default.
        /// </summary>
        public РольДоступа(Сотрудники владелец, string данные)
        {
            Владелец = владелец;
            Сотрудник = new РольДоступаОпции(владелец);
            Лицензии = new РольДоступаОпции(владелец);
            Электорат = new РольДоступаОпции(владелец);
            Вопросы = new РольДоступаОпции(владелец);
            Обсуждения = new РольДоступаОпции(владелец);

            foreach (var элемент in данные.Split(new string[] { "#$$#" }, StringSplitOptions.None))
            {
                var пара = элемент.Split(new string[] { "#--#" }, StringSplitOptions.None);
                if (пара[0] == "Сотрудник")
                    Сотрудник = new РольДоступаОпции(Владелец, пара[1]);

                if (пара[0] == "Лицензии")
                    Лицензии = new РольДоступаОпции(Владелец, пара[1]);

                if (пара[0] == "Электорат")
                    Электорат = new РольДоступаОпции(Владелец, пара[1]);

                if (пара[0] == "Обсуждения")
                    Обсуждения = new РольДоступаОпции(Владелец, пара[1]);

                if (пара[0] == "Вопросы")
                    Вопросы = new РольДоступаОпции(Владелец, пара[1]);

                if (пара[0] == "ОбщиеНастройки")
                    ОбщиеНастройки = РольДоступаОпции.BoolString(пара[1]);

                if (пара[0] == "Статьи")
                    Статьи = РольДоступаОпции.BoolString(пара[1]);

                if (пара[0] == "Дизайн")
                    Дизайн = РольДоступаОпции.BoolString(пара[1]);
            }
        }

        /// <summary>
        /// Writes the sections in the order Сотрудник, Лицензии, Электорат, Вопросы, Обсуждения,
        /// ОбщиеНастройки, Статьи, Дизайн. The constructor matches sections by key rather than by
        /// position, so this order is not required for reading back.
        /// </summary>
        public override string ToString()
        {
            return "Сотрудник" + "#--#" + Сотрудник.ToString() + "#$$#" + "Лицензии" + "#--#" + Лицензии.ToString() + "#$$#" + "Электорат" + "#--#" + Электорат.ToString() + "#$$#" + "Вопросы" + "#--#" + Вопросы.ToString() + "#$$#" + "Обсуждения" + "#--#" + Обсуждения.ToString() + "#$$#" + "ОбщиеНастройки" + "#--#" + РольДоступаОпции.BoolString(ОбщиеНастройки) + "#$$#" + "Статьи" + "#--#" + РольДоступаОпции.BoolString(Статьи) + "#$$#" + "Дизайн" + "#--#" + РольДоступаОпции.BoolString(Дизайн);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }


}

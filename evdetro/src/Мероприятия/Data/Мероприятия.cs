/*
 * Extends the event record with display colours and three lists read from the web directory
 * service: payment methods, partners and guests. Each list is an observable collection created on
 * first read and never returned as null. Each ОбновитьСписок… method sends a request only while
 * its list is empty, and the callback replaces the collection and raises a change notification.
 * Payment methods and partners also map to comma-separated stored strings through the ЗаполнитьПо…
 * methods, so those strings match the lists only after those methods run. Each colour property
 * parses a stored colour text, or falls back to the group or element style when that text is
 * unset.
 */
using evdetro.Data;
using evdetro.Models;
using static evdetro.Models.Стиль;
using evdetro.Мероприятия.Data;
using evdetro.Мероприятия.Models;
using KlientDB;
using KlientDB.API;
using SaleDB.Мероприятия;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using utils = Шифрование0.SS;
using Шифрование0;
using SQLite;
using Color = System.Drawing.Color;
using static KlientDB.API.СправочникиWEB<evdetro.Мероприятия.Data.ВидыОплат>;
using static KlientDB.API.СправочникиWEB<evdetro.Мероприятия.Data.Гости>;
using static KlientDB.API.СправочникиWEB<evdetro.Data.Партнеры>;

namespace evdetro.Мероприятия.Data
{

    public class Мероприятия : SaleDB.Мероприятия.Мероприятия<Картинка, Цвет, Места, Мероприятия>
    {
        public Мероприятия() { }

        public Мероприятия(string ссылка) : base(ссылка) { }


        /// <summary>
        /// Joins the method Ids with ","; for example, Ids a and b give "a,b". An empty list leaves
        /// "".
        /// </summary>
        public void ЗаполнитьПоСпискуОплат()
        {
            ВидыОплат = "";
            String Разделитель = "";
            foreach (ВидыОплат ВидОплаты in СписокВидовОплат)
            {
                ВидыОплат = ВидыОплат + Разделитель + ВидОплаты.Id;
                Разделитель = ",";
            }
        }

        /// <summary>
        /// Builds two parallel strings: Партнеры such as "p1,p2" and УсловияПартнеров such as
        /// "p1#&lt;minimum&gt;,p2#&lt;minimum&gt;". Each minimum is written with utils.ЧислоТХТ.
        /// ОбновитьУсловияПартнеров reads the second string back.
        /// </summary>
        public void ЗаполнитьПоСпискуПартнеров()
        {
            Партнеры = "";
            УсловияПартнеров = "";
            String Разделитель = "";
            foreach (Партнеры Партнер in СписокПартеров)
            {
                Партнеры = Партнеры + Разделитель + Партнер.Id;
                УсловияПартнеров = УсловияПартнеров + Разделитель + Партнер.Id + "#" + utils.ЧислоТХТ(Партнер.СуммаМинимальногоЗаказа);
                Разделитель = ",";
            }
        }


        [Ignore]
        public Color ФонColor
        {
            get
            {
                // With no stored text, the colour comes from the background gradient of the group
                // or element style. Otherwise the text is parsed into a cached Цвет object, which
                // is reloaded on every read.
                if (ЦветФонаТХТ == "")
                {
                    if (ЭтоГруппа)
                        return СтильСервиса.Группа.ГрадиентФона.Цвет;
                    else
                        return СтильСервиса.Элемент.ГрадиентФона.Цвет;
                }
                else
                {
                    if (ФонЦвет == null)
                        ФонЦвет = new Цвет();
                    ФонЦвет.ЗагрузитьTXT(ЦветФонаТХТ);
                    return ФонЦвет.Значение;
                }
            }
        }
        [Ignore]
        public Color ТекстColor
        {
            get
            {
                // Uses the same fallback-or-parse pattern as ФонColor, applied to the text colour.
                if (ЦветТекстаТХТ == "")
                {
                    if (ЭтоГруппа)
                        return СтильСервиса.Группа.Текст.Цвет.Значение;
                    else
                        return СтильСервиса.Элемент.Текст.Цвет.Значение;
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
        [Ignore]
        public Color РамкаColor
        {
            get
            {
                // Both null and empty count as unset here.
                if ((ЦветРамкаТХТ == "") || (ЦветРамкаТХТ == null))
                {
                    if (ЭтоГруппа)
                        return СтильСервиса.Группа.ЦветРамки.Значение;
                    else
                        return СтильСервиса.Элемент.ЦветРамки.Значение;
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
        /// Overridden so that SQLite skips the cached colour object.
        /// </summary>
        [Ignore]
        public override Цвет РамкаЦвет { get; set; }

        [Ignore]
        public СтильПлитка СтильПлитки
        {
            get
            {
                if (ЭтоГруппа)
                    return СтильСервиса.Группа;
                else
                    return СтильСервиса.Элемент;
            }
        }


        /// <summary>
        /// Tells bound views to re-read the three derived colours after the colour texts change.
        /// </summary>
        public override void ОбновитьОтображение()
        {
            OnPropertyChanged(nameof(РамкаColor));
            OnPropertyChanged(nameof(ФонColor));
            OnPropertyChanged(nameof(ТекстColor));
        }

        private ObservableCollection<ВидыОплат> списокВидовОплат;
        [Ignore]
        public ObservableCollection<ВидыОплат> СписокВидовОплат
        {
            // Setting null is harmless, because the next read creates an empty collection again.
            get
            {
                if (списокВидовОплат == null)
                    списокВидовОплат = new ObservableCollection<ВидыОплат>();
                return списокВидовОплат;
            }
            set
            {
                списокВидовОплат = value;
                OnPropertyChanged(nameof(СписокВидовОплат));
            }
        }

        /// <summary>
        /// Refreshes payment methods only; partners and guests each have their own refresh method.
        /// </summary>
        public void ОбновитьСписки()
        {
            ОбновитьСписокВидовОплат();
        }


        public void ОбновитьСписокВидовОплат()
        {
            // The request names the methods listed in the ВидыОплат string. It is asynchronous,
            // and its result arrives in ОтветНаОбновитьВидыОплат. Unlike the partner request, it
            // is sent even when the id string is empty.
            if ((СписокВидовОплат == null) || (СписокВидовОплат.Count == 0))
            {
                СправочникиWEB<ВидыОплат> AA = new СправочникиWEB<ВидыОплат>();
                AA.ОтветСписок += new СправочникиWEB<ВидыОплат>.СобытиеСписок(ОтветНаОбновитьВидыОплат);
                AA.UpDate(ВидыОплат, "", "");
            }
        }

        /// <summary>
        /// The error text and exchange date are not used; the response replaces the whole list.
        /// </summary>
        void ОтветНаОбновитьВидыОплат(List<ВидыОплат> ответ, string ошибка, string ДатаОбмена = "")
        {
            СписокВидовОплат = new ObservableCollection<ВидыОплат>(ответ);
        }

        private ObservableCollection<Партнеры> списокПартеров;
        [Ignore]
        public ObservableCollection<Партнеры> СписокПартеров
        {
            get
            {
                if (списокПартеров == null)
                    списокПартеров = new ObservableCollection<Партнеры>();
                return списокПартеров;
            }
            set
            {
                списокПартеров = value;
                OnPropertyChanged(nameof(СписокПартеров));
            }
        }

        public void ОбновитьСписокПартнеров()
        {
            if ((СписокПартеров == null) || (СписокПартеров.Count == 0))
            {
                // No request is made when the partner id string is empty.
                if (Партнеры != "")
                {
                    СправочникиWEB<Партнеры> AA = new СправочникиWEB<Партнеры>();
                    AA.ОтветСписок += new СправочникиWEB<Партнеры>.СобытиеСписок(ОтветНаОбновитьПартнеры);
                    AA.UpDate(Партнеры, "", "");
                }
            }
        }

        void ОтветНаОбновитьПартнеры(List<Партнеры> ответ, string ошибка, string ДатаОбмена = "")
        {
            // The conditions are applied only after the list arrives, because they are stored on
            // the partner objects themselves.
            СписокПартеров = new ObservableCollection<Партнеры>(ответ);
            ОбновитьУсловияПартнеров();
        }

        /// <summary>
        /// Each comma-separated piece is split on "#": field 0 is the partner Id and field 1 is the
        /// minimum. For example, "p1#500" sets p1's minimum to utils.TXTЦелое("500"). Ids that are
        /// not in the loaded list are skipped.
        /// </summary>
        public void ОбновитьУсловияПартнеров()
        {
            foreach (string РЕ in УсловияПартнеров.Split(new[] { ",", }, System.StringSplitOptions.None))
            {
                string[] поля = РЕ.Split(new[] { "#", }, System.StringSplitOptions.None);
                Партнеры НайденоПартнер = СписокПартеров.FirstOrDefault(i => i.Id == поля[0]);
                if (НайденоПартнер != null)
                {
                    НайденоПартнер.СуммаМинимальногоЗаказа = utils.TXTЦелое(поля[1]);
                }
            }
        }

        private ObservableCollection<Гости> списокГостей;
        [Ignore]
        public ObservableCollection<Гости> СписокГостей
        {
            get
            {
                if (списокГостей == null)
                    списокГостей = new ObservableCollection<Гости>();
                return списокГостей;
            }
            set
            {
                списокГостей = value;
                OnPropertyChanged(nameof(СписокГостей));
            }
        }

        public void ОбновитьСписокГостей()
        {
            if ((СписокГостей == null) || (СписокГостей.Count == 0))
            {
                СправочникиWEB<Гости> ЗагрузкаГостей = new СправочникиWEB<Гости>();
                ЗагрузкаГостей.ОтветСписок += new СправочникиWEB<Гости>.СобытиеСписок(ОтветНаОбновитьГостей);
                // For an Id of 42 the filter is "МероприятиеИД=42". Outside design mode
                // ",ТолькоЛичные=Да" is appended to it.
                string Вариант = "МероприятиеИД=" + Id;
                if (!evdetro.Models.Стиль.РежимДизайна) Вариант += ",ТолькоЛичные=Да";
                ЗагрузкаГостей.UpDate("", Вариант, "");
            }
        }

        /// <summary>
        /// After the list is replaced, each guest with a non-empty IdParent is linked to the guest
        /// with that Id in the same response. A parent missing from the response leaves Родитель
        /// null.
        /// </summary>
        public void ОтветНаОбновитьГостей(List<Гости> ответ, string ошибка, string ДатаОтветГости)
        {
            СписокГостей = new ObservableCollection<Гости>(ответ);
            //установка родителя
            foreach (Гости Гость in СписокГостей)
            {
                if ((Гость.IdParent != "") && (Гость.IdParent != null))
                {
                    Гость.Родитель = СписокГостей.FirstOrDefault(i => i.Id == Гость.IdParent);
                }
            }
        }
    }
}

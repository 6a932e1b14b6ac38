/*
 * Specializes the shared ticket record for this app. A ticket is linked to an event, and its
 * guests are kept two ways: as an observable collection and as one stored string of guest links
 * joined by "#--#". The getter of СписокГостей rebuilds the collection from that string when the
 * collection is empty. УпаковатьСписокГостей writes the collection back to the string and sets
 * Количество and Сумма from it. Assigning Мероприятие copies the event's Id and price onto the
 * ticket.
 */
using evdetro.Data;
using evdetro.Models;
using static evdetro.Models.Стиль;
using evdetro.Views;
using KlientDB;
using SaleDB.Мероприятия;
using System;
using mod = evdetro.Мероприятия.Data;
using mod_Web = evdetro.Мероприятия.Models;
using Шифрование0;
using SQLite;
using SaleDB.API;
using System.Collections.ObjectModel;
using KlientDB.API;
using Xamarin.Forms;

namespace evdetro.Мероприятия.Data
{
    public class Билеты : SaleDB.Мероприятия.Билеты<Картинка, Цвет, Билеты, Гости>
    {
        /// <summary>
        /// A non-empty link replaces the event with a new one built from that link. A non-empty
        /// date is parsed with DateTime.Parse, which throws on text it cannot read. With an empty
        /// link, the date is written onto whatever event is already set.
        /// </summary>
        public override void УстановитьМероприятие(string ссылка = "", string Дата = "")
        {
            if (ссылка != "")
            {
                Мероприятие = new Мероприятия(ссылка);
            }
            if (Дата != "")
            {
                Мероприятие.Дата = DateTime.Parse(Дата);
            }
        }

        public СтильПлитка СтильПлитки { get { return СтильСервиса.Элемент; } }
        private ObservableCollection<Гости> списокГостей;
        public ObservableCollection<Гости> СписокГостей
        {
            get
            {
                // The collection is rebuilt only while it is empty and the stored string is
                // non-empty. For example, "a#--#b" gives two guests, one per link, and
                // ИзменениеНаименования is called on each. A collection emptied without repacking
                // is filled again from the old string on the next read.
                if (списокГостей == null)
                    списокГостей = new ObservableCollection<Гости>();
                if (списокГостей.Count == 0)
                    if ((СписокГостейИД != "") && (СписокГостейИД != null))
                    {
                        var список = new ObservableCollection<Гости>();
                        foreach (String Идентификато in СписокГостейИД.Split(new[] { "#--#", }, System.StringSplitOptions.None))
                        {
                            Гости группа = new Гости(Идентификато);
                            группа.ИзменениеНаименования();
                            список.Add(группа);
                        }
                        списокГостей = список;
                    }
                return списокГостей;
            }
        }

        /// <summary>
        /// Only raises the notification; the getter decides whether to rebuild.
        /// </summary>
        public void ОбновитьСписокГостей()
        {
            OnPropertyChanged(nameof(СписокГостей));
        }

        /// <summary>
        /// Does the reverse of the getter: the separator goes only between links. Two guests give
        /// "a#--#b" with Количество 2 and Сумма equal to Цена × 2. The stored string only matches
        /// the collection after this runs.
        /// </summary>
        public void УпаковатьСписокГостей()
        {
            СписокГостейИД = "";
            String Разделитель = "";
            foreach (Гости Гость in СписокГостей)
            {
                СписокГостейИД = СписокГостейИД + Разделитель + Гость.ПолучитьСсылку();
                Разделитель = "#--#";
            }
            Количество = СписокГостей.Count;
            Сумма = Цена * Количество;
        }

        /// <summary>
        /// Gives the same sum as packing but leaves Количество and the stored string unchanged.
        /// </summary>
        public void ОбновитьСумму()
        {
            Сумма = Цена * СписокГостей.Count;
            OnPropertyChanged(nameof(Сумма));
        }

        [SQLite.Ignore]
        public DateTime ДатаМероприятия => Мероприятие?.Дата ?? default;
        [SQLite.Ignore]
        public DateTime Время => ДатаМероприятия;

        public Мероприятия Мероприятие
        {
            get
            {
                return мероприятие as Мероприятия;
            }
            // A null value clears the event but keeps the previous МероприятиеИД and Цена. The
            // getter returns null if the base field holds an object of another type.
            set
            {
                мероприятие = value;
                if (value != null)
                {
                    МероприятиеИД = мероприятие.Id;
                    Цена = (мероприятие as Мероприятия).Цена;
                }
                OnPropertyChanged(nameof(Мероприятие));
            }
        }

    }
}

/*
 * Extends the sale library's order-line type with a guest link, a tile style picked by whether the
 * line is a group, and a test for whether two lines can be merged. Setting Гость keeps ГостьИД in
 * step. УстановитьПоле fills the guest or the item from a reference string and ignores other field
 * names.
 */
using Xamarin.Forms;

using evdetro.Data;
using SaleDB;
using SQLite;
using evdetro.Models;
using KlientDB;
using evdetro.Мероприятия.Data;

namespace evdetro.SaleModul.Data
{
    public class ЗаявкиТовары : SaleDB.ЗаявкиТовары
    {

        /// <summary>
        /// Computed for display only, so it is kept out of the SQLite table.
        /// </summary>
        [IgnoreAttribute]
        public СтильПлитка СтильПлитки
        {
            get
            {
                if (ЭтоГруппа) return Стиль.СтильСервиса.Группа;
                else return Стиль.СтильСервиса.Элемент;
            }
        }
        Мероприятия.Data.Гости гость;


        [IgnoreAttribute]
        public Мероприятия.Data.Гости Гость
        {

            get { return гость; }
            // A null guest sets ГостьИД to an empty string, not null, and a change notification is
            // raised in both cases.
            set
            {
                гость = value;
                if (гость != null)
                {
                    ГостьИД = гость.Id;
                }
                else
                {
                    ГостьИД = "";
                }
                OnPropertyChanged("Гость");
            }


        }


        public override void УстановитьПоле(string имяПоля, string значение)
        {
            if (имяПоля == "Гость")
            {
                Гость = new Гости();
                Гость.ЗаполнитьПоСсылке(значение);
                // Needed because the setter copied Id from the still-empty guest, before
                // ЗаполнитьПоСсылке filled it.
                ГостьИД = Гость.Id;

            }
            if (имяПоля == "Номенклатура")
            {
                var Ном = new Справочник();
                Ном.ЗаполнитьПоСсылке(значение);
                // Stores only the id and name of the referenced item, not the object itself.
                Номенклатура = Ном.Id;
                НоменклатураНаименование = Ном.Наименование;
            }

        }
        /// <summary>
        /// Two lines merge only when they share Номенклатура and their guests' parent ids match. A
        /// missing guest or a guest without Родитель counts as an empty string. Example: for the
        /// same item, a line with no guest and a line whose guest has no Родитель compare "" with
        /// "" and return true.
        /// </summary>
        public bool КритерииСвертки(ЗаявкиТовары значение)
        {
            if (Номенклатура != значение.Номенклатура) return false;
            string MainData = "";
            string ШтрихкодТовара = "";
            if (Гость != null && (Гость as evdetro.Мероприятия.Data.Гости).Родитель != null)
            {
                MainData = Гость.IdParent;
            }
            if (значение.Гость != null && (значение.Гость as evdetro.Мероприятия.Data.Гости).Родитель != null)
            {
                ШтрихкодТовара = значение.Гость.IdParent;
            }
            if (MainData == ШтрихкодТовара)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

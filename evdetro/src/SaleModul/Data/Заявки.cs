/*
 * Binds the shared order document to this app's partner, customer, event and payment-kind types.
 * Each reference setter updates the stored Id column and raises a change notification.
 * УстановитьПоле creates and fills one of these references from a text value when a server field
 * is read.
 */
using Xamarin.Forms;


using evdetro.Data;
using SaleDB;
using SQLite;
using evdetro.Models;
using evdetro.Мероприятия.Data;
using ВидыОплат = evdetro.Мероприятия.Data.ВидыОплат;

namespace evdetro.SaleModul.Data
{
    /// <summary>
    /// Order document. The reference properties hold loaded objects and keep the matching stored Id
    /// fields in step; a null reference stores "" as the Id.
    /// </summary>
    public class Заявки : SaleDB.Заявки<ЗаявкиТовары>
    {
        /// <summary>
        /// Loaded event; only МероприятиеИД is stored.
        /// </summary>
        Мероприятия.Data.Мероприятия мероприятие;

        /// <summary>
        /// Ignored by SQLite, so it is not stored as a column.
        /// </summary>
        [IgnoreAttribute]
        public СтильПлитка СтильПлитки { get { return Стиль.СтильСервиса.Элемент; } }

        [IgnoreAttribute]
        public Мероприятия.Data.Мероприятия Мероприятие
        {
            get { return мероприятие; }
            set
            {
                мероприятие = value;
                if (мероприятие != null)
                {
                    МероприятиеИД = мероприятие.Id;
                }
                else
                {
                    МероприятиеИД = "";
                }
                OnPropertyChanged("Мероприятие");
            }
        }

        /// <summary>
        /// Loaded partner; the setter keeps ПартнерИД in step.
        /// </summary>
        evdetro.Data.Партнеры партнер;


        [IgnoreAttribute]
        public evdetro.Data.Партнеры Партнер
        {
            get { return партнер; }
            set
            {
                партнер = value;
                if (партнер != null)
                {
                    ПартнерИД = партнер.Id;
                }
                else
                {
                    ПартнерИД = "";
                }
                OnPropertyChanged("Партнер");
            }
        }

        /// <summary>
        /// Loaded customer; the setter keeps КонтрагентИД in step.
        /// </summary>
        Контрагенты контрагент;
        [IgnoreAttribute]
        public Контрагенты Контрагент
        {
            get { return контрагент; }
            set
            {
                контрагент = value;
                if (контрагент != null)
                {
                    КонтрагентИД = контрагент.Id;
                }
                else
                {
                    КонтрагентИД = "";
                }
                OnPropertyChanged("Контрагент");
            }
        }
        Мероприятия.Data.ВидыОплат видОплаты;
        [IgnoreAttribute]
        public Мероприятия.Data.ВидыОплат ВидОплаты
        {
            get { return видОплаты; }
            set
            {
                видОплаты = value;
                if (видОплаты != null)
                {
                    ВидОплатыИД = видОплаты.Id;
                }
                else
                {
                    ВидОплатыИД = "";
                }
                OnPropertyChanged("ВидОплаты");
            }
        }

        /// <summary>
        /// Fills a reference field from an incoming text reference; unknown field names are
        /// ignored.
        /// </summary>
        public override void УстановитьПоле(string имяПоля, string значение)
        {
            // The checks are separate ifs, but a name matches at most one branch; any other name
            // does nothing.
            if (имяПоля == "Партнер")
            {
                Партнер = new Партнеры();
                Партнер.ЗаполнитьПоСсылке(значение);
                // Copies the Id again after filling, because the setter took it from the object
                // before ЗаполнитьПоСсылке ran.
                ПартнерИД = Партнер.Id;

            }
            if (имяПоля == "Контрагент")
            {
                Контрагент = new Контрагенты();
                Контрагент.ЗаполнитьПоСсылке(значение);
                // Same re-copy as for Партнер, so КонтрагентИД reflects the filled customer.
                КонтрагентИД = Контрагент.Id;
            }

            if (имяПоля == "Мероприятие")
            {
                Мероприятие = new Мероприятия.Data.Мероприятия();
                // Writes through the backing field, so the event for the filled data is not raised
                // again.
                мероприятие.ЗаполнитьПоСсылке(значение);
                // Needed for the same reason: the setter stored the Id of the still-empty object.
                МероприятиеИД = Мероприятие.Id;
            }
            if (имяПоля == "ВидОплаты")
            {
                ВидОплаты = new ВидыОплат();
                // Like the event branch, this fills through the backing field and then copies the
                // Id again.
                видОплаты.ЗаполнитьПоСсылке(значение);
                ВидОплатыИД = ВидОплаты.Id;
            }
        }

    }
}

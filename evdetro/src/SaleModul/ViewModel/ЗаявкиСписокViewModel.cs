/*
 * Lists order documents fetched from the web service, filtered by the event, partner and
 * responsible person set on the view model. Setting Партнер reloads on a background task. Обновить
 * builds a comma-separated key=value condition string and passes it to the web request, whose list
 * arrives in ОтветНаОбновить. Opening a card passes the list's partner and event into the selected
 * order, and both card forms use the same order page.
 */
using evdetro.Models;
using evdetro.SaleModul.Data;
using evdetro.ViewModels;
using KlientDB.API;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Шифрование0.Обработки;

namespace evdetro.SaleModul.ViewModel
{
    public class ЗаявкиСписокViewModel : BaseViewModelСписокСправочник<Заявки>
    {
        private Мероприятия.Data.Мероприятия мероприятие;
        public Thread ОбновлениеДанные;
        private evdetro.Data.Партнеры партнер;

        public Мероприятия.Data.Мероприятия Мероприятие
        {
            get => мероприятие;         
            set
                {
                    мероприятие = value;
                    if (мероприятие != null)
                    {
                        Title = мероприятие.Наименование;
                    }
                }
        }

        public string ОтветственныйИД { get; set; }
         
        public evdetro.Data.Партнеры Партнер
        { 
            get => партнер; 
          
            set 
            {
                // Setting a non-null partner, or any partner once the event is set (the event's
                // orders), starts a reload on a worker thread, so the handlers that follow run off
                // the UI thread.
                SetProperty(ref партнер, value);
                if (партнер != null || мероприятие != null)
                {
                    Task.Run(() =>  { ОбновитьДанные(); });
                }
            }
        }
        public ЗаявкиСписокViewModel()
        {
             ОтветственныйИД = "";
        }       
        
        /// <summary>
        /// When ВнутреннийИсточник is set, the list is only re-announced and no request is made.
        /// </summary>
        public override void Обновить()
        {
            if (ВнутреннийИсточник == true)
            {
                OnPropertyChanged("Список");
                IsBusy = false;
                return;
            }

            СправочникиWEB<Заявки> вебДанные = new();
            вебДанные.ОтветСписок += ОтветНаОбновить;
            // Each filter that is present is appended after point, which is empty before the first
            // term and a comma after it. For example, event E and partner P outside design mode,
            // with no responsible person, give "МероприятиеИД=E,ПартнерИД=P,ТолькоЛичные=Да".
            string условия = "";
            string point = "";
            if (Мероприятие != null)
            {
                условия = "МероприятиеИД=" + Мероприятие.Id;
                point = ",";
            }

            if (Партнер != null)
            {
                условия = условия + point + "ПартнерИД=" + Партнер.Id;
                point = ",";
            }

            // ТолькоЛичные=Да is added whenever ЭтоДизайн is false.
            if (ЭтоДизайн == false)
            {
                условия = условия + point + "ТолькоЛичные=Да";
                point = ",";
            }
            // A null or empty ОтветственныйИД adds no term; the constructor starts it as empty.
            if (ОтветственныйИД != "" && ОтветственныйИД != null)
            {
                условия = условия + point + "ОтветственныйИД=" + ОтветственныйИД;
                point = ",";
            }

            вебДанные.UpDate("", условия);
        }

        /// <summary>
        /// Fills in ВыбранныйЭлемент's phone number from the stored Телефон constant and always
        /// returns true, so creation goes ahead.
        /// </summary>
        public override async Task<bool> ПередСозданием(Заявки объект)
        {
            Models.ConstantSQLite constant = new Models.ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            ВыбранныйЭлемент.НомерТелефона = constant.Получить("Телефон");            
            return true;
        }

        /// <summary>
        /// The order opens with the list's partner and event (its card reads the order's ids afresh).
        /// </summary>
        public override void ОткрытьКарточку()
        {
            ВыбранныйЭлемент.Партнер = Партнер;
            ВыбранныйЭлемент.Мероприятие = Мероприятие;
            base.ОткрытьКарточку();
        }

        /// <summary>
        /// The regular and admin cards open the same order page.
        /// </summary>
        public override ContentPage ПолучитьФормуКарточки()
        {
            return new Мероприятия.View.ОформлениеЗаявкиPage();
        }

        public override ContentPage ПолучитьФормуКарточкиАдмин()
        {
            return new Мероприятия.View.ОформлениеЗаявкиPage();
        }
    }     
}

/*
 * Lists a partner's products and groups and marks each with the quantity already picked into a
 * locally stored order. Setting Партнер starts ОбновитьДанные on a background task; product data
 * then comes either from the internal source or from a web request filtered by partner.
 * ПриОбновленииДанных and ОбновитьПодобрано both read order lines from SQLite under a key built
 * from the partner Id, extended by the event Id when Мероприятие is set. They copy those
 * quantities into Подобрано. Card and cart pages opened from here get the same partner, event,
 * guest and responsible context, and closing them with "Обновить" recomputes the picked
 * quantities.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Шифрование0;
using evdetro.Data;
using evdetro.ViewModels;
using evdetro.SaleModul.Data;
using evdetro.Models;
using evdetro.SaleModul.View;
using KlientDB;
using KlientDB.API;
using SaleDB.API;
using evdetro.Мероприятия.Data;
using ConstantSQLite = evdetro.Models.ConstantSQLite;

namespace evdetro.SaleModul.ViewModel
{
    public class НоменклатураПартнеровСписокViewModel : BaseViewModelСписок0<НоменклатураПартнеров>
    {

        /// <summary>
        /// Passed on to the read-only product card, and not used by this list otherwise.
        /// </summary>
        bool безКорзины;
        public bool БезКорзины
        {
            get
            {
                return безКорзины;
            }
            set
            {
                SetProperty(ref безКорзины, value);
            }
        }

        Гости гость;
        public Thread ОбновлениеДанные;
        /// <summary>
        /// An empty string switches the order-line merges to summing all lines; any other value
        /// reads that guest's lines and overwrites quantities instead.
        /// </summary>
        public string ГостьИД { get; set; }
        public Гости Гость
        {
            get
            {
                return гость;
            }
            set
            {
                SetProperty(ref гость, value);
            }
        }


        public string ОтветственныйИД { get; set; }

        Партнеры партнер;
        public Партнеры Партнер
        {
            get
            {
                return партнер;
            }
            set
            {
                SetProperty(ref партнер, value);
                // Clearing the partner does not reload; only a non-null partner starts a
                // fire-and-forget refresh, so the setter returns before the data arrives.
                if (партнер != null)
                {
                    _ = Task.Run(() =>
                    {
                        ОбновитьДанные();
                    });
                }
            }
        }

        public Мероприятия.Data.Мероприятия Мероприятие { get; set; }



        public decimal СуммаЗаказа
        {
            get
            {
                // Recomputed on every read and only refreshed in the view when ПриОбновленииДанных
                // raises its change notification.
                if (Партнер != null)
                {
                    ЗаявкиТоварыSQLLite<ЗаявкиТовары> заявки = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
                    заявки.идДокумента = Партнер.Id;
                    if (Мероприятие != null)
                    {
                        // The order key is the partner Id followed by the event Id, so one
                        // partner's orders are kept apart per event; the same key is built in
                        // ОбновитьПодобрано and ПриОбновленииДанных.
                        заявки.идДокумента = заявки.идДокумента + Мероприятие.Id;
                    }
                    try
                    {
                        // Any failure reading the stored lines is swallowed and the total falls
                        // through to 0.
                        return new List<ЗаявкиТовары>(заявки.GetItems(null, ГостьИД)).Sum(i => i.Сумма);
                    }
                    catch { }

                }
                return 0;
            }
        }


        public bool ПоказатьЕстьИзменения { get; set; }

        public override void ОткрытьКарточку()
        {
            // A new element opens the editable card with only the event and item; an existing one
            // opens the selector card read-only, with the guest, cart and responsible context
            // copied over.
            if (ВыбранныйЭлемент.ЭтоНовый)
            {
                НоменклатураПартнерКарточкаPage формаНоменклатура = new НоменклатураПартнерКарточкаPage();
                (формаНоменклатура.BindingContext as НоменклатураПартнеровКарточкаViewModel).Мероприятие = Мероприятие;
                (формаНоменклатура.BindingContext as НоменклатураПартнеровКарточкаViewModel).Item = ВыбранныйЭлемент;
                (формаНоменклатура.BindingContext as НоменклатураПартнеровКарточкаViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
                Navigation.PushAsync(формаНоменклатура);
            }
            else
            {
                НоменклатураПартнерКарточкаИзбирательPage форма = new НоменклатураПартнерКарточкаИзбирательPage();
                (форма.BindingContext as НоменклатураПартнеровКарточкаViewModel).Мероприятие = Мероприятие;
                (форма.BindingContext as НоменклатураПартнеровКарточкаViewModel).ТолькоПросмотр = true; 
                (форма.BindingContext as НоменклатураПартнеровКарточкаViewModel).Item = ВыбранныйЭлемент;
                (форма.BindingContext as НоменклатураПартнеровКарточкаViewModel).ГостьИД = ГостьИД;
                (форма.BindingContext as НоменклатураПартнеровКарточкаViewModel).Гость = Гость;
                (форма.BindingContext as НоменклатураПартнеровКарточкаViewModel).БезКорзины = БезКорзины;
                (форма.BindingContext as НоменклатураПартнеровКарточкаViewModel).ОтветственныйИД = ОтветственныйИД;
                (форма.BindingContext as НоменклатураПартнеровКарточкаViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
                Navigation.PushAsync(форма);
            }

        }

        public НоменклатураПартнеровСписокViewModel()
        {
            // Ids start as empty strings rather than null, because the merges compare ГостьИД with
            // "" to choose between summing and guest mode.
            ГостьИД = "";
            ОтветственныйИД = "";
            БезГруппировок = false;
            ТекущаяГруппаИД = "";
            // Stays busy until Обновить or the base response handling clears it.
            IsBusy = true;
            Список = new ObservableRangeCollection<НоменклатураПартнеров>();

        }





        public override void Обновить()
        {
            // With the internal source the list is already filled, so only the binding is notified
            // and the busy flag cleared.
            if (ВнутреннийИсточник)
            {
                OnPropertyChanged("Список");
                IsBusy = false;
            }
            else
            {
                СправочникиWEB<НоменклатураПартнеров> снабжение = new СправочникиWEB<НоменклатураПартнеров>();
                снабжение.ОтветСписок += ОтветНаОбновить;
                // Requires a partner; the filter is sent as comma-separated pairs, e.g.
                // "ПартнерыИД=<id>,ТолькоГруппы=Да" when only groups are wanted, and the reply
                // comes back through ОтветНаОбновить.
                string param = "ПартнерыИД=" + Партнер.Id;
                if (ТолькоГруппы) { param += ",ТолькоГруппы=Да"; }
                снабжение.UpDate("", param, ВерсияДанных);

            }


        }
        public void ОбновитьПодобрано()
        {

            ЗаявкиТоварыSQLLite<ЗаявкиТовары> заявки = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
            заявки.идДокумента = Партнер.Id;
            if (Мероприятие != null)
            {
                заявки.идДокумента = заявки.идДокумента + Мероприятие.Id;
            }
            // Every non-zero quantity is reset first, so products that have left the order drop
            // back to 0; the filter is materialised before the loop changes the values it tests.
            foreach (НоменклатураПартнеров i in new List<НоменклатураПартнеров>(СписокБазовый.Where(i => i.Подобрано != 0)))
            {
                i.Подобрано = 0;
            }
            if (ГостьИД == "")
            {
                // Without a guest, all lines for a product add up: lines of 2 and 3 give Подобрано
                // 5. Lines whose product is not in the list are skipped.
                List<ЗаявкиТовары> пРы = new List<ЗаявкиТовары>(заявки.GetItems(null, ""));
                foreach (ЗаявкиТовары пр in пРы)
                {
                    var НПв = СписокБазовый.FirstOrDefault(i => i.Id == пр.Номенклатура);
                    if (НПв != null)
                    {
                        НПв.Подобрано = НПв.Подобрано + пр.Количество;
                    }
                }
            }
            else
            {
                // With a guest, each line overwrites the quantity, so for lines of 2 then 3 the
                // product shows 3, not 5.
                List<ЗаявкиТовары> пРы = new List<ЗаявкиТовары>(заявки.GetItems(null, ГостьИД));
                foreach (ЗаявкиТовары пр in пРы)
                {
                    var НПв = СписокБазовый.FirstOrDefault(i => i.Id == пр.Номенклатура);
                    if (НПв != null)
                    {
                        НПв.Подобрано = пр.Количество;
                    }
                }
            }
        }

        public override void ПриОбновленииДанных(List<НоменклатураПартнеров> ответ, string ошибка)
        {
            if (ответ != null)
            {

                // Unlike ОбновитьПодобрано, nothing is reset here: in summing mode the stored
                // quantities are added to whatever Подобрано the fresh items arrived with.
                ЗаявкиТоварыSQLLite<ЗаявкиТовары> заявки = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
                заявки.идДокумента = Партнер.Id;
                if (Мероприятие != null)
                {
                    заявки.идДокумента = заявки.идДокумента + Мероприятие.Id;
                }
                if (ГостьИД == "")
                {
                    List<ЗаявкиТовары> пРы = new List<ЗаявкиТовары>(заявки.GetItems(null, ""));
                    foreach (ЗаявкиТовары пр in пРы)
                    {
                        var НП = ответ.FirstOrDefault(i => i.Id == пр.Номенклатура);
                        if (НП != null)
                        {
                            НП.Подобрано = НП.Подобрано + пр.Количество;
                        }
                    }
                }
                else
                {
                    List<ЗаявкиТовары> пРы = new List<ЗаявкиТовары>(заявки.GetItems(null, ГостьИД));
                    foreach (ЗаявкиТовары пр in пРы)
                    {
                        var НП = ответ.FirstOrDefault(i => i.Id == пр.Номенклатура);
                        if (НП != null)
                        {
                            НП.Подобрано = пр.Количество;
                        }
                    }
                }
                // Each received item is linked to the current partner object.
                foreach (var i in ответ)
                {
                    i.Партнер = Партнер;
                }
            }

            // Raised even when the response is null, so the order total and the guest request
            // still run after a failed load.
            OnPropertyChanged("СуммаЗаказа"); ;


            if (Мероприятие != null)
            {
                ПолучитьГостей();
            }

        }

        public void ПолучитьГостей()
        {
            KlientDB.API.СправочникиWEB<evdetro.Мероприятия.Data.Гости> прокси = new KlientDB.API.СправочникиWEB<Мероприятия.Data.Гости>();
            прокси.ОтветСписок += ОтветНаОбновитьГостей;
            // Requires Мероприятие; outside design mode the request adds ",ТолькоЛичные=Да", and
            // the empty version argument asks for the full list.
            string param = "МероприятиеИД=" + Мероприятие.Id;
            if (!ЭтоДизайн)
            {
                param += ",ТолькоЛичные=Да";
            }
            прокси.UpDate("", param, "");
        }

        public void ОтветНаОбновитьГостей(List<evdetro.Мероприятия.Data.Гости> ответ, string ошибка, string ДатаОтветГости)
        {
            if (Мероприятие != null)
            {
                // The guest list is replaced as a whole rather than merged, and is dropped when
                // the event has been cleared before the reply arrives.
                Мероприятие.СписокГостей = new ObservableCollection<Мероприятия.Data.Гости>(ответ);
            }
        }


        /// <summary>
        /// The base list's "Создать" makes the new product or group; it is created in the current
        /// group, bound to the current partner, and opened in the editable card.
        /// </summary>
        public override async Task<bool> ПередСозданием(НоменклатураПартнеров объект)
        {
            // Placing the object under ТекущаяГруппа and setting ПартнерыИД ties it to this list's
            // filter; returning true lets creation go on.
            объект.Родитель = ТекущаяГруппа;
            объект.ПартнерыИД = Партнер.Id;
            return true;
        }

        public override void Действие(object параметр)
        {
            if (параметр as string == "Обновить")
            {
                IsBusy = true;
                // Change is raised explicitly for IsBusy.
                OnPropertyChanged("IsBusy");
            }
            if (параметр as string == "ОткрытьКорзину")
            {
                IsBusy = true;
                // With no event, the buyer's cart page opens; with an event, the event cart page
                // opens. Both get the same context and report back through OnЗакрытиеКарточки.
                if (Мероприятие == null)
                {
                    КорзинаПокупокПокупательPage форма = new КорзинаПокупокПокупательPage();
                    (форма.BindingContext as КорзинаПокупокViewModel).Мероприятие = Мероприятие;
                    (форма.BindingContext as КорзинаПокупокViewModel).ОтветственныйИД = ОтветственныйИД;
                    (форма.BindingContext as КорзинаПокупокViewModel).ГостьИД = ГостьИД;
                    (форма.BindingContext as КорзинаПокупокViewModel).Гость = Гость;
                    (форма.BindingContext as КорзинаПокупокViewModel).Партнер = Партнер;
                    (форма.BindingContext as КорзинаПокупокViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
                    Navigation.PushAsync(форма);
                }
                else
                {
                    КорзинаПокупокPage форма = new КорзинаПокупокPage();
                    (форма.BindingContext as КорзинаПокупокViewModel).Мероприятие = Мероприятие;
                    (форма.BindingContext as КорзинаПокупокViewModel).ОтветственныйИД = ОтветственныйИД;
                    (форма.BindingContext as КорзинаПокупокViewModel).ГостьИД = ГостьИД;
                    (форма.BindingContext as КорзинаПокупокViewModel).Гость = Гость;
                    (форма.BindingContext as КорзинаПокупокViewModel).Партнер = Партнер;
                    (форма.BindingContext as КорзинаПокупокViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
                    Navigation.PushAsync(форма);
                }

             }

        }

        public override void OnЗакрытиеКарточки(string ответ, string ошибка)
        {
            // Base handling runs first; only an "Обновить" reply then re-reads the stored order
            // lines into Подобрано, without reloading products.
            base.OnЗакрытиеКарточки(ответ, ошибка);
            if(ответ =="Обновить")
            {
                ОбновитьПодобрано();
            }
        }


        public override ContentPage ПолучитьФормуКарточки()
        {
            // The selector card is the form the base list uses for its items.
            return new НоменклатураПартнерКарточкаИзбирательPage();
        }




    }



}

/*
 * Runs the data exchange screen. Each command starts a load through one of the SQLite-backed
 * directory classes, and the Ответ callbacks chain further loads one after another. A callback
 * treats a null or empty ошибка as success: most of them store the current time under a date key,
 * start the next load and update CтатусОбновления. On an error it clears ActiveOtchet, which ends
 * the chain. ActiveOtchet is the shared busy flag that most start methods check, so a second chain
 * does not begin while one runs. After every step ОбновитьДаты rereads the stored dates, and the
 * step's result is passed on to subscribers of Ответ.
 */
using evdetro.Models;
using evdetro.ViewModels;
using KlientDB.API;
using SaleDB.API;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.SaleModul.ViewModel
{
    public class ОбменViewModel : BaseViewModel
    {
        public Models.Стиль СтильДанные
        {
            get { return Models.Стиль.СтильСервиса; }
        }
        /// <summary>
        /// Raised after every step of every chain, whether it succeeded or failed, with that step's
        /// данные and ошибка, so a subscriber gets several calls per chain.
        /// </summary>
        public event Шифрование0.Событие Ответ;
        string датаОбмена;
        /// <summary>
        /// Clears the status text and loads the stored dates so the screen shows them before any
        /// exchange.
        /// </summary>
        public ОбменViewModel()
        {
            CтатусОбновления = "";
            ОбновитьДаты();
        }
        /// <summary>
        /// Rereads the six stored exchange dates by key; the last key is nameof(ДатаОбмена), that
        /// is "ДатаОбмена". The five per-directory properties are plain auto-properties, so their
        /// change notices are raised by hand below, while ДатаОбмена notifies through SetProperty
        /// in its own setter.
        /// </summary>
        void ОбновитьДаты()
        {
            ДатаОбменаКонтрагенты = KlientDB.API.ConstantSQLite.
             ПолучитьДанные("ДатаОбменаКонтрагенты");
            ДатаОбменаНоменклатура = KlientDB.API.ConstantSQLite.
             ПолучитьДанные("ДатаОбменаНоменклатура");
            ДатаОбменаДолги = KlientDB.API.ConstantSQLite.
              ПолучитьДанные("ДатаОбменаДолги");
            ДатаОбменаЦены = KlientDB.API.ConstantSQLite.
              ПолучитьДанные("ДатаОбменаЦены");
            ДатаОбменаОстатки = KlientDB.API.ConstantSQLite.
             ПолучитьДанные("ДатаОбменаОстатки");
            ДатаОбмена = KlientDB.API.ConstantSQLite.
             ПолучитьДанные(nameof(ДатаОбмена));

            OnPropertyChanged("ДатаОбменаКонтрагенты");
            OnPropertyChanged("ДатаОбменаНоменклатура");
            OnPropertyChanged("ДатаОбменаДолги");
            OnPropertyChanged("ДатаОбменаЦены");
            OnPropertyChanged("ДатаОбменаОстатки");

        }
        public string ДатаОбмена
        {
            get { return датаОбмена; }
            set { SetProperty(ref датаОбмена, value); }
        }
        public string ДатаОбменаКонтрагенты { get; set; }
        public string ДатаОбменаНоменклатура { get; set; }
        public string ДатаОбменаДолги { get; set; }
        public string ДатаОбменаЦены { get; set; }
        public string ДатаОбменаОстатки { get; set; }
        string cтатусОбновления;
        public string CтатусОбновления
        {
            get { return cтатусОбновления; }
            set { SetProperty(ref cтатусОбновления, value); }
        }
        bool activeOtchet;
        /// <summary>
        /// Set true when a chain starts and set false by the step that ends it or by any step that
        /// fails.
        /// </summary>
        public bool ActiveOtchet
        {
            get { return activeOtchet; }
            set { SetProperty(ref activeOtchet, value); }
        }
        /// <summary>
        /// Each command is created on first access and cached in its field, so every read of the
        /// property returns the same instance.
        /// </summary>
        Command onUpData;
        public System.Windows.Input.ICommand UpData
        {
            get
            {
                return onUpData ?? (onUpData = new Command(Обновить));
            }
        }
        Command onUpDataKontr;
        public System.Windows.Input.ICommand OnUpDataKontr
        {
            get
            {
                return onUpDataKontr ?? (onUpDataKontr = new Command(ОбновитьКонтрагентов));
            }
        }

        Command onUpDataNom;
        public System.Windows.Input.ICommand OnUpDataNom
        {
            get
            {
                return onUpDataNom ?? (onUpDataNom = new Command(ОбновитьНоменклатуру));
            }
        }
        Command onUpDataDolg;
        public System.Windows.Input.ICommand OnUpDataDolg
        {
            get
            {
                return onUpDataDolg ?? (onUpDataDolg = new Command(ОбновитьДолги));
            }
        }
        Command onUpDataPrice;
        public System.Windows.Input.ICommand OnUpDataPrice
        {
            get
            {
                return onUpDataPrice ?? (onUpDataPrice = new Command(ОбновитьЦены));
            }
        }
        Command onUpDataOst;
        public System.Windows.Input.ICommand OnUpDataOst
        {
            get
            {
                return onUpDataOst ?? (onUpDataOst = new Command(ОбновитьОстатки));
            }
        }

        Command onClose;
        public System.Windows.Input.ICommand OnClose
        {
            get
            {
                return onClose ?? (onClose = new Command(ЗакрытьФорму));
            }
        }
        public void ЗакрытьФорму()
        {
            Navigation.PopAsync();
        }
        /// <summary>
        /// Full exchange: contractors, then price types, debts, nomenclature, stock, prices,
        /// settings and units, through Контр2_Ответ, ТипЦен2_Ответ, Долги2_Ответ, Ном_Ответ,
        /// Ост_Ответ, Цены_Ответ, Конст_Ответ and Ед_Ответ. Of these, only Ед_Ответ ends the chain
        /// with success and saves ДатаОбмена.
        /// </summary>
        public void Обновить()
        {
            if (ActiveOtchet)
                return;
            КонтрагентыSQLLite контр = new КонтрагентыSQLLite();
            контр.Ответ += Контр2_Ответ;
            CтатусОбновления = "Идет загрузка справочника Контрагентов";
            контр.UpDate();
            ActiveOtchet = true;
        }
        /// <summary>
        /// Contractors and then debts: Контр_Ответ starts the debt load, and Долги_Ответ3_таблчасти
        /// clears ActiveOtchet when it finishes.
        /// </summary>
        public void ОбновитьКонтрагентов()
        {
            if (ActiveOtchet)
                return;
            КонтрагентыSQLLite контр = new КонтрагентыSQLLite();
            контр.Ответ += Контр_Ответ;
            CтатусОбновления = "Идет загрузка справочника Контрагентов";
            контр.UpDate();
            ActiveOtchet = true;
        }


        /// <summary>
        /// Nomenclature, then units, then stock, through Ном2_Ответ, Ед2_Ответ and Ост2_Ответ; the
        /// last of these stores the stock date and clears ActiveOtchet.
        /// </summary>
        public void ОбновитьНоменклатуру()
        {
            if (ActiveOtchet)
                return;
            НоменклатураSQLLite ном = new НоменклатураSQLLite();
            ном.Ответ += Ном2_Ответ;
            ном.UpDate();
            CтатусОбновления = "Идет загрузка справочника Номенклатуры";
            ActiveOtchet = true;
        }
        /// <summary>
        /// Debts alone, ended by Долги_Ответ3_таблчасти. Unlike the other start methods, it does
        /// not check ActiveOtchet first.
        /// </summary>
        public void ОбновитьДолги()
        {
            ДолгиSQLLite долги = new ДолгиSQLLite();
            CтатусОбновления = "Идет загрузка данных по долгам";
            долги.Ответ += Долги_Ответ3_таблчасти;
            долги.UpDate();
            ActiveOtchet = true;
        }
        /// <summary>
        /// Stock alone; Ост2_Ответ stores the date and ends the chain.
        /// </summary>
        public void ОбновитьОстатки()
        {
            if (ActiveOtchet)
                return;
            ОстаткиНоменклатурыSQLite ost = new ОстаткиНоменклатурыSQLite();
            ost.Ответ += Ост2_Ответ;
            ost.UpDate();
            ActiveOtchet = true;
            CтатусОбновления = "Идет загрузка остатков номенклатуры.";
        }
        /// <summary>
        /// Price types, then prices, settings and units, through ТипЦен2_ОтветЗагрузкиТипЦен,
        /// Цены_Ответ, Конст_Ответ and Ед_Ответ. This command therefore also finishes by saving
        /// ДатаОбмена, as the full exchange does.
        /// </summary>
        public void ОбновитьЦены()
        {
            if (ActiveOtchet)
                return;
            ТипыЦенSQLLite типцен = new ТипыЦенSQLLite();
            CтатусОбновления = "Идет загрузка справочника Типы цен";
            типцен.Ответ += ТипЦен2_ОтветЗагрузкиТипЦен;
            типцен.UpDate();
            ActiveOtchet = true;
        }
        /// <summary>
        /// Nomenclature step of the ОбновитьНоменклатуру chain: on success it stores the
        /// nomenclature date and starts the units load, which Ед2_Ответ answers.
        /// </summary>
        void Ном2_Ответ(string данные, string ошибка)
        {
            // Success means ошибка is null or empty; any other text, even whitespace, counts as a
            // failure, and the chain stops here.
            if (ошибка == null || ошибка == "")
            {
                KlientDB.API.ConstantSQLite.УстановитьДанные(
                    "ДатаОбменаНоменклатура", DateTime.Now.ToString());
                ЕдиницыSQLLite ед = new ЕдиницыSQLLite();
                ед.Ответ += Ед2_Ответ;
                ед.UpDate();
                CтатусОбновления = "Идет загрузка справочника единиц!!!";
            }
            else
            {
                ActiveOtchet = false;
            }

            // Runs on both branches, so the screen's dates refresh even after a failure; the
            // step's result is forwarded only after that.
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);
        }
        /// <summary>
        /// Contractors step of the ОбновитьКонтрагентов chain: the contractor date is stored after
        /// the debt load has already been started.
        /// </summary>
        void Контр_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                ДолгиSQLLite долги = new ДолгиSQLLite();
                CтатусОбновления = "Идет загрузка долгов";
                долги.Ответ += Долги_Ответ3_таблчасти;
                долги.UpDate();
                KlientDB.API.ConstantSQLite.УстановитьДанные(
             "ДатаОбменаКонтрагенты",
             DateTime.Now.ToString());
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);
        }
        /// <summary>
        /// Last step of both debt-only paths, ОбновитьКонтрагентов and ОбновитьДолги; it clears
        /// ActiveOtchet on either branch.
        /// </summary>
        void Долги_Ответ3_таблчасти(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                KlientDB.API.ConstantSQLite.УстановитьДанные(
                    "ДатаОбменаДолги",
                    DateTime.Now.ToString());
                CтатусОбновления = "Загрузка данных по долгам завершена";
                ActiveOtchet = false;
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);
        }
        /// <summary>
        /// First callback of the full exchange: stores the contractor date and starts the price
        /// types load.
        /// </summary>
        void Контр2_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                ТипыЦенSQLLite типцен = new ТипыЦенSQLLite();
                KlientDB.API.ConstantSQLite.УстановитьДанные(
            "ДатаОбменаКонтрагенты",
           DateTime.Now.ToString());
                CтатусОбновления = "Идет загрузка справочника Типы цен";
                типцен.Ответ += ТипЦен2_Ответ;
                типцен.UpDate();
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);
        }
        /// <summary>
        /// Price types step of the full exchange; it stores no date of its own and continues with
        /// debts through Долги2_Ответ.
        /// </summary>
        void ТипЦен2_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                ДолгиSQLLite долги = new ДолгиSQLLite();
                CтатусОбновления = "Идет загрузка данных по долгам";
                долги.Ответ += Долги2_Ответ;
                долги.UpDate();
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);

        }
        /// <summary>
        /// Stores the debts date and starts nomenclature, which Ном_Ответ answers.
        /// </summary>
        void Долги2_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                KlientDB.API.ConstantSQLite.УстановитьДанные(
         "ДатаОбменаДолги",
        DateTime.Now.ToString());
                НоменклатураSQLLite ном = new НоменклатураSQLLite();
                ном.Ответ += Ном_Ответ;
                ном.UpDate();
                CтатусОбновления = "Идет загрузка справочника Номенклатуры";
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);

        }
        /// <summary>
        /// Stores the nomenclature date and starts stock with Ост_Ответ, which carries on to
        /// prices, unlike Ост2_Ответ, which ends the shorter chains.
        /// </summary>
        void Ном_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                KlientDB.API.ConstantSQLite.УстановитьДанные(
                     "ДатаОбменаНоменклатура",
                     DateTime.Now.ToString());
                ОстаткиНоменклатурыSQLite ост = new ОстаткиНоменклатурыSQLite();
                ост.Ответ += Ост_Ответ;
                ост.UpDate();
                CтатусОбновления = "Идет загрузка остатков номенклатуры.";
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);

        }
        /// <summary>
        /// Ends the stock-only and nomenclature chains. Only this callback puts the error text into
        /// CтатусОбновления; elsewhere a failure leaves the last progress message on screen.
        /// </summary>
        void Ост2_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                CтатусОбновления = "Остатки товаров обновлены";
                KlientDB.API.ConstantSQLite.УстановитьДанные(
            "ДатаОбменаОстатки",
           DateTime.Now.ToString());
                ActiveOtchet = false;
            }
            else
            {
                CтатусОбновления = ошибка;
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);

        }
        /// <summary>
        /// Saves no date of its own; Цены_Ответ saves the prices' date.
        /// </summary>
        void ТипЦен2_ОтветЗагрузкиТипЦен(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                ЦеныSQLLite цены = new ЦеныSQLLite();
                цены.Ответ += Цены_Ответ;
                цены.UpDate();
                CтатусОбновления = "Идет загрузка цен.";
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);

        }
        /// <summary>
        /// Stores the stock date and starts the prices load; its answer, Цены_Ответ, is shared with
        /// the prices command.
        /// </summary>
        void Ост_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                KlientDB.API.ConstantSQLite.УстановитьДанные(
                    "ДатаОбменаОстатки", DateTime.Now.ToString());
                ЦеныSQLLite цены = new ЦеныSQLLite();
                цены.Ответ += Цены_Ответ;
                цены.UpDate();
                CтатусОбновления = "Идет загрузка цен.";
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);
        }
        /// <summary>
        /// Shared by the full exchange and the prices chain: it stores the prices date and then
        /// loads settings through Models.ConstantSQLite, a different class from the
        /// KlientDB.API.ConstantSQLite used for the dates.
        /// </summary>
        void Цены_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                KlientDB.API.ConstantSQLite.УстановитьДанные(
                    "ДатаОбменаЦены", DateTime.Now.ToString());
                Models.ConstantSQLite конст = new Models.ConstantSQLite();
                конст.Ответ += Конст_Ответ;
                конст.UpDate();
                CтатусОбновления = "Идет загрузка настроек";
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);
        }
        /// <summary>
        /// Settings step: starts the units load, answered by Ед_Ответ; no date is stored here.
        /// </summary>
        void Конст_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                ЕдиницыSQLLite ед = new ЕдиницыSQLLite();
                ед.Ответ += Ед_Ответ;
                ед.UpDate();
                CтатусОбновления = "Идет загрузка справочника единиц!!!";
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);
        }
        /// <summary>
        /// Units step of the nomenclature chain: continues with stock, which Ост2_Ответ answers.
        /// </summary>
        void Ед2_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                ОстаткиНоменклатурыSQLite ост = new ОстаткиНоменклатурыSQLite();
                ост.Ответ += Ост2_Ответ;
                ост.UpDate();
                CтатусОбновления = "Идет загрузка остатков номенклатуры.";
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)
                Ответ(данные, ошибка);
        }
        /// <summary>
        /// End of the full and price chains: clears ActiveOtchet, saves the current time as
        /// ДатаОбмена through Models.ConstantSQLite.SaveItem, and reads it back into the property,
        /// whose setter notifies the view.
        /// </summary>
        void Ед_Ответ(string данные, string ошибка)
        {
            if (ошибка == null || ошибка == "")
            {
                CтатусОбновления = "Загрузка завершена!!!";
                ActiveOtchet = false;
                Models.ConstantSQLite с = new Models.ConstantSQLite();
                с.SaveItem(nameof(ДатаОбмена), DateTime.Now.ToString());
                ДатаОбмена = с.Получить(nameof(ДатаОбмена), null);
            }
            else
            {
                ActiveOtchet = false;
            }
            ОбновитьДаты();
            if (Ответ != null)

                Ответ(данные, ошибка);

        }
    }
}

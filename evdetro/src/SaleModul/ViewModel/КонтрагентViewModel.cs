/*
 * Shows one counterparty's card. Its details are read straight from the selected
 * SaleDB.Контрагенты record on each get. Its debt totals are looked up in local storage when the
 * record is assigned, and kept in backing fields together with ready-made captions. Commands open
 * the debt or movement report or the request journal for this counterparty, and each does nothing
 * while IsBusy is set. SelectItem must be assigned before the debt values or the commands carry
 * meaningful data.
 */
using evdetro.Models;
using evdetro.SaleModul.View;
using evdetro.SaleModul.ViewModel;
using SaleDB.API;
using System;
using Xamarin.Forms;

namespace evdetro.SaleModul.ViewModel
{
    public class КонтрагентViewModel : evdetro.ViewModels.BaseViewModel
    {

        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }
        private SaleDB.Контрагенты selectItem;
        /// <summary>
        /// Assigning a counterparty reads its debt row by Id, and the stored sums are negated for
        /// display, so a stored Сумма of -1500 shows as a debt of 1500. When no debt row exists,
        /// both debt values keep whatever they held before.
        /// </summary>
        public SaleDB.Контрагенты SelectItem
        {
            get
            {
                return this.selectItem;
            }
            set
            {
                SetProperty(ref this.selectItem, value);
                var дал = new ДолгиSQLLite().GetItem(selectItem.Id);
                if (дал!=null)
                {
                    СуммаДолга = -дал.Сумма;
                    СуммаСрочногоДолга = -дал.СуммаСрочная;
                }
                // Only Наименование and ТипЦены are announced here; the other detail properties
                // are computed from SelectItem whenever the view reads them.
                OnPropertyChanged("Наименование");
                OnPropertyChanged("ТипЦены");
            }
        }

        public string Наименование
        {
            get
            {
                if (SelectItem == null) return "";
                return SelectItem.Наименование;
            }
        }
        public string Телефоны
        {
            get
            {
                if (SelectItem == null) return "";
                return SelectItem.Телефоны;
            }
        }
        public string Адрес
        {
            get
            {
                if (SelectItem == null) return "";
                return SelectItem.Адрес;
            }
        }
        public string ИНН
        {
            get
            {
                if (SelectItem == null) return "";
                return SelectItem.ИНН;
            }
        }
        public string КПП
        {
            get
            {
                if (SelectItem == null) return "";
                return SelectItem.КПП;
            }
        }
        public int Глубина
        {
            get
            {
                if (SelectItem == null) return 0;
                return SelectItem.Глубина;
            }
        }
        public int Количество
        {
            get
            {
                if (SelectItem == null) return 0;
                return SelectItem.КоличествоФактур;
            }
        }
        public decimal ЛимитСуммаДолга
        {
            get
            {
                if (SelectItem == null) return 0;
                return SelectItem.ЛимитСуммаДолга;
            }
        }

        /// <summary>
        /// Resolves the price type's display name through ТипыЦенSQLLite on every read. An empty
        /// type id returns "" without a query, and an id with no matching row also gives "".
        /// </summary>
        public string ТипЦены
        {
            get
            {
                if (SelectItem == null) return "";
                if (SelectItem.ТипЦеныИД == "") return "";
                ТипыЦенSQLLite ТипЦены = new ТипыЦенSQLLite();
                var ТипЦ = ТипЦены.GetItem(SelectItem.ТипЦеныИД);
                if (ТипЦ != null)
                    return ТипЦ.Наименование;
                else
                    return "";
            }
        }
        private decimal суммаДолга;
        /// <summary>
        /// Setting the number also refreshes its caption, so the two always change together.
        /// </summary>
        public decimal СуммаДолга
        {
            get
            {
                return суммаДолга;
            }
            set
            {
                SetProperty(ref суммаДолга, value);
                СуммаДолгаСтрока = суммаДолга.ToString();
            }
        }

        private string cуммаДолгаСтрока;
        /// <summary>
        /// The setter puts the label in front of whatever it receives, so it expects the bare
        /// number: 1500 becomes "Сумма долга: 1500", and a text that already has the label would
        /// get it twice. decimal.ToString follows the current culture for the decimal separator.
        /// </summary>
        public string СуммаДолгаСтрока
        {
            get
            {
                return cуммаДолгаСтрока;
            }
            set
            {
                SetProperty(ref cуммаДолгаСтрока, "Сумма долга: " + value);
            }
        }


        public decimal Скидка
        {
            get
            {
                if (SelectItem == null) return 0;
                return SelectItem.Скидка;
            }

        }
        private decimal суммаСрочногоДолга;
        public decimal СуммаСрочногоДолга
        {
            get
            {
                return суммаСрочногоДолга;
            }
            set
            {
                СуммаСрочногоДолгаСтрока = "Сумма срочного долга: 0";
                SetProperty(ref суммаСрочногоДолга, value);
                // The caption ends up as the label followed by the new value, for example 200
                // gives "Сумма срочного долга: 200", replacing the text set two lines above.
                СуммаСрочногоДолгаСтрока = суммаСрочногоДолга.ToString();
            }
        }
        private string суммаСрочногоДолгаСтрока;
        /// <summary>
        /// Like СуммаДолгаСтрока, the setter adds the label itself, so callers pass only the
        /// number.
        /// </summary>
        public string СуммаСрочногоДолгаСтрока
        {
            get
            {
                return суммаСрочногоДолгаСтрока;
            }
            set
            {
                SetProperty(ref суммаСрочногоДолгаСтрока, "Сумма срочного долга: " + value);
            }
        }

    

        /// <summary>
        /// Each command is created on first read and then cached, so bindings that read the
        /// property again get the same instance.
        /// </summary>
        private Command onClicDolgi;
        public System.Windows.Input.ICommand OnClicDolgi
        {
            get
            {
                if (onClicDolgi == null)
                    onClicDolgi = new Command(ОткрытьОтчетДолги);
                return onClicDolgi;
            }
        }
        private Command onClicMoves;
        public System.Windows.Input.ICommand OnClicMoves
        {
            get
            {
                if (onClicMoves == null)
                    onClicMoves = new Command(ОткрытьОтчетДввижения);
                return onClicMoves;
            }
        }
        private Command onClicZayvka;
        public System.Windows.Input.ICommand OnClicZayvka
        {
            get
            {
                if (onClicZayvka == null)
                    onClicZayvka = new Command(СоздатьЗавку);
                return onClicZayvka;
            }
        }
        private Command onClicVozvrat;
        public System.Windows.Input.ICommand OnClicVozvrat
        {
            get
            {
                if (onClicVozvrat == null)
                    onClicVozvrat = new Command(СоздатьВозврат);
                return onClicVozvrat;
            }
        }
        /// <summary>
        /// Ignores the tap while IsBusy; otherwise it opens OtchetPage for this counterparty with
        /// the report kind "Долги". The movements command passes "Движения" to the same page.
        /// </summary>
        private void ОткрытьОтчетДолги()
        {
            if (IsBusy)
                return;
            OtchetPage newPage = new OtchetPage(SelectItem, "Долги");
            Navigation.PushAsync(newPage);
        }
        private void ОткрытьОтчетДввижения()
        {
            if (IsBusy)
                return;
            OtchetPage newPage = new OtchetPage(SelectItem, "Движения");
            Navigation.PushAsync(newPage);
        }
        /// <summary>
        /// Opens the request journal for this counterparty with mode 0; СоздатьВозврат opens the
        /// same page with 1.
        /// </summary>
        private async void СоздатьЗавку()
        {
            if (IsBusy)
                return;
            ЖурналЗаявокPage newPage = new ЖурналЗаявокPage(0, selectItem);
           await Navigation.PushAsync(newPage);
        }


        private async void СоздатьВозврат()
        {
            if (IsBusy)
                return;
            ЖурналЗаявокPage newPage = new ЖурналЗаявокPage(1, selectItem);
           await Navigation.PushAsync(newPage);
        }
    }

}

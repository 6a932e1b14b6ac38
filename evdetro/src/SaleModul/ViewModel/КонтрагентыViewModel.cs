/*
 * Browses counterparties either as a tree of groups or as a flat list, with an optional text
 * filter. Picking a counterparty opens its card; in selection mode it is handed to the
 * OnСобытиеВыбор subscriber instead and the modal page closes. ТекущаяГруппа is the hub: setting
 * it updates the header, stores the group's Id under a constant key so the next instance reopens
 * at that group, and reloads Items through ОбновитьСписок. Changing the filter text also reloads
 * the list, while the flat-mode flag relies on the command that toggles it to do the reload.
 */
using KlientDB.API;
using SaleDB;
using SaleDB.API;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using evdetro.Models;
using evdetro.SaleModul.View;

namespace evdetro.SaleModul.ViewModel
{
    public class КонтрагентыViewModel : evdetro.ViewModels.BaseViewModel
    {
        public ObservableCollection<Контрагенты> items;
        Контрагенты selectItem;
        public event СобытиеВыборКонтрагента OnСобытиеВыбор;
        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }
        public ObservableCollection<Контрагенты> Items
        {
            get
            {
                return items;
            }
            set
            {
                SetProperty(ref items, value);
            }
        }
        public string IDГруппы { get; set; }
        /// <summary>
        /// Tapping a row routes by its kind. A counterparty opens its card, or in selection mode is
        /// reported and the modal closes. A group becomes the current group, which reloads the
        /// list.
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
                if (selectItem != null)
                {
                    if (!selectItem.ЭтоГруппа)
                    {
                        if (РежимВыбора)
                        {
                            OnСобытиеВыбор.Invoke(selectItem);
                            Navigation.PopModalAsync();
                            // Returning here skips the reset at the end, so in selection mode the
                            // chosen counterparty stays in SelectItem.
                            return;
                        }
                        КонтрагентPage newPage = new КонтрагентPage(SelectItem);
                        Navigation.PushAsync(newPage);
                    }
                    else
                    {
                        ТекущаяГруппа = selectItem;
                    }


                }
                // Clearing the selection after handling it lets the same row be tapped again and
                // run the setter once more.
                SetProperty(ref this.selectItem, null);
            }
        }

        public bool режимВыбора;
        public bool РежимВыбора
        {
            get
            {
                return режимВыбора;
            }
            set
            {
                SetProperty(ref режимВыбора, value);
            }
        }
        Контрагенты текущаяГруппа;
        /// <summary>
        /// A null group means the root: the header is hidden and an empty id is stored. A record
        /// that is not a group is kept as current without touching the header or the stored id.
        /// Every assignment, including these, ends with a reload.
        /// </summary>
        public Контрагенты ТекущаяГруппа
        {
            get
            {
                return текущаяГруппа;
            }
            set
            {
                SetProperty(ref текущаяГруппа, value);
                if (текущаяГруппа == null)
                {
                    SelectItemName = "";
                    ВидимостьГруппы = false;
                    // The constructor reads this key back, so the browser reopens at the last
                    // group shown.
                    KlientDB.API.ConstantSQLite.УстановитьДанные("КонрагентТекущаястрока", "");
                }
                else
                {
                    if (текущаяГруппа.ЭтоГруппа)
                    {
                        ВидимостьГруппы = true;
                        SelectItemName = текущаяГруппа.Наименование;
                        KlientDB.API.ConstantSQLite.УстановитьДанные("КонрагентТекущаястрока", текущаяГруппа.Id);
                    }
                }
                ОбновитьСписок();
            }

        }

        string selectItemName;
        public string SelectItemName
        {
            get
            {
                return selectItemName;
            }
            set
            {
                SetProperty(ref selectItemName, value);
            }

        }

        bool видимотьПоиска;
        /// <summary>
        /// Hiding the search panel clears the filter, and the filter's setter reloads the list. The
        /// check skips a needless reload when the filter is already empty.
        /// </summary>
        public bool ВидимотьПоиска
        {
            get
            {
                return видимотьПоиска;
            }
            set
            {
                SetProperty(ref видимотьПоиска, value);
                if (видимотьПоиска == false)
                    if (ТекстОтбора != "")
                        ТекстОтбора = "";
            }

        }


        bool видимостьГруппы;
        public bool ВидимостьГруппы
        {
            get
            {
                return видимостьГруппы;
            }
            set
            {
                SetProperty(ref видимостьГруппы, value);
            }
        }

        string текстОтбора;
        public string ТекстОтбора
        {
            get
            {
                return текстОтбора;
            }
            set
            {
                SetProperty(ref текстОтбора, value);
                ОбновитьСписок();
            }
        }
        /// <summary>
        /// The filter is set through its field rather than the property, so no reload runs before
        /// the stored group is restored.
        /// </summary>
        public КонтрагентыViewModel()
        {
            Items = new ObservableCollection<SaleDB.Контрагенты>();
            текстОтбора = "";
            var source = new КонтрагентыSQLLite();

            ВидимостьГруппы = false;
            var строка = KlientDB.API.ConstantSQLite.ПолучитьДанные("КонрагентТекущаястрока");
            // Restoring the group goes through the ТекущаяГруппа setter, which already reloads the
            // list, hence the early return. If GetItem gives null for the stored id, the setter
            // treats it as the root and clears the stored key.
            if (строка != "")
            {
                ТекущаяГруппа = new КонтрагентыSQLLite().GetItem(строка);
                return;
            }
            ОбновитьСписок();
        }

        /// <summary>
        /// Queries by the current group's Id, or by "" at the root, together with the filter text
        /// and the flat-mode flag. It replaces Items with a new collection so the bound list sees a
        /// property change.
        /// </summary>
        void ОбновитьСписок()
        {

            var source = new КонтрагентыSQLLite();
            string тгруп = "";
            if (this.ТекущаяГруппа != null)
                тгруп = ТекущаяГруппа.Id;
            this.Items.Clear();
            this.Items = new ObservableCollection<Контрагенты>(source.GetItems(тгруп, текстОтбора, БезГруппировок));
        }

        bool безГруппировок;
        /// <summary>
        /// Changing this flag does not reload the list; НажатиеНаГруппировку reloads after toggling
        /// it.
        /// </summary>
        public bool БезГруппировок
        {
            get
            {
                return безГруппировок;
            }
            set
            {
                SetProperty(ref безГруппировок, value);
            }
        }

        #region "Команды"

        private Command onClicClose;
        public System.Windows.Input.ICommand OnClicClose
        {
            get
            {
                if (onClicClose == null)
                    onClicClose = new Command(ОтменаВыбора);
                return onClicClose;
            }
        }
        /// <summary>
        /// Closes the modal without raising OnСобытиеВыбор, so the caller receives no counterparty.
        /// </summary>
        private void ОтменаВыбора()
        {
            Navigation.PopModalAsync();
        }
        private Command onClicClearOtbor;
        public System.Windows.Input.ICommand OnClicClearOtbor
        {
            get
            {
                if (onClicClearOtbor == null)
                    onClicClearOtbor = new Command(ОчисткаОтбора);
                return onClicClearOtbor;
            }
        }
        private void ОчисткаОтбора()
        {
            ТекстОтбора = "";
        }

        private Command onClicGroup;
        public System.Windows.Input.ICommand OnClicGroup
        {
            get
            {
                if (onClicGroup == null)
                    onClicGroup = new Command(НажатиеНаГлавнуюГруппу);
                return onClicGroup;
            }
        }
        /// <summary>
        /// Moves one level up, and a group whose IdParent is "" goes back to the root. Nothing
        /// happens at the root, while busy, or in flat mode.
        /// </summary>
        private void НажатиеНаГлавнуюГруппу()
        {
            if (IsBusy)
                return;
            if (БезГруппировок)
                return;
            if (this.ТекущаяГруппа != null)
            {
                if (this.ТекущаяГруппа.IdParent != "")
                {
                    var source = new КонтрагентыSQLLite();
                    this.ТекущаяГруппа = source.GetItem(this.ТекущаяГруппа.IdParent);

                }
                else
                {
                    this.ТекущаяГруппа = null;
                }
            }
        }
        private Command onClicHead;
        public System.Windows.Input.ICommand OnClicHead
        {
            get
            {
                if (onClicHead == null)
                    onClicHead = new Command(НажатиеНаЗаголовок);
                return onClicHead;
            }
        }
        /// <summary>
        /// Jumps straight to the root from any depth.
        /// </summary>
        private void НажатиеНаЗаголовок()
        {
            if (IsBusy)
                return;
            this.ТекущаяГруппа = null;
        }

        private Command onClicFind;
        public System.Windows.Input.ICommand OnClicFind
        {
            get
            {
                if (onClicFind == null)
                    onClicFind = new Command(НажатиеНаПоиск);
                return onClicFind;
            }
        }
        private void НажатиеНаПоиск()
        {
            if (IsBusy)
                return;
            ВидимотьПоиска = !ВидимотьПоиска;
        }

        private Command onClicRegimGroup;
        public System.Windows.Input.ICommand OnClicRegimGroup
        {
            get
            {
                if (onClicRegimGroup == null)
                    onClicRegimGroup = new Command(НажатиеНаГруппировку);
                return onClicRegimGroup;
            }
        }
        /// <summary>
        /// Toggles flat mode and reloads the list at the end.
        /// </summary>
        private void НажатиеНаГруппировку()
        {
            if (IsBusy)
                return;

            БезГруппировок = !БезГруппировок;

            // When grouping is turned back on with a counterparty still selected, the browser
            // moves to that counterparty's parent group. The SelectItem setter clears the
            // selection after a tap except in selection mode, so this branch needs an item left
            // selected there.
            if (!БезГруппировок)
                if (SelectItem != null)
                    if (!SelectItem.ЭтоГруппа)
                    {
                        var source = new КонтрагентыSQLLite();

                        ТекущаяГруппа = source.GetItem(SelectItem.IdParent);
                    }
            // With a current group, the header is visible only in grouped mode; with no current
            // group, its visibility is left as it is.
            if (ТекущаяГруппа != null)
                ВидимостьГруппы = !БезГруппировок;

            ОбновитьСписок();
        }
        #endregion

    }//класс
}

/*
 * Groups ЗаявкиТовары rows under a key of type K as an observable collection. The constructor
 * fills the list, sums Сумма and Количество, and derives an average Цена. The total properties go
 * through SetProperty, which raises the class's own PropertyChanged event only when a value
 * changes.
 */
using SaleDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace KlientDB
{
    public class ГруппаЗаявкиТовары<K, T> : ObservableCollection<T>, INotifyPropertyChanged where T : evdetro.SaleModul.Data.ЗаявкиТовары
    {
        public evdetro.Models.СтильПлитка СтильПлитки => evdetro.Models.Стиль.СтильСервиса.Элемент;
        public string Наименование { get; set; }
        public string ГруппаИД { get; set; }
        public K Группа { get; set; }
        private decimal сумма = 0;
        public decimal Сумма { get => сумма; set => SetProperty(ref сумма, value); }
        private decimal количество = 0;
        public decimal Количество { get => количество; set => SetProperty(ref количество, value); }
        private decimal цена = 0;
        public decimal Цена { get => цена; set => SetProperty(ref цена, value); }

        /// <summary>
        /// Items go into the inner list directly, so no CollectionChanged fires during
        /// construction. Example: rows of 100 for 2 and 50 for 3 give Сумма 150, Количество 5 and
        /// Цена 30. With a zero total quantity, Цена equals Сумма.
        /// </summary>
        public ГруппаЗаявкиТовары(K группа, System.Collections.Generic.IEnumerable<T> items) : base()
        {
            Сумма = 0;
            Группа = группа;
            foreach (T item in items)
            {
                this.Items.Add(item);
                Сумма += item.Сумма;
                Количество += item.Количество;
            }
            if (Количество != 0)
                Цена = Сумма / Количество;
            else Цена = Сумма;
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and notifies nothing when the value is unchanged; onChanged runs before
        /// the event.
        /// </summary>
        protected bool SetProperty<T0>(ref T0 backingStore, T0 value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T0>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}

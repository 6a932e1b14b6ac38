/*
 * Builds an observable group of ЗаявкиТовары rows for a Справочник key, taking the key's
 * Наименование and Id, and totals Сумма over every input row. When свертка is set, rows matched by
 * КритерииСвертки are folded into new T rows whose quantity and sum accumulate. Each folded row
 * then gets Цена as sum over quantity. Changes to Сумма are raised through the class's own
 * PropertyChanged event.
 */
using SaleDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace KlientDB
{
    public class ГруппаСправочника<K, T> : ObservableCollection<T>, INotifyPropertyChanged
        where K : Справочник
        where T : evdetro.SaleModul.Data.ЗаявкиТовары, new()
    {
        public evdetro.Models.СтильПлитка СтильПлитки => evdetro.Models.Стиль.СтильСервиса.Группа;
        public string Наименование { get; set; }
        public string ГруппаИД { get; set; }
        public K Группа { get; set; }
        private decimal сумма = 0;
        public decimal Сумма { get => сумма; set => SetProperty(ref сумма, value); }

        public ГруппаСправочника(K группа, System.Collections.Generic.IEnumerable<T> items, bool свертка = false) : base()
        {
            Сумма = 0;
            Группа = группа;
            // A null key leaves Наименование and ГруппаИД as empty strings rather than null.
            if (Группа != null)
            {
                Наименование = Группа.Наименование;
                ГруппаИД = ((Справочник)Группа).Id;
            }
            else
            {
                Наименование = "";
                ГруппаИД = "";
            }

            foreach (T item in items)
            {
                Сумма += item.Сумма;
                if (свертка)
                {
                    // Each incoming row is compared with every folded row so far, and
                    // КритерииСвертки is called on the existing row with the incoming one.
                    T t = this.Items.Where(i => i.КритерииСвертки(item)).FirstOrDefault();
                    if (t == null)
                    {
                        // A new row copies only the name, Номенклатура, Гость, its Id and
                        // ЦенаБазовая from the first matching item; quantity and sum come from the
                        // accumulation below.
                        t = new T();
                        t.НоменклатураНаименование = item.НоменклатураНаименование;
                        t.Номенклатура = item.Номенклатура;
                        if (item.Гость != null)
                            t.ГостьИД = (item.Гость as Справочник).Id;
                        t.Гость = item.Гость;
                        t.ЦенаБазовая = item.ЦенаБазовая;

                        this.Items.Add(t);
                    }
                    t.Количество += item.Количество;
                    t.Сумма += item.Сумма;
                }
                else
                    this.Items.Add(item);
            }
            // Example: rows of 1 for 10 and 3 for 30 that fold together add 4 and 40, giving Цена
            // 10 if a new T starts at zero. Rows with zero quantity keep their Цена.
            if (свертка)
            {
                foreach (T i in this.Items)
                    if (i.Количество != 0) i.Цена = i.Сумма / i.Количество;
            }
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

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

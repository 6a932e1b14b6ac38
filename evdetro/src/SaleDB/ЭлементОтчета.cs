/*
 * Holds one row of a debt or movement report for display. Only ЭтоТекущийЭлемент raises
 * PropertyChanged, so bound views see changes to it at once, while the other properties show
 * whatever they held when the binding read them.
 */
using System.ComponentModel;

namespace SaleDB
{
    /// <summary>
    /// Строка отчета по долгам / движениям: документ (Наименование, РасшифровкаИД) и до четырех
    /// показателей с видимостью колонок.
    /// </summary>
    public class ЭлементОтчета : INotifyPropertyChanged
    {
        bool этоТекущийЭлемент;

        public string Наименование { get; set; }
        public string РасшифровкаИД { get; set; }
        public decimal Показатель1 { get; set; }
        public decimal Показатель2 { get; set; }
        public decimal Показатель3 { get; set; }
        public decimal Показатель4 { get; set; }
        public bool Шапка2Видимоть { get; set; }
        public bool Шапка3Видимоть { get; set; }
        public bool Шапка4Видимоть { get; set; }
        public bool ЭтоТекущийЭлемент { get => этоТекущийЭлемент; set { этоТекущийЭлемент = value; OnPropertyChanged("ЭтоТекущийЭлемент"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string имя)
        {
            // With no subscriber the event is null and the call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(имя));
        }
    }
}

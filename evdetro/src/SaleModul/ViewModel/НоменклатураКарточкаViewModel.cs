/*
 * Loads a product into a card view and builds the list of its pictures. Setting Item does one of
 * two things. If the product's data is not yet loaded, a SQLite model refreshes it and calls back
 * through its Ответ event. Otherwise the pictures are unpacked and the same callback runs at once.
 * Either way, ОтветНаОбновление rebuilds the picture list and announces the changes. Choosing a
 * picture shows it and then clears the choice.
 */
using evdetro.Data;
using evdetro.Models;
using KlientDB;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using evdetro.ViewModels;
using evdetro;
using evdetro.Views;
using System.Windows.Input;
using Шифрование0;

namespace evdetro.SaleModul.ViewModel
{
    public class НоменклатураКарточкаViewModel : BaseViewModel
    {
		private Картинка текущаяКартинка;
        public ObservableCollection<Картинка> СписокКартинок { get; set; }
        public Стиль СтильДанные { get => Стиль.СтильСервиса; }
        public bool ОднаКартинка { get; set; }
        public Картинка ОсновнаяКартинка { get; set; }

		public Картинка ВыбраннаяКартинка { get; set; }
		public Картинка ТекущаяКартинка
		{
			get { return текущаяКартинка; }
			set {
				// Any non-null choice is shown once and then cleared, so choosing the same picture
				// again is again a change and opens it again.
				SetProperty(ref текущаяКартинка, value);
				if (текущаяКартинка != null)
				{
					ВыбраннаяКартинка = текущаяКартинка;
					evdetro.ViewModels.КартинкаViewModel.ПоказатьКартинку(this.ВыбраннаяКартинка, false);
					this.текущаяКартинка = null;
					OnPropertyChanged("ТекущаяКартинка");
				}
			}
		}
		private evdetro.Data.Номенклатура item;
		public evdetro.Data.Номенклатура Item {
			get {
				return item;
			}
			set {
				item = value;
				OnPropertyChanged("Item");
				if (value != null)
				{
					if (value.ДанныеЗагружены == false) //- цена характеристика и остаток подгружается на карточке - применяется для сложного подбора, из справочники
					{
						evdetro.Models.НоменклатураSQLLite номенклатура = new evdetro.Models.НоменклатураSQLLite();
						// The handler is attached before the update starts, so an answer that
						// comes back synchronously still reaches ОтветНаОбновление.
						номенклатура.Ответ += ОтветНаОбновление;
						номенклатура.UPDateНоменклатура(Item);
					}
					else
					{
						Item.РаспаковатьКартинки();
						// Empty arguments run the same rebuild as a finished update, with no store
						// round trip.
						ОтветНаОбновление("", "");
					}
				}
			}
		}

		ICommand onНоменклатура;
		public ICommand OnНоменклатура { get { return onНоменклатура ?? (onНоменклатура = new Command(ОткрытьКарточку)); } }	
		
		public async void ОткрытьКарточку()
		{
			evdetro.ViewModels.КартинкаViewModel.ПоказатьКартинку(this.ОсновнаяКартинка, false);
		}
		
		/// <summary>
		/// Neither argument is read; everything is rebuilt from Item.
		/// </summary>
		public void ОтветНаОбновление(string данные, string ошибка)
        {
			Item.Обновить();
			СписокКартинок = new ObservableCollection<Картинка>(Item.СписокКартинок);
			// Only a list of exactly one picture sets these; with zero or several, ОднаКартинка
			// and ОсновнаяКартинка keep their previous values.
			if (СписокКартинок.Count == 1)
			{
				ОднаКартинка = true;
				ОсновнаяКартинка = СписокКартинок[0];
            }
			OnPropertyChanged("Item");
			OnPropertyChanged("ОднаКартинка");
			OnPropertyChanged("ОсновнаяКартинка");
			OnPropertyChanged("СписокКартинок");
		}

		public НоменклатураКарточкаViewModel()
		{
			// Bindings get an empty list before any Item is set.
			СписокКартинок = new ObservableCollection<Картинка>();
		}
    }
}

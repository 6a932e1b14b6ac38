/*
 * Drives a card for a partner's product. On the card the user sets a quantity, puts the product
 * into a draft order kept in SQLite, and edits its description and pictures. Обновить first asks
 * the web directory to refresh Item. The answer comes to ПолучитьОтвет, which sets the title,
 * reads the draft line and the order sum, and fills the description document. The draft is keyed
 * by the partner id, with the event id appended when an event is set. Its lines are looked up by
 * product and guest id. Действие dispatches the view's string commands. Pages it opens report back
 * through callbacks that re-read the card's line. ПередСохранением writes the main picture and the
 * picture references onto Item before the base save.
 */
using evdetro.Data;
using evdetro.Models;
using Шифрование0;
using KlientDB;
using KlientDB.API;
using SaleDB;
using SaleDB.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using evdetro.Views;
using evdetro.ViewModels;
using evdetro.Мероприятия.Data;
using evdetro.SaleModul.Data;
using evdetro.SaleModul.View;
using ЗаявкиТовары = evdetro.SaleModul.Data.ЗаявкиТовары;

using evdetro.CaldeLin.Клавиатура;

namespace evdetro.SaleModul.ViewModel
{
    public class НоменклатураПартнеровКарточкаViewModel : BaseViewModelКарточка<evdetro.Data.НоменклатураПартнеров>
    {
		private bool безКорзины;

		public bool БезКорзины
		{
			get { return безКорзины; }
			set {
				SetProperty(ref безКорзины, value);
			}
		}

		public evdetro.Мероприятия.Data.Гости гость;
		/// <summary>
		/// The draft line shown on the card; ПрочитатьСтроку fills it from the store or keys a new
		/// one.
		/// </summary>
		public ЗаявкиТовары СтрокаДокумента { get; set; }
		/// <summary>
		/// Quantity to add, starting at 1; "В корзину" adds it to the line's quantity rather than
		/// replacing it.
		/// </summary>
		public decimal Количество { get; set; }
		public ObservableCollection<Картинка> СписокКартинок { get; set; }

		public bool РедактироватьПредставление { get; set; }

		public Картинка ВыбраннаяКартинка { get; set; }

		public string ГостьИД { get; set; }

		public evdetro.Мероприятия.Data.Гости Гость
		{
			get { return this.гость; }
			set {
				SetProperty(ref this.гость, value);
			}
		}

		public string ОтветственныйИД { get; set; }

		public evdetro.Мероприятия.Data.Мероприятия Мероприятие { get; set; }
		private Картинка текущаяКартинка;

		public Картинка ТекущаяКартинка
		{
			get { return текущаяКартинка; }
			set
			{
				// Same one-shot choice as the picture list: the picture is shown, then the choice
				// is cleared so it can be chosen again.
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

		public НоменклатураПартнеровКарточкаViewModel()
        {
			// Empty ids rather than null are what the line lookups and saved lines receive when no
			// guest or responsible person is given.
			ГостьИД = "";
			ОтветственныйИД = "";
			СтрокаДокумента = new ЗаявкиТовары();
			Количество = 1;
        }

        public override void ОтветСохранить(string данные, string ошибка)
        {
            base.ОтветСохранить(данные, ошибка);
            // On an error, Item keeps its previous id.
            if (!string.IsNullOrEmpty(ошибка)) return;
			// The id returned by the save becomes the item's id (and its unchanged copy's), so later
			// lookups use the stored record and leaving finds nothing unsaved.
			Item.Id = данные;
			ItemBase.Id = данные;
        }


		/// <summary>
		/// Plain concatenation with no separator: partner "P1" and event "E7" give "P1E7"; without
		/// an event the id is "P1".
		/// </summary>
		public string ПолучитьИДЧерновика()
        {
			string черновикИд = Item.ПартнерыИД;
            if (Мероприятие != null)
            {
				черновикИд = черновикИд + Мероприятие.Id ;
            }
			return черновикИд;
		}

		public override void Обновить()
		{
			// The main picture is shown at once; the rest of the refresh continues in
			// ПолучитьОтвет when ОтветОбъект fires.
			Картинка = Item.ОсновнаяКартинка;
            OnPropertyChanged("Картинка");
            СправочникиWEB<evdetro.Data.НоменклатураПартнеров> url = new СправочникиWEB<evdetro.Data.НоменклатураПартнеров>();
			url.ОтветОбъект += ПолучитьОтвет;
			url.UpDateItem(Item, "");
		}

        /// <summary>
        /// The data argument is not read; everything comes from Item. Документ must already be a
        /// ДокументПросмотр, or the cast below yields null.
        /// </summary>
        public override void ПолучитьОтвет(object данные, string ошибка)
        {
            if (Item.ЭтоГруппа == true)
            {
				Title = "Карточка номенклатурной группы партнера";
			}
            else
            {
				Title = "Карточка номенклатуры партнера";
            }
			// The line and sum are read before Item is announced, so the view shows them together
			// with the refreshed product.
			ПрочитатьСтроку();
			ПолучитьРасшифровку();
			OnPropertyChanged("Количество");
			OnPropertyChanged("Item");
			(Документ as ДокументПросмотр).Заполнить(Item.Описание, "#$$#", "#--#");
			Item.РаспаковатьКартинки();
			OnPropertyChanged("Документ");
			Item.Обновить();
		}

		/// <summary>
		/// The card's line: the draft's line for this product and guest, or a new one.
		/// </summary>
		void ПрочитатьСтроку()
		{
            // When no line is stored, the current СтрокаДокумента object is reused and only given
            // a new id and keys. That is why callers replace it with a new ЗаявкиТовары first, so
            // an old quantity is not carried over. When several lines match, only the first is
            // used. Both prices are always taken again from Item.Цена.
            ЗаявкиТоварыSQLLite<ЗаявкиТовары> строкиЗаявка = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
			строкиЗаявка.идДокумента = ПолучитьИДЧерновика();
			List<ЗаявкиТовары> строкаЗаявок = new List<ЗаявкиТовары>(строкиЗаявка.GetItems(Item.Id, ГостьИД));
            if (строкаЗаявок.Count == 0)
            {
				СтрокаДокумента.Id = Guid.NewGuid().ToString();
				СтрокаДокумента.IdДокумента = строкиЗаявка.идДокумента;
				СтрокаДокумента.Номенклатура = Item.Id;
				СтрокаДокумента.НоменклатураНаименование = Item.НаименованиеПолное;
            }
            else
            {
				СтрокаДокумента = строкаЗаявок[0];
				СтрокаДокумента.НоменклатураНаименование = Item.НаименованиеПолное;
			}
			СтрокаДокумента.ЦенаБазовая = Item.Цена;
			СтрокаДокумента.Цена = Item.Цена;
		}

		/// <summary>
		/// Dispatches on the string parameter; an unknown string or a non-string parameter does
		/// nothing.
		/// </summary>
		public override async void Действие(object параметр)
		{
			if (параметр as string == "Редактировать")
			{
				РедакторPage страница = new РедакторPage();
				(страница.BindingContext as РедакторViewModel).Документ = Документ as ДокументПросмотр;
				(страница.BindingContext as РедакторViewModel).ТолькоПросмотр = true;
				(страница.BindingContext as РедакторViewModel).ОтветДокумент += ПолучитьДокумент;
				(страница.BindingContext as РедакторViewModel).ВозвратНаГлавную += СбросОжидания;
				Navigation.PushAsync(страница);
			}
			else
			if (параметр as string == "ВыборКартинки")
			{
                // Choosing a main picture works only in design mode; outside it the command is
                // ignored.
                if (evdetro.ViewModels.StartViewModel.РежимДизайна == false) return;
                ВыборКартинки(true);
			}
            
			else
			if (параметр as string == "РедактироватьПредставление")
            {
				РедактироватьПредставление = true;
				OnPropertyChanged("РедактироватьПредставление");

			}
            else if (параметр as string == "ЗакрытьПредставление")
            {
				РедактироватьПредставление = false;
				OnPropertyChanged("РедактироватьПредставление");
				OnPropertyChanged("Item");
            }
			else if (параметр as string == "СоздатьКартинку")
            {
				ВыборКартинки(false);

			}
            else if (параметр as string == "ДобавитьКоличество")
            {
				Количество++;
				OnPropertyChanged("Количество");

			}
			else if (параметр as string == "УбратьКоличество")
			{
				// The quantity floors at zero: 0 goes to -1 and is set back to 0.
				Количество--;
                if (Количество < 0)
                {
					Количество = 0;
                }

				OnPropertyChanged("Количество");
			}
            else if (параметр as string == "ИзменитьКоличество")
            {
				Клавиатура стр = new Клавиатура();
				(стр.BindingContext as КлавиатураViewModel).КоличенствоПолучатель = 0;
				await Navigation.ShowPopupAsync(стр);
                if ((стр.BindingContext as КлавиатураViewModel).КоличенствоПолучатель != 0)
                {
					Количество = (стр.BindingContext as КлавиатураViewModel).КоличенствоПолучатель;
                }
				OnPropertyChanged("Количество");
            }
            else if (параметр as string == "УбратьИзКорзины")
            {
				ЗаявкиТоварыSQLLite<ЗаявкиТовары> строкиДокументаЗаявка = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
				строкиДокументаЗаявка.идДокумента = this.ПолучитьИДЧерновика();
                // Only on confirmation are all stored lines for this product and guest in the
                // draft deleted, and Подобрано set to 0.
                if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Внимание", "Позиции будут убраны, продолжить?", "Да", "Нет") == true)
                {
					ЗаявкиТоварыSQLLite<ЗаявкиТовары> item = строкиДокументаЗаявка;
					item.DeleteItems(((KlientDB.Справочник)this.Item).Id, this.ГостьИД);
					this.Item.Подобрано = 0;
					// The card's line starts again as when the card opened on no line, and the sum is recounted.
					СтрокаДокумента = new ЗаявкиТовары();
					// Re-running the answer handler re-reads the now missing line and the order
					// sum.
					ПолучитьОтвет(null, "");
                    if (Гость != null)
                    {
						Гость.Сумма = item.СуммаДокумента(Item.Партнер, Мероприятие, "", this.ГостьИД);
                    }
				}
            }
            else if (параметр as string == "В корзину")
            {
				// A quantity of 0 adds nothing and the card stays open.
				if (Количество != 0)
				{
					ЗаявкиТоварыSQLLite<ЗаявкиТовары> строкиДокументаЗаявка = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
					строкиДокументаЗаявка.идДокумента = this.ПолучитьИДЧерновика();
					this.СтрокаДокумента.IdДокумента = строкиДокументаЗаявка.идДокумента;
					this.СтрокаДокумента.Количество += Количество;
					СтрокаДокумента.ЦенаБазовая = Item.Цена;
					this.СтрокаДокумента.ГостьИД = this.ГостьИД;
					СтрокаДокумента.Цена = Item.Цена;
					// The sum covers the whole line: a stored quantity of 2 plus Количество 3
					// gives 5, and at price 10 the sum is 50.
					this.СтрокаДокумента.Сумма = this.СтрокаДокумента.Количество * this.СтрокаДокумента.Цена;
					строкиДокументаЗаявка.SaveItem(this.СтрокаДокумента);
					this.Item.Подобрано += Количество;
					ЗаявкиТоварыSQLLite<ЗаявкиТовары> item = строкиДокументаЗаявка;
                    if (Гость != null)
                    {
						this.Гость.Сумма = item.СуммаДокумента(Item.Партнер, Мероприятие, "", this.ГостьИД);
					}
					// After a successful add, the card closes.
					this.Выход();
				}
			}
			else if (параметр as string == "Корзина")
            {
				// IsBusy stays set until the lines page returns through OnЗакрытиеКарточки.
				IsBusy = true;
				КорзинаПокупокПозицииPage страницаКорзиныПозиция = new КорзинаПокупокПозицииPage();
				(страницаКорзиныПозиция.BindingContext as КорзинаПокупокViewModel).Позиция = this.Item;
				(страницаКорзиныПозиция.BindingContext as КорзинаПокупокViewModel).Мероприятие = Мероприятие;
				(страницаКорзиныПозиция.BindingContext as КорзинаПокупокViewModel).ОтветственныйИД = this.ОтветственныйИД;
				(страницаКорзиныПозиция.BindingContext as КорзинаПокупокViewModel).ГостьИД = this.ГостьИД;
				(страницаКорзиныПозиция.BindingContext as КорзинаПокупокViewModel).Гость = this.Гость;
				(страницаКорзиныПозиция.BindingContext as КорзинаПокупокViewModel).Партнер = Item.Партнер;
				(страницаКорзиныПозиция.BindingContext as КорзинаПокупокViewModel).ВозвратНаГлавную += this.OnЗакрытиеКарточки;
				Navigation.PushAsync(страницаКорзиныПозиция);
			}
			
			else if (параметр as string == "РедактироватьКарточку")
			{
				// Another card of this type opens on the same Item object, so its edits are
				// visible here, and its return re-reads this card's line.
				НоменклатураПартнерКарточкаPage страница = new НоменклатураПартнерКарточкаPage();
				(страница.BindingContext as НоменклатураПартнеровКарточкаViewModel).Item = Item;
				(страница.BindingContext as НоменклатураПартнеровКарточкаViewModel).ВозвратНаГлавную += OnЗакрытиеКарточки;
				Navigation.PushAsync(страница);
			}
            else if (параметр as string == "ОткрытьОсновнуюКартинку")
            {
				evdetro.ViewModels.КартинкаViewModel.ПоказатьКартинку(Item.ОсновнаяКартинка, false);
            }
			return;
		}

		public decimal CуммаЗаказа { get; set; }
		/// <summary>
		/// Builds the same draft id as ПолучитьИДЧерновика and sums Сумма over the lines returned
		/// for this product with an empty guest id. Any error is swallowed, leaving CуммаЗаказа at
		/// its previous value.
		/// </summary>
		public void ПолучитьРасшифровку()
        {
			ЗаявкиТоварыSQLLite<ЗаявкиТовары> строкиДокумента = new ЗаявкиТоварыSQLLite<ЗаявкиТовары>();
			строкиДокумента.идДокумента = Item.ПартнерыИД; 
            if (Мероприятие!=null)
            {
				строкиДокумента.идДокумента = строкиДокумента.идДокумента + Мероприятие.Id; 
			}
            try
            {
				List<ЗаявкиТовары> строкиДокументаЗаявки = new List<ЗаявкиТовары>(строкиДокумента.GetItems(this.Item.Id, ""));
				CуммаЗаказа = строкиДокументаЗаявки.Sum(i => i.Сумма);
				OnPropertyChanged("CуммаЗаказа");
			}
			catch { }
        }

        private void OnЗакрытиеКарточки(string ответ, string ошибка)
        {
			// Callback shared by the lines page and the nested card; it clears the busy state set
			// when the lines page opened.
			IsBusy = false;
			// The lines page may have changed or removed the card's line: read it again as at opening.
			СтрокаДокумента = new ЗаявкиТовары();
			ПрочитатьСтроку();
			ПолучитьРасшифровку();
			OnPropertyChanged("Item");
			OnPropertyChanged("Документ");
		}

        /// <summary>
        /// The bool chooses whether the picture also becomes the card's main picture. It is added
        /// to Item's list only if no picture there has the same ID.
        /// </summary>
        public override void ПослеВыбораКартинки(evdetro.Data.Картинка выбор, bool ОсновнаяКартинка)
        {
			if (ОсновнаяКартинка)
			{
				Картинка = выбор;
			}
			if (Item.СписокКартинок.Where(p => p.ID == выбор.ID).FirstOrDefault() == null)
			{
				Item.СписокКартинок.Add(выбор);
				Item.Обновить();
			}
		}

        private void ПолучитьДокумент(ДокументПросмотр данные, string ошибка)
        {
			Документ = данные;
			OnPropertyChanged("Документ");
			// The edited document goes back into Item as text and is cached.
			Item.Описание = (Документ as ДокументПросмотр).ПолучитьТХТ();
			СохранитьКэш(Item.Описание);
		}
		#region Команды
		public override void ПередСохранением()
        {
			Item.ОсновнаяКартинка = Картинка;
			// The main picture's id is set only when the picture has non-empty КартинкаТХТ;
			// otherwise основнаяКартинкиИД keeps its previous value.
			if (Item.ОсновнаяКартинка != null && Item.ОсновнаяКартинка.КартинкаТХТ != "" && Item.ОсновнаяКартинка.КартинкаТХТ != null)
			{
				if (Item.ОсновнаяКартинка.ID == null || Item.ОсновнаяКартинка.ID == "")
				{
					Item.ОсновнаяКартинка.ID = Guid.NewGuid().ToString();
				}
				Item.основнаяКартинкиИД = Item.ОсновнаяКартинка.ID;
				if (Картинка.ТипМедиа == "1")
				{
					// A media type of "1" is appended to the id: id "abc" becomes "abc#1".
					Item.основнаяКартинкиИД = Item.основнаяКартинкиИД + "#" + Картинка.ТипМедиа;
				}
			}
			// Runs in every case, so the stored picture references always match СписокКартинок.
			Item.картинки = KlientDB.Картинка<evdetro.Data.Картинка>.ПолучитьСписокСсылок(Item.СписокКартинок.ToList());
		}
		ICommand onУдалитьМеню;
		public ICommand OnУдалитьМеню { get { return onУдалитьМеню ?? (onУдалитьМеню = new Command<object>(НажатиеУдалитьМеню)); } }

        private void НажатиеУдалитьМеню(object объект)
        {
			// Removes by reference; a parameter that is not a Картинка is passed as null.
			Item.СписокКартинок.Remove(объект as Картинка);
		}
        #endregion

        public override ContentPage ПолучитьФормуСписка()
        {
            return new evdetro.SaleModul.View.НоменклатураПартнеровСписокPage();
        }
    }
}

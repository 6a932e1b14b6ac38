/*
 * Drives a messaging screen that works in two modes keyed on ИДОбъекта. When ИДОбъекта is empty
 * the view shows the top-level list СписокСообщений; when it holds an id the view shows the
 * conversation СписокСообщенийПереписка for that id. Tapping a list item, applying the question
 * panel or receiving a send result moves into conversation mode, while Выход and the filter reset
 * move back, and each switch is followed by Обновить or a change to СчетчикОбновления.
 * НажатьОтправить0 saves a message locally and sends it, and ПолучитьРезультатОтправки matches the
 * asynchronous reply by id. NewItemViewModel is a separate form that adds an Item to DataStore.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using evdetro.Services;
using evdetro.Views;
using evdetro.Data;
using evdetro.Models;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading;
using System.Threading.Tasks;
using Шифрование0;

namespace evdetro.ViewModels
{
	public class MessageViewModel : BaseViewModelОбъект
	{
		/// <summary>
		/// Id of the object whose conversation is open; an empty string means list mode, and the
		/// constructor, Выход and the filter reset all put it back to empty.
		/// </summary>
		String иДОбъекта;
		String типОбъекта;
		String наименованиеОбъекта;
		/// <summary>
		/// Holds "Вопрос" by default, "Ввод" while a new question is being typed, and "" once a
		/// conversation was opened by tapping a list item; Выход checks for "Ввод".
		/// </summary>
		public string РежимНовогоВопроса { get; set; }
		/// <summary>
		/// Backing fields for the two bindable selections; both setters reset them to null right
		/// after handling, so the same row can be tapped again.
		/// </summary>
		Data.Сообщение selectedMessage;
		Data.Сообщение selectedMessage0;

		public ListView SSList { get; set; }
		public ObservableCollection<Сообщение> СписокСообщений { get; set; }
		public Models.Стиль СтильДанные {   get { return Models.Стиль.СтильСервиса; }  }
		public string ИДОбъекта
		{
			get { return иДОбъекта; }
			set { SetProperty(ref иДОбъекта, value); }
		}
		/// <summary>
		/// Each read fetches the message with id ИДОбъекта anew and, as a side effect, copies that
		/// id into ИДКарточки; an empty or null id yields null without a fetch.
		/// </summary>
		public Сообщение Основание
		{
			get {
				if (ИДОбъекта == "") return null;
				if (ИДОбъекта == null)return null;
				var aa = new СообщенияWEB();
				Сообщение result = aa.GetItem0(ИДОбъекта);
				ИДКарточки = ИДОбъекта;
				return result;
			}
		}
		public string ТипОбъекта
		{
			get { return типОбъекта; }
			set { SetProperty(ref типОбъекта, value); }
		}
		public string НаименованиеОбъекта
		{
			get { return наименованиеОбъекта; }
			set { SetProperty(ref наименованиеОбъекта, value); }
		}
		public Сообщение ВыбранноеСообщение { get; set; }
		/// <summary>
		/// In list mode a tap switches into that message's conversation; in conversation mode it
		/// opens the message's media instead.
		/// </summary>
		public Сообщение SelectedMessage
		{
			get => selectedMessage;
			set
			{
				SetProperty(ref selectedMessage, value);
				if (selectedMessage == null) return;
				if (ИДОбъекта == "")
				{
					ТекстВопроса ="Отобрать сообщения по "+ selectedMessage.ТипОбъекта + ": " + selectedMessage.НаименованиеОбъекта+"?";
					// Setting ИДОбъекта before Обновить makes Обновить take its conversation
					// branch for this message's Id.
					ИДОбъекта = selectedMessage.Id;
					РежимНовогоВопроса = "";
					OnPropertyChanged("РежимНовогоВопроса");
					OnPropertyChanged("Основание");
					Обновить();
					// Cleared through the field, not the property, so the setter's handling is not
					// re-entered; the raised change then lets the view drop its highlight.
					selectedMessage = null;
					OnPropertyChanged("SelectedMessage");
				}
				else
				{
					ВыбранноеСообщение = selectedMessage;
					selectedMessage.ПросмотрМедиа();
					selectedMessage = null;
					OnPropertyChanged("ВыбранноеСообщение");
					OnPropertyChanged("SelectedMessage");
				}
			}
		}
		/// <summary>
		/// Works like the conversation-mode branch of SelectedMessage, for a second list where a
		/// non-null selection opens media.
		/// </summary>
		public Сообщение SelectedMessage0
		{
			get => selectedMessage0;
			set
			{
				SetProperty(ref selectedMessage0, value);
				if (selectedMessage0 == null) return;
				ВыбранноеСообщение = selectedMessage0;
				selectedMessage0.ПросмотрМедиа();
				selectedMessage0 = null;
				OnPropertyChanged("ВыбранноеСообщение");
				OnPropertyChanged("SelectedMessage0");
			}
		}
		/// <summary>
		/// Кнопка удаления в поле ввода стирает набранное сообщение (как "ОчиститьСодержание" у соседних страниц).
		/// </summary>
		public ICommand OnУдалитьСообщение => onУдалитьСообщение ??= new Command(() => { Содержание = ""; OnPropertyChanged("Содержание"); });
		Command onУдалитьСообщение;
		public ICommand OnМеню
		{
			get
			{
				if (onМеню == null)
				{
					onМеню = new Command
					 (
					  execute: (param) =>
					  {
						  НажатиеМеню(param);
					  },
					  canExecute: (param) =>
					  {
						  return true;
					  }
					 );
				}
				return onМеню;
			}
		}
		Xamarin.Forms.Command onМеню;
		/// <summary>
		/// Dispatches menu parameters; "Просмотр" and "Удалить" act on the base class's
		/// selectedКартинка, which must already be set, and unknown parameters do nothing.
		/// </summary>
		void НажатиеМеню(Object параметр)
		{
			if (параметр as string == "Вопрос")
			{
				РежимНовогоВопроса = "Ввод";
				OnPropertyChanged("РежимНовогоВопроса");
			}
			else if (параметр as string == "Просмотр")
			{
				selectedКартинка.Выделен = false;
				OnPropertyChanged("SelectedКартинка");
				КартинкаViewModel.ПоказатьКартинку(selectedКартинка, false);
				SelectedКартинка = null;
				OnPropertyChanged("SelectedКартинка");
			}
			else if (параметр as string == "Удалить")
			{
				СписокКартинок.Remove(selectedКартинка);
				OnPropertyChanged("СписокКартинок");
			}
		}
		public ICommand OnВыход
		{
			get
			{
				if (onВыход == null)
				{
					onВыход = new Command
					 (
					  execute: () =>
					  {
						  Выход();
					  },
					  canExecute: () =>
					  {
						  return true;
					  }
					 );
				}
				return onВыход;
			}
		}
		
		public ICommand OnСброситьФильтр
		{
			get
			{
				if (onСброситьФильтр == null)
				{
					onСброситьФильтр = new Command
					 (
					  execute: () =>
					  {
						  СброситьФильтр();
					  },
					  canExecute: () =>
					  {
						  return true;
					  }
					 );
				}
				return onСброситьФильтр;
			}
		}
		Xamarin.Forms.Command onСброситьФильтр;

		/// <summary>
		/// Returns to list mode by clearing all three filter fields, without calling Обновить here.
		/// </summary>
		void СброситьФильтр()
		{
			ИДОбъекта = "";
			НаименованиеОбъекта = "";
			ТипОбъекта = "";
			OnPropertyChanged("НаименованиеОбъекта");
			СчетчикОбновления = 4000;
		}

		Xamarin.Forms.Command onВыход;

		public int СчетчикМаркеров { get; set; }
		public Thread Поток0 { get; set; }

		/// <summary>
		/// The delegates hand this class's Обновить and НажатьОтправить0 to the base class; the
		/// empty ИДОбъекта set below starts the view in list mode.
		/// </summary>
		public MessageViewModel()
		{
			ПроцедураОбновить = new ФункцияВызова(Обновить);
			СписокКартинок = new ObservableCollection<Картинка>();
			var aa = new СообщенияWEB();
			СписокСообщений = new ObservableCollection<Сообщение>();
			СписокСообщенийПереписка = new ObservableCollection<Data.Сообщение>();
			ИДОбъекта = "";
			НаименованиеОбъекта = "";
			ТипОбъекта = "";
			РежимНовогоВопроса = "Вопрос";
			OnPropertyChanged("СписокСообщений");
			OnPropertyChanged("ИДОбъекта");
			ПроцедураОбновить = new ФункцияВызова(Обновить);
			ПроцедураОтправить = new ФункцияВызова(НажатьОтправить0);
			// ОбновитьДанные runs on a thread-pool task, so the constructor returns before it
			// finishes.
			Task.Run(() => { ОбновитьДанные(); });
		}
		DateTime ДатаОтсечки { get; set; }
		void ОбновитьСтатусы()
		{
			// Only reached from the conversation branch of Обновить, where ИДОбъекта is non-empty,
			// so Основание's empty-id null return does not apply.
			var ss = new СообщенияWEB();
			// Every unread message in the open conversation, and the opened message itself, is marked
			// read and saved as soon as it is loaded; already-read ones are left untouched and not saved again.
			foreach (var s in new List<Сообщение>(СписокСообщенийПереписка) { Основание })
			{
				if (!s.Прочитан)
				{
					s.Прочитан = true;
					s.ОбновитьВидимостьКартинок(null, "");
					ss.SaveItem(s);
				}
			}
		}
		/// <summary>
		/// Once loaded, the bound collections are extended rather than replaced: only the
		/// difference in counts is added at the top. With 10 rows shown and 12 returned, two are
		/// inserted, and an equal or shorter result adds nothing.
		/// </summary>
		public void Обновить()
		{
			var sW = new СообщенияWEB();
			if (ИДОбъекта == "")
			{

				// First load for the list takes everything from GetItems.
				if (СписокСообщений.Count == 0)
				{
					СписокСообщений = new ObservableCollection<Сообщение>(sW.GetItems(""));
				}
				else
				{
					var tempList = new ObservableCollection<Сообщение>(sW.GetItems0(""));
					var count = tempList.Count - СписокСообщений.Count;
					if (count > 0)
					{
						int n = 0;
						// Each of the first count items goes to index 0, so fresh items A, B with
						// count 2 end up as B, A ahead of the old rows.
						foreach (var i in tempList)
						{
							СписокСообщений.Insert(0, i);
							n++;
							if (n == count) break;
						}
					}
				}
				// Unread counts are refetched for every row on each refresh, not just the new
				// ones.
				foreach (var i in СписокСообщений)
				{
					i.КоличествоНовых = sW.СписокНовыхКоличество(i.Id);
				}
				OnPropertyChanged("СписокСообщений");

				// Leaving a conversation empties its list, so the next one opened starts from a
				// full load in the else branch.
				СписокСообщенийПереписка.Clear();
				ДатаОтсечки = new DateTime();
			}
			else
			{
				if (СписокСообщенийПереписка == null) СписокСообщенийПереписка = new ObservableCollection<Data.Сообщение>();
				var ss = new List<Сообщение>(sW.GetItems(ИДОбъекта));
				if (СписокСообщенийПереписка.Count != 0)
				{
					var count = ss.Count - СписокСообщенийПереписка.Count;
					if (count > 0)
					{
						foreach (var s in ss)
						{
							СписокСообщенийПереписка.Insert(0, s);
							count--;
							if (count == 0) break;
						}
						// Read marks are written only when something new arrived or on the first
						// load.
						ОбновитьСтатусы();
					}
				}
				else
				{
					СписокСообщенийПереписка = new ObservableCollection<Data.Сообщение>(ss);
					ОбновитьСтатусы();
				}
				KlientDB.API.ConnectSQLite.СчеттчикКоличествоСообщений = 1000;

			}
			OnPropertyChanged("СписокСообщенийПереписка");
		}
		/// <summary>
		/// These queue Добавить0 and Удалить0 onto the main thread without waiting, since they
		/// change a collection bound to the UI.
		/// </summary>
		public void Добавить0Фоново() { Device.BeginInvokeOnMainThread(() => { Добавить0(); }); }
		public void Удалить0Фоново() { Device.BeginInvokeOnMainThread(() => { Удалить0(); }); }
		/// <summary>
		/// Placeholder row added by Добавить0 and removed by Удалить0; a second Добавить0 before
		/// Удалить0 replaces the reference, so only the latest placeholder is removed.
		/// </summary>
		Data.Сообщение буфер;
		public void Добавить0()
		{
			буфер = new Сообщение();
			СписокСообщений.Add(буфер);
			OnPropertyChanged("СписокСообщений");
		}
		public void Удалить0()
		{
			СписокСообщений.Remove(буфер);
			OnPropertyChanged("СписокСообщений");
		}
		/// <summary>
		/// Each call backs out one level, checked in this order: picture viewer, open conversation,
		/// question input, and only then the base class exit.
		/// </summary>
		public void Выход()
		{
			if (ПросматриватьКартинок == true)
			{
				ПросматриватьКартинок = false;
				OnPropertyChanged("ПросматриватьКартинок");
			}
			else if ((ИДОбъекта != "") && (ИДОбъекта != null))
			{
				ИДОбъекта = "";
				РежимНовогоВопроса = "Вопрос";
				OnPropertyChanged("РежимНовогоВопроса");
				Обновить();
			}
			else if (РежимНовогоВопроса == "Ввод")
			{
				ИДОбъекта = "";
				РежимНовогоВопроса = "Вопрос";
				OnPropertyChanged("РежимНовогоВопроса");
				Обновить();
			}
			else
			{
				base.Выход();
			}
		}
		/// <summary>
		/// Returns without sending only when the text is empty and there are no pictures; a message
		/// with pictures but no text is still sent.
		/// </summary>
		void  НажатьОтправить0()
		{
			var сообщ = new СообщенияWEB();
			Сообщение oObject = new Сообщение();
			if (Содержание == "")
			{
				if (СписокКартинок == null || СписокКартинок.Count == 0) return;
			}
			oObject.Содержание = Содержание;
			oObject.ТипСообщения = "Входящий";
			oObject.ТипОбъекта = ТипОбъекта;
			oObject.НаименованиеОбъекта = НаименованиеОбъекта;
			// Copying the current filter ties the new message to the open conversation, or leaves
			// it top-level when ИДОбъекта is empty.
			oObject.ИДОбъекта = ИДОбъекта;
			oObject.УпаковатьКартинкиСоздатель(new List<Картинка>( СписокКартинок));
			ShopViewModul.СчетчикМаркеров = 0;
			// Saved locally before sending, so the store holds it when ПолучитьРезультатОтправки
			// looks it up by id.
			сообщ.SaveItem(oObject);
			if (oObject.ИДОбъекта == ""){
				СписокСообщений.Insert(0, oObject);
				OnPropertyChanged("СписокСообщений");
			}
			else OnPropertyChanged("СписокСообщенийПереписка");
			// Remembered so that the reply handler, attached next to this per-send СообщенияWEB
			// instance, acts only on the reply for this message.
			ИД = oObject.Id;
			сообщ.Ответ += ПолучитьРезультатОтправки;
			сообщ.Отправить(oObject, false);
			Содержание = "";
			OnPropertyChanged("Содержание");
			СписокКартинок.Clear();
			ИнициализироватьКартинки();
		}
		String ИД;
		/// <summary>
		/// On a matching id it marks the stored message sent and clears the input, and in list mode
		/// it then opens the new message's conversation; IsBusy and СчетчикОбновления are reset
		/// whatever the reply.
		/// </summary>
		void  ПолучитьРезультатОтправки(string ответ, string ошибка)
		{
			if (ответ == ИД)
			{
				var ss = new СообщенияWEB();
				var d = ss.GetItem(ответ);
				d.Отправлен = true;
				ss.SaveItem(d);
				СчетчикМаркеров = 40000;
				OnPropertyChanged("СчетчикМаркеров");
				OnPropertyChanged("СписокСообщений");
				СписокКартинок.Clear();
				ИнициализироватьКартинки();
				Содержание = "";

				if ((ИДОбъекта == null)||( ИДОбъекта == ""))
				{
					ИДОбъекта = ИД;
					OnPropertyChanged("Основание");
				}

			}
			IsBusy = false;
			СчетчикОбновления = 4000;
		}
		public ICommand OnЗакрытьВопрос
		{
			get
			{
				if (onЗакрытьВопрос == null)
				{
					this.onЗакрытьВопрос = new Command
					 (
					  execute: () =>
					  {
						  НажатиеЗакрытьВопрос();
					  },
					  canExecute: () =>
					  {
						  return true;
					  }
					 );
				}
				return onЗакрытьВопрос;
			}
		}
		Xamarin.Forms.Command onЗакрытьВопрос;
		/// <summary>
		/// Setting SelectedMessage to null hits the setter's early return, so nothing beyond
		/// clearing the selection happens.
		/// </summary>
		void  НажатиеЗакрытьВопрос()
		{
			ПоказыватьВопрос = false;
			OnPropertyChanged("ПоказыватьВопрос");
			SelectedMessage = null;
		}
		public ICommand OnПрименитьВопрос
		{
			get
			{
				if (onПрименитьВопрос == null)
				{
					onПрименитьВопрос = new Command
					 (
					  execute: () =>
					  {
						  НажатиеПрименитьВопрос();
					  },
					  canExecute: () =>
					  {
						  return true;
					  }
					 );
				}
				return onПрименитьВопрос;
			}
		}
		Xamarin.Forms.Command onПрименитьВопрос;
		/// <summary>
		/// In list mode with a chosen message, filters by that message's ИДОбъекта (not its Id,
		/// unlike a tap); otherwise the filter is cleared, so applying again from a filtered state
		/// removes it.
		/// </summary>
		void  НажатиеПрименитьВопрос()
		{
			if (ИДОбъекта == "" && ВыбранноеСообщение != null)
			{
				ТипОбъекта = ВыбранноеСообщение.ТипОбъекта;
				НаименованиеОбъекта = ВыбранноеСообщение.НаименованиеОбъекта;
				ИДОбъекта = ВыбранноеСообщение.ИДОбъекта;
			}
			else
			{
				ТипОбъекта = "";
				НаименованиеОбъекта = "";
				ИДОбъекта = "";
			}
			ПоказыватьВопрос = false;
			OnPropertyChanged("ПоказыватьВопрос");
			OnPropertyChanged("ТипОбъекта");
			OnPropertyChanged("НаименованиеОбъекта");
			SelectedMessage = null;
			СчетчикОбновления = 4000;
		}
	}
	
	/// <summary>
	/// Form for a new Item; Save is enabled only while both Text and Description hold non-blank
	/// text.
	/// </summary>
	public class NewItemViewModel : BaseViewModel
	{
		private string text;
		private string description;

		public NewItemViewModel()
		{
			SaveCommand = new Command(OnSave, ValidateSave);
			CancelCommand = new Command(OnCancel);
			// Any property change re-evaluates ValidateSave, so the Save button tracks the typed
			// text.
			this.PropertyChanged +=
				(_, __) => SaveCommand.ChangeCanExecute();
		}

		private bool ValidateSave()
		{
			return !String.IsNullOrWhiteSpace(text)
				&& !String.IsNullOrWhiteSpace(description);
		}

		public string Text
		{
			get => text;
			set => SetProperty(ref text, value);
		}

		public string Description
		{
			get => description;
			set => SetProperty(ref description, value);
		}

		public Command SaveCommand { get; }
		public Command CancelCommand { get; }

		private async void OnCancel()
		{
			// This will pop the current page off the navigation stack
			await Shell.Current.GoToAsync("..");
		}

		private async void OnSave()
		{
			// Each saved item gets a fresh Guid string as its id.
			Item newItem = new Item()
			{
				Id = Guid.NewGuid().ToString(),
				Text = Text,
				Description = Description
			};

			await DataStore.AddItemAsync(newItem);

			// This will pop the current page off the navigation stack
			await Shell.Current.GoToAsync("..");
		}
	}
};

/*
 * Backs a task card screen with three messages: the task's base message (ОснованиеСообщения), the
 * reply being composed (СообщениеОтвет) and an assignment draft (СообщениеПоручение). Setting Item
 * or ОснованиеСообщения starts a background refresh, and Обновить asks СообщенияWEB for the task
 * history; ОтветНаОбновить merges the messages into the correspondence list and ОтветИндексы
 * replaces the page list. Menu commands are chosen by a string parameter and open dialogs or
 * pages, or call СообщенияWEB directly. Sending goes through НажатьОтправить0, which picks a
 * server call by Операция, and the reply handlers reset the form. Обновить does nothing until a
 * base message is set, and nothing while ЭтоНовый is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using evdetro.Data;
using evdetro.Models;
using evdetro.Services;
using evdetro.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace evdetro.ViewModels;

/// <summary>
/// Members used here without being declared, such as Содержание, СписокКартинок, СчетчикОбновления,
/// IsBusy and Navigation, are inherited through BaseViewModelОбъект.
/// </summary>
public class КарточкаЗадачиViewModel : BaseViewModelОбъект
{
	/// <summary>
	/// Static, so every instance shares it; ОтветНаОбновить sets it to zero after each history
	/// response.
	/// </summary>
	public static int Счетчик;

	internal Thread ПотокОбновить;

	private Лицензии item;

	private Сообщение основаниеЗадачи;

	private string иДОбъекта;

	private bool этоНовый;

	private Сообщение основаниеСообщения;

	private string типОбъекта;

	private string наименованиеОбъекта;

	private Сообщение selectedMessage0;

	private Command onДействие;

	private Command onМеню;

	private Command onСброситьФильтр;

	private evdetro.Data.Страница текущаяСтраница;

	private string текстОтбора;

	/// <summary>
	/// Holds the message most recently added by Добавить0, and Удалить0 removes only that one.
	/// Calling Добавить0 twice before Удалить0 leaves the first added message in the list.
	/// </summary>
	private Сообщение буфер;

	private string ИД;

	private Command onЗакрытьВопрос;

	private Command onПрименитьВопрос;

	public ListView SSList { get; set; }

	public Лицензии Item
	{
		get
		{
			return item;
		}
		set
		{
			item = value;
			OnPropertyChanged("Item");
			OnPropertyChanged("Основание");
			СчетчикОбновления = 10000;
			// A non-null value points the assignment draft at this object's Id, types it as
			// Поручение and starts a background refresh. A null value only raises the change
			// notices and sets the counter.
			if (value != null)
			{
				СообщениеПоручение.ИДКонтрагента = Item.Id;
				СообщениеПоручение.ТипСообщения = "Поручение";
				ОбновитьФоново();
			}
		}
	}

	public bool ОткрытоИзКарточкм { get; set; }

	public bool ЕстьОснованиеЗадачи => ОснованиеЗадачи != null;

	public Сообщение ОснованиеЗадачи
	{
		get
		{
			return основаниеЗадачи;
		}
		set
		{
			// ЕстьОснованиеЗадачи has no backing field, so its change notice has to be raised here
			// whenever the parent task changes.
			основаниеЗадачи = value;
			OnPropertyChanged("ЕстьОснованиеЗадачи");
			OnPropertyChanged("ОткрытоИзКарточкм");
			OnPropertyChanged("ОснованиеЗадачи");
		}
	}

	public string Операция { get; set; }

	public ObservableCollection<Сообщение> СписокСообщений { get; set; }

	public Стиль СтильДанные => Стиль.СтильСервиса;

	public string ИДОбъекта
	{
		get
		{
			return иДОбъекта;
		}
		set
		{
			SetProperty(ref иДОбъекта, value, "ИДОбъекта");
		}
	}

	public bool ЭтоНовый
	{
		get
		{
			return этоНовый;
		}
		set
		{
			этоНовый = value;
			// Switching to new mode selects the Новое operation, which НажатьОтправить0 sends
			// through ОтправитьЗадачу, and sets the due date to now. Switching back to false
			// leaves Действие and Операция as they were.
			if (этоНовый)
			{
				Действие = "Новое";
				Операция = "Новое";
				OnPropertyChanged("Действие");
				OnPropertyChanged("Операция");
				ТребуетсяКДате = DateTime.Now;
				OnPropertyChanged("ТребуетсяКДате");
			}
			OnPropertyChanged("ЭтоНовый");
			// The new empty base message is shared with СообщениеОтвет. Its setter copies the
			// executor and parent task from that empty message and starts ОбновитьФоново, but
			// Обновить returns at once because ЭтоНовый is already true.
			if (ЭтоНовый)
			{
				ОснованиеСообщения = new Сообщение();
				СообщениеОтвет = ОснованиеСообщения;
			}
		}
	}

	/// <summary>
	/// Read-only alias of ОснованиеСообщения; code that changes the base message raises Основание
	/// itself where bindings need it.
	/// </summary>
	public Сообщение Основание => ОснованиеСообщения;

	public Сообщение ОснованиеСообщения
	{
		get
		{
			return основаниеСообщения;
		}
		set
		{
			основаниеСообщения = value;
			// A null value is stored and nothing else happens, so the executor, due date and
			// pictures keep their previous values.
			if (основаниеСообщения != null)
			{
				Исполнитель = основаниеСообщения.Исполнитель;
				ИДИсполнитель = основаниеСообщения.Исполнитель;
				ОснованиеЗадачи = основаниеСообщения.Основание as Сообщение;
				OnPropertyChanged("ОснованиеЗадачи");
				OnPropertyChanged("Исполнитель");
				OnPropertyChanged("ОткрытоИзКарточкм");
				// An existing task takes its due date from the message; in new mode the date set
				// by ЭтоНовый is kept.
				if (!ЭтоНовый)
				{
					ТребуетсяКДате = основаниеСообщения.ТребуетсяКДате;
					OnPropertyChanged("ТребуетсяКДате");
				}
				// The field is assigned before this call, so the background refresh reads the new
				// message.
				ОбновитьФоново();
				OnPropertyChanged("ОснованиеСообщения");
				ИДКарточки = ОснованиеСообщения.Id;
				ВостановитьКартинки();
			}
		}
	}

	/// <summary>
	/// The reply being composed. НажатьОтправить0 replaces it with a new object before each send,
	/// and the reply handlers reset it again afterwards.
	/// </summary>
	public Сообщение СообщениеОтвет { get; set; }

	public string ТипОбъекта
	{
		get
		{
			return типОбъекта;
		}
		set
		{
			SetProperty(ref типОбъекта, value, "ТипОбъекта");
		}
	}

	public string НаименованиеОбъекта
	{
		get
		{
			return наименованиеОбъекта;
		}
		set
		{
			SetProperty(ref наименованиеОбъекта, value, "НаименованиеОбъекта");
		}
	}

	public Сообщение ВыбранноеСообщение { get; set; }

	public Сообщение SelectedMessage0
	{
		get
		{
			return selectedMessage0;
		}
		set
		{
			SetProperty(ref selectedMessage0, value, "SelectedMessage0");
			// Works as a tap handler. The tapped message is kept in ВыбранноеСообщение, its
			// pictures (if it has any) open in a КартинкаPopup, and the backing field is then
			// cleared so the bound list shows no selection.
			if (selectedMessage0 != null)
			{
				ВыбранноеСообщение = selectedMessage0;
				if (selectedMessage0.СписокКартинок != null)
				{
					КартинкаPopup popup = new КартинкаPopup();
					(popup.BindingContext as КартинкаViewModel).СписокКартинок = selectedMessage0.СписокКартинок;
					Xamarin.Forms.Application.Current.MainPage.Navigation.ShowPopup(popup);
				}
				selectedMessage0 = null;
				OnPropertyChanged("ВыбранноеСообщение");
				OnPropertyChanged("SelectedMessage0");
			}
		}
	}

	public string Действие { get; set; }

	public ICommand OnДействие
	{
		get
		{
			// Created on first read and reused after that, so every binding gets the same Command
			// instance; the three command properties below follow the same pattern.
			if (onДействие == null)
			{
				onДействие = new Command(НажатиеДейтвие);
			}
			return onДействие;
		}
	}

	public ICommand OnМеню
	{
		get
		{
			if (onМеню == null)
			{
				onМеню = new Command(НажатиеМеню);
			}
			return onМеню;
		}
	}

	public ICommand OnСброситьФильтр
	{
		get
		{
			if (onСброситьФильтр == null)
			{
				onСброситьФильтр = new Command(СброситьФильтр);
			}
			return onСброситьФильтр;
		}
	}

	public evdetro.Data.Страница ТекущаяСтраница
	{
		get
		{
			return текущаяСтраница;
		}
		set
		{
			текущаяСтраница = value;
			// Any non-null page sets the inherited counter to 100000. No change notice is raised
			// for this property.
			if (ТекущаяСтраница != null)
			{
				СчетчикОбновления = 100000;
			}
		}
	}

	public string ТекстОтбора
	{
		get
		{
			return текстОтбора;
		}
		set
		{
			текстОтбора = value;
			OnPropertyChanged("ТекстОтбора");
		}
	}

	public string ВариантОтчета { get; set; }

	private DateTime ДатаОтсечки { get; set; }

	/// <summary>
	/// Date text from the last history response. The next Обновить passes it back to ИсторияЗадачи,
	/// and it stays null until the first response arrives.
	/// </summary>
	private string ДатаОбновленияТХТ { get; set; }

	public ObservableCollection<evdetro.Data.Страница> СписокСтраницПодчиненных { get; set; }

	public ObservableCollection<evdetro.Data.Страница> СписокСтраниц { get; set; }

	/// <summary>
	/// Draft that the menu fills with Адекватность and Действие; the archive and new-task reply
	/// handlers clear its content and executor.
	/// </summary>
	public Сообщение СообщениеПоручение { get; set; }

	public string РежимНовогоВопроса { get; set; }

	public bool РежимДействия { get; set; }

	public bool ОтключениеПотоков { get; set; }

	public int Адекватность
	{
		get
		{
			// Reads through to the base message and returns 0 when there is none.
			// ОтветРезультатОтправкиЗадачи writes the base value and then raises this name.
			if (ОснованиеСообщения != null)
			{
				return ОснованиеСообщения.Адекватность;
			}
			return 0;
		}
	}

	public ICommand OnЗакрытьВопрос
	{
		get
		{
			if (onЗакрытьВопрос == null)
			{
				onЗакрытьВопрос = new Command(ЗакрытьВопрос);
			}
			return onЗакрытьВопрос;
		}
	}

	public ICommand OnПрименитьВопрос
	{
		get
		{
			if (onПрименитьВопрос == null)
			{
				onПрименитьВопрос = new Command(ПрименитьВопрос);
			}
			return onПрименитьВопрос;
		}
	}

	/// <summary>
	/// Handles ВозвратНаГлавную from the page opened by ОткрытьОснованиеЗадачи and clears the busy
	/// flag set before that navigation. Both arguments are ignored.
	/// </summary>
	private void СбросОжидания(string ответ, string ошибка)
	{
		СчетчикОбновления = 4000;
		IsBusy = false;
	}

	private void НажатиеДейтвие(object параметр)
	{
		// A parameter that is not a string makes Операция null. Выход treats null as a pending
		// operation to clear, and НажатьОтправить0 matches no branch for it, so nothing is sent.
		Операция = параметр as string;
		OnPropertyChanged("Операция");
	}

	private async void НажатиеМеню(object параметр)
	{
		// Each branch returns, so at most one runs; a string that matches no branch does nothing.
		if (параметр as string == "Вопрос")
		{
			РежимНовогоВопроса = "Ввод";
			OnPropertyChanged("РежимНовогоВопроса");
			return;
		}
		if (параметр as string == "ОткрытьОснованиеЗадачи")
		{
			// IsBusy stays true until the opened page raises ВозвратНаГлавную, which is handled by
			// СбросОжидания.
			IsBusy = true;
			ОбращениеИзбирателяPage Страница = new ОбращениеИзбирателяPage();
			(Страница.BindingContext as ОбращениеИзбирателяViewModel).ОснованиеСообщения = ОснованиеЗадачи;
			// The opened page receives the parent task as its base message, a flag saying it was
			// opened from a card, and a Лицензии with an empty Id.
			Лицензии обьект = new Лицензии();
			обьект.Id = "";
			(Страница.BindingContext as ОбращениеИзбирателяViewModel).ОткрытоИзКарточкм = true;
			(Страница.BindingContext as ОбращениеИзбирателяViewModel).Item = обьект;
			(Страница.BindingContext as ОбращениеИзбирателяViewModel).ВозвратНаГлавную += СбросОжидания;
			Navigation.PushAsync(Страница);
			return;
		}
		if (параметр as string == "Просмотр")
		{
			// The highlight is cleared before the picture is shown, and the selection is dropped
			// afterwards.
			selectedКартинка.Выделен = false;
			OnPropertyChanged("SelectedКартинка");
			КартинкаViewModel.ПоказатьКартинку(selectedКартинка, false);
			SelectedКартинка = null;
			OnPropertyChanged("SelectedКартинка");
			return;
		}
		if (параметр as string == "Удалить")
		{
			// The picture is taken out of the list first and its Delete is called after that.
			СписокКартинок.Remove(selectedКартинка);
			OnPropertyChanged("СписокКартинок");
			selectedКартинка.Delete();
			return;
		}
		if (параметр as string == "ВыборАдекватности")
		{
			string[] array = new string[2] { "Адекватно", "Неадекватно" };
			string text = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Выберите Адекватность", "Отмена", null, array);
			// Cancel leaves the draft untouched. Dismissing the sheet returns null, which matches
			// neither choice, so only the change notice is raised.
			if (text == "Отмена")
			{
				return;
			}
			if (text == "Адекватно")
			{
				СообщениеПоручение.Адекватность = 1;
			}
			else if (text == "Неадекватно")
			{
				СообщениеПоручение.Адекватность = -1;
			}
			OnPropertyChanged("СообщениеПоручение");
			return;
		}
		if (параметр as string == "Проверка прошла успешно")
		{
			// Sends the check result straight away with СообщениеОтвет as it stands, without going
			// through НажатьОтправить0. Операция is set first because ОтветРезультатОтправкиЗадачи
			// reads it to store 10 on the base message.
			Операция = "Проверка прошла успешно";
			СообщенияWEB сообщенияWEB = new СообщенияWEB();
			сообщенияWEB.Ответ += ОтветРезультатОтправкиЗадачи;
			сообщенияWEB.ЗадачаПроверенаИЗакрыта(СообщениеОтвет, ОснованиеСообщения, false);
			return;
		}
		if (параметр as string == "ВыборПричину")
		{
			string[] array = new string[3] { "Дан исчерпывающий ответ", "Ответ не требуется", "Некорректный вопрос" };
			string text2 = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Выберите важность обсуждения", "Отмена", null, array);
			if (text2 == "Отмена")
			{
				return;
			}
			// All three choices store their own text in the draft's Действие; a dismissed sheet or
			// Cancel leaves Действие unchanged.
			if (text2 == "Дан исчерпывающий ответ")
			{
				СообщениеПоручение.Действие = text2;
			}
			else if (text2 == "Ответ не требуется")
			{
				СообщениеПоручение.Действие = text2;
			}
			else if (text2 == "Некорректный вопрос")
			{
				СообщениеПоручение.Действие = text2;
			}
			OnPropertyChanged("СообщениеПоручение");
			return;
		}
		if (параметр as string == "РежимДействия")
		{
			РежимДействия = true;
			OnPropertyChanged("РежимДействия");
			return;
		}
		if (параметр as string == "ЗакрытьРежимДействия")
		{
			РежимДействия = false;
			OnPropertyChanged("РежимДействия");
			return;
		}
		if (параметр as string == "ОтправитАрхив")
		{
			СообщенияWEB сообщенияWEB2 = new СообщенияWEB();
			сообщенияWEB2.Ответ += ОтветРезультатАрхива;
			// The direction depends on the base message's Архив flag, so a base message must be
			// set. The reply arrives in ОтветРезультатАрхива.
			if (Основание.Архив)
			{
				сообщенияWEB2.ВернутьИзАрхива(ОснованиеСообщения, false);
			}
			else
			{
				сообщенияWEB2.ОтправитьВАрхив(ОснованиеСообщения, false);
			}
			return;
		}
		if (параметр as string == "ОчиститьСодержание")
		{
			Содержание = "";
			OnPropertyChanged("Содержание");
			return;
		}
		if (параметр as string == "Действие Уточнить задание")
		{
			СообщенияWEB сообщенияWEB3 = new СообщенияWEB();
			сообщенияWEB3.Ответ += ОтветРезультатОтправкиЗадачи;
			сообщенияWEB3.УточнитьЗадание(СообщениеОтвет, ОснованиеСообщения, false);
			return;
		}
		if (параметр as string == "Отозвать задачу")
		{
			СообщенияWEB сообщенияWEB4 = new СообщенияWEB();
			сообщенияWEB4.Ответ += ОтветРезультатОтправкиЗадачи;
			сообщенияWEB4.ОтозватьЗадачу(СообщениеОтвет, ОснованиеСообщения, false);
			// Sets Действие and Операция to Задача Отозвана, which ОтветРезультатОтправкиЗадачи
			// maps to 4. Only the notice for Действие is raised here.
			Действие = "Задача Отозвана";
			Операция = "Задача Отозвана";
			OnPropertyChanged("Действие");
			return;
		}
		if (параметр as string == "Выбор сотрудника")
		{
			// Opens the user list in selection mode; the chosen employee comes back through
			// ОбработатьВыбранногоСотрудника.
			СписокПользователейPage page = new СписокПользователейPage(false);
			(page.BindingContext as СписокПользователейViewModel).РежимВыбора = true;
			(page.BindingContext as СписокПользователейViewModel).ОтветСотрудник += ОбработатьВыбранногоСотрудника;
			await Navigation.PushAsync(page);
		}
	}

	public string ИДИсполнитель { get; set; }

	public string Исполнитель { get; set; }

	public DateTime ТребуетсяКДате { get; set; }

	private void ОбработатьВыбранногоСотрудника(Сотрудники сотрудник, string error)
	{
		// Fills the executor that a new task is sent with. The error argument is ignored, and only
		// Исполнитель raises a notice.
		ИДИсполнитель = сотрудник.Id;
		Исполнитель = сотрудник.Наименование;
		OnPropertyChanged("Исполнитель");
	}

	private void ОтветРезультатАрхива(string ответ, string ошибка)
	{
		// The reply is compared as a literal string. без ошибок marks the base as archived and
		// возврат в работу marks it as in work; any other reply changes no flags. In every case
		// the action mode is closed and the draft is cleared.
		if (ответ == "без ошибок")
		{
			ОснованиеСообщения.Архив = true;
			ОснованиеСообщения.Новый = false;
			ОснованиеСообщения.ВРаботе = false;
			OnPropertyChanged("ОснованиеСообщения");
		}
		else if (ответ == "возврат в работу")
		{
			ОснованиеСообщения.Архив = false;
			ОснованиеСообщения.Новый = false;
			ОснованиеСообщения.ВРаботе = true;
			OnPropertyChanged("ОснованиеСообщения");
		}
		РежимДействия = false;
		OnPropertyChanged("РежимДействия");
		СообщениеПоручение.Содержание = "";
		СообщениеПоручение.ИДИсполнитель = "";
		СообщениеПоручение.Исполнитель = "";
		OnPropertyChanged("СписокКартинок");
		OnPropertyChanged("СообщениеПоручение");
		OnPropertyChanged("Основание");
		СчетчикОбновления = 100000;
	}

	private void СброситьФильтр()
	{
		// Each of these goes through SetProperty, and НаименованиеОбъекта is then raised once
		// more.
		ИДОбъекта = "";
		НаименованиеОбъекта = "";
		ТипОбъекта = "";
		OnPropertyChanged("НаименованиеОбъекта");
	}

	public КарточкаЗадачиViewModel()
	{
		// Connects the inherited refresh and send hooks, and creates every collection and draft
		// here, so later code adds to them without null checks. The empty strings make Выход treat
		// the object as not selected.
		ПроцедураОбновить = Обновить;
		ПроцедураОтправить = НажатьОтправить0;
		Операция = "";
		СписокКартинок = new ObservableCollection<Картинка>();
		_ = new СообщенияWEB();
		СписокСообщений = new ObservableCollection<Сообщение>();
		СписокСообщенийПереписка = new ObservableCollection<Сообщение>();
		ИДОбъекта = "";
		НаименованиеОбъекта = "";
		ТипОбъекта = "";
		РежимНовогоВопроса = "Вопрос";
		СообщениеПоручение = new Сообщение();
		СообщениеОтвет = new Сообщение();
		СообщениеОтвет.ТребуетсяКДате = DateTime.Now;
	}

	public void ОбновитьФоново()
	{
		// Runs ОбновитьДанные on a thread-pool thread and does not wait for it.
		Task.Run(delegate
		{
			ОбновитьДанные();
		});
	}

	private void ОбновитьСтатусы()
	{
		СообщенияWEB cообщенияWEB = new СообщенияWEB();
		foreach (Сообщение item in СписокСообщенийПереписка)
		{
			// Only messages that were unread are changed and saved.
			if (!item.Прочитан)
			{
				item.Прочитан = true;
				cообщенияWEB.SaveItem(item);
			}
		}
	}

	public void Обновить()
	{
		// Returns without making a request when ЭтоНовый is true, when no user is signed in or
		// when there is no base message. Otherwise it requests the history since
		// ДатаОбновленияТХТ; messages arrive in ОтветНаОбновить and pages in ОтветИндексы.
		if (ЭтоНовый)
		{
			return;
		}
		СчетчикОбновления = 0;
		_ = new СообщенияWEB();
		_ = ВариантОтчета;
		if (MainViewModel.Пользователь == null || ОснованиеСообщения == null)
		{
			return;
		}
		// A new СообщенияWEB is made on every call, so the handlers attached to it do not build up
		// across refreshes.
		СообщенияWEB сообщенияWEB = new СообщенияWEB();
		сообщенияWEB.ОтветСообщенияСДатой += ОтветНаОбновить;
		сообщенияWEB.СобытиеИндексы += ОтветИндексы;
		сообщенияWEB.ИсторияЗадачи(основаниеСообщения, null, "", "", ДатаОбновленияТХТ, null);
	}

	public void ОтветИндексы(List<KlientDB.Страница> ответ, string ошибка)
	{
		// Replaces the whole collection, so the change notice is needed. Cast requires every item
		// to be an evdetro.Data.Страница at run time.
		СписокСтраниц = new ObservableCollection<evdetro.Data.Страница>(ответ.Cast<evdetro.Data.Страница>());
		OnPropertyChanged("СписокСтраниц");
	}

	public int ПереместитьСообщениеВНачалоСписка(Сообщение лицензия)
	{
		// A message already in the list keeps its place and its index is returned. A message with
		// a new Id is inserted at the top and 0 is returned. Example: with Ids [a,b,c], message b
		// returns 1 and nothing changes, while d returns 0 and the list becomes [d,a,b,c].
		int num = 0;
		foreach (Сообщение item in СписокСообщенийПереписка)
		{
			if (лицензия.Id == item.Id)
			{
				return num;
			}
			num++;
		}
		СписокСообщенийПереписка.Insert(0, лицензия);
		return 0;
	}

	public void ОтветНаОбновить(List<Сообщение> ответ, string дата, string ошибка)
	{
		ДатаОбновленияТХТ = дата;
		Счетчик = 0;
		Счетчик = 0;
		// The first response builds the list from the reply and adds the base message at the end.
		// Later responses merge by Id. The error argument is not checked.
		if (СписокСообщенийПереписка == null || СписокСообщенийПереписка.Count == 0)
		{
			СписокСообщенийПереписка = new ObservableCollection<Сообщение>(ответ);
			СписокСообщенийПереписка.Add(ОснованиеСообщения);
		}
		else
		{
			// Example: with list [a,b] and reply [c,a], c is inserted, giving [c,a,b]. Then a is
			// found at index 1, and its НовыеВложения and ДатаСвязи are copied from the reply.
			foreach (Сообщение item in ответ)
			{
				int index = ПереместитьСообщениеВНачалоСписка(item);
				Сообщение сообщение = СписокСообщенийПереписка[index];
				сообщение.НовыеВложения = item.НовыеВложения;
				сообщение.ДатаСвязи = item.ДатаСвязи;
			}
		}
		OnPropertyChanged("Item");
		IsBusy = false;
	}

	public void Добавить0Фоново()
	{
		// Starts Добавить0 in the background without waiting; Удалить0Фоново below does the same
		// for Удалить0.
		Task.Run(delegate
		{
			Добавить0();
		});
	}

	public void Удалить0Фоново()
	{
		Task.Run(delegate
		{
			Удалить0();
		});
	}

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
	/// Hides the inherited command with one bound to this class's Выход, cached in the inherited
	/// onВыход field.
	/// </summary>
	public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
	public void Выход()
	{
		// Goes back one level per call, in this order: close the picture viewer, clear the
		// selected object (resetting question mode and refreshing), clear the pending operation on
		// an existing task, then the base exit. Example: with an object selected and Операция set
		// to В работу, it takes three calls to leave.
		if (ПросматриватьКартинок)
		{
			ПросматриватьКартинок = false;
			OnPropertyChanged("ПросматриватьКартинок");
		}
		else if (ИДОбъекта != "" && ИДОбъекта != null)
		{
			ИДОбъекта = "";
			РежимНовогоВопроса = "Вопрос";
			OnPropertyChanged("РежимНовогоВопроса");
			Обновить();
		}
		else if (!ЭтоНовый && Операция != "")
		{
			Операция = "";
			OnPropertyChanged("Операция");
		}
		else
		{
			base.Выход();
		}
	}

	private void НажатьОтправить0()
	{
		new СообщенияWEB();
		// Builds a new reply from the typed text and the current pictures and links it to the base
		// message, so ОснованиеСообщения must be set before this runs. The pictures are given the
		// reply's Id as owner before they are packed.
		СообщениеОтвет = new Сообщение();
		СообщениеОтвет.Содержание = Содержание;
		СообщениеОтвет.ТипСообщения = "Поручение";
		СообщениеОтвет.ТипОбъекта = ТипОбъекта;
		СообщениеОтвет.НаименованиеОбъекта = НаименованиеОбъекта;
		СообщениеОтвет.ИДОбъекта = ОснованиеСообщения.Id;
		СообщениеОтвет.СписокКартинок = new List<Картинка>(СписокКартинок);
		foreach (Картинка item in СписокКартинок)
		{
			item.Владелец = СообщениеОтвет.Id;
		}
		СообщениеОтвет.УпаковатьКартинкиСоздатель(СообщениеОтвет.СписокКартинок);
		if (Операция == "Уточнить задание")
		{
			СообщенияWEB сообщенияWEB = new СообщенияWEB();
			сообщенияWEB.Ответ += ОтветРезультатОтправкиЗадачи;
			сообщенияWEB.УточнитьЗадание(СообщениеОтвет, ОснованиеСообщения, false);
		}
		else if (Операция == "Новое")
		{
			СообщенияWEB cообщенияWEB = new СообщенияWEB();
			// Only the Новое branch sets ИДОбъекта to the parent task's Id (or to empty). It also
			// fills the executor, author and due date, needs a signed-in user, and reports to
			// ОтветРезультатОтправки.
			if (ОснованиеЗадачи != null)
			{
				СообщениеОтвет.ИДОбъекта = ОснованиеЗадачи.Id;
			}
			else
			{
				СообщениеОтвет.ИДОбъекта = "";
			}
			СообщениеОтвет.ИДИсполнитель = ИДИсполнитель;
			СообщениеОтвет.Исполнитель = Исполнитель;
			СообщениеОтвет.Автор = MainViewModel.Пользователь.Наименование;
			СообщениеОтвет.ТребуетсяКДате = ТребуетсяКДате;
			cообщенияWEB.Ответ += ОтветРезультатОтправки;
			cообщенияWEB.ОтправитьЗадачу(СообщениеОтвет, false);
		}
		else if (Операция == "В работу")
		{
			СообщенияWEB сообщенияWEB2 = new СообщенияWEB();
			сообщенияWEB2.Ответ += ОтветРезультатОтправкиЗадачи;
			сообщенияWEB2.ВзятьЗадачуВРаботу(СообщениеОтвет, ОснованиеСообщения, false);
		}
		else if (Операция == "Результат выполнения")
		{
			СообщенияWEB сообщенияWEB3 = new СообщенияWEB();
			сообщенияWEB3.Ответ += ОтветРезультатОтправкиЗадачи;
			сообщенияWEB3.ОтправитьОтветНаЗадачу(СообщениеОтвет, ОснованиеСообщения, false);
		}
		else if (Операция == "Ответить на уточнение")
		{
			СообщенияWEB сообщенияWEB4 = new СообщенияWEB();
			сообщенияWEB4.Ответ += ОтветРезультатОтправкиЗадачи;
			сообщенияWEB4.ОтветНаУточнение(СообщениеОтвет, ОснованиеСообщения, false);
		}
		else if (Операция != "Отозвать задачу")
		{
			// Отозвать задачу is sent from НажатиеМеню rather than from here, and an empty or
			// unknown Операция sends nothing. Поставить задачу uses the same ОтветНаУточнение call
			// as Ответить на уточнение.
			if (Операция == "Проверка прошла успешно")
			{
				СообщенияWEB сообщенияWEB5 = new СообщенияWEB();
				сообщенияWEB5.Ответ += ОтветРезультатОтправкиЗадачи;
				сообщенияWEB5.ЗадачаПроверенаИЗакрыта(СообщениеОтвет, ОснованиеСообщения, false);
			}
			else if (Операция == "Имеются замечания")
			{
				СообщенияWEB сообщенияWEB6 = new СообщенияWEB();
				сообщенияWEB6.Ответ += ОтветРезультатОтправкиЗадачи;
				сообщенияWEB6.ИмеютсяЗамечания(СообщениеОтвет, ОснованиеСообщения, false);
			}
			else if (Операция == "Поставить задачу")
			{
				СообщенияWEB сообщенияWEB7 = new СообщенияWEB();
				сообщенияWEB7.Ответ += ОтветРезультатОтправкиЗадачи;
				сообщенияWEB7.ОтветНаУточнение(СообщениеОтвет, ОснованиеСообщения, false);
			}
		}
	}

	private void ОтветРезультатОтправкиЗадачи(string ответ, string ошибка)
	{
		// Any error other than an empty string, null included, leaves the form as it is.
		if (!(ошибка == ""))
		{
			return;
		}
		// Stores a number on the base message that depends on Операция: Задача Отозвана 4,
		// Уточнить задание 2, В работу 1, Результат выполнения 3, Ответить на уточнение and
		// Поставить задачу 0, Проверка прошла успешно 10, Имеются замечания 5. Any other value
		// leaves it unchanged.
		if (Операция == "Задача Отозвана")
		{
			ОснованиеСообщения.Адекватность = 4;
		}
		if (Операция == "Уточнить задание")
		{
			ОснованиеСообщения.Адекватность = 2;
		}
		if (Операция == "В работу")
		{
			ОснованиеСообщения.Адекватность = 1;
		}
		if (Операция == "Результат выполнения")
		{
			ОснованиеСообщения.Адекватность = 3;
		}
		if (Операция == "Ответить на уточнение")
		{
			ОснованиеСообщения.Адекватность = 0;
		}
		if (Операция == "Проверка прошла успешно")
		{
			ОснованиеСообщения.Адекватность = 10;
		}
		if (Операция == "Имеются замечания")
		{
			ОснованиеСообщения.Адекватность = 5;
		}
		if (Операция == "Поставить задачу")
		{
			ОснованиеСообщения.Адекватность = 0;
		}
		// Deletes the reply's stored pictures, sets up the picture list again, and clears the
		// draft text both in memory and under the ConstantSQLite key.
		new КартинкаSQLite().УдалитьПоВладельцу(СообщениеОтвет);
		СчетчикОбновления = 100000;
		СписокКартинок.Clear();
		ИнициализироватьКартинки();
		Содержание = "";
		Операция = "";
		Действие = "";
		OnPropertyChanged("Адекватность");
		OnPropertyChanged("Операция");
		OnPropertyChanged("Действие");
		СчетчикОбновления = 100000;
		// Leaving new mode only raises its notice here, because Действие and Операция were already
		// cleared above.
		ЭтоНовый = false;
		OnPropertyChanged("ЭтоНовый");
		OnВозвратНаГлавную("", "");
		Содержание = "";
		OnPropertyChanged("Содержание");
		new ConstantSQLite().SaveItem("СодержаниеСообщение", "");
		СообщениеОтвет = new Сообщение();
	}

	private void ОтветРезультатОтправки(string ответ, string ошибка)
	{
		if (ошибка == "")
		{
			// The backing field is set directly, so the setter's executor copy, refresh and
			// picture restore do not run. The sent reply becomes the base message, takes the
			// returned Id and is marked as in work.
			основаниеСообщения = СообщениеОтвет;
			ОснованиеСообщения.Id = ответ;
			OnPropertyChanged("ОснованиеСообщения");
			СообщениеОтвет = new Сообщение();
			Содержание = "";
			СписокКартинок.Clear();
			СообщениеПоручение.Содержание = "";
			СообщениеПоручение.ИДИсполнитель = "";
			СообщениеПоручение.Исполнитель = "";
			OnPropertyChanged("СписокКартинок");
			OnPropertyChanged("СообщениеПоручение");
			ОснованиеСообщения.Архив = false;
			ОснованиеСообщения.Новый = false;
			ОснованиеСообщения.ВРаботе = true;
			OnPropertyChanged("ОснованиеСообщения");
			Операция = "";
			Действие = "";
			OnPropertyChanged("Операция");
			OnPropertyChanged("Действие");
			СчетчикОбновления = 100000;
			ЭтоНовый = false;
			OnPropertyChanged("ЭтоНовый");
			OnВозвратНаГлавную("", "");
			СообщениеОтвет = new Сообщение();
		}
	}

	private void ПолучитьРезультатОтправки(string ответ, string ошибка)
	{
		// On an empty error, clears the draft text in memory and in storage and resets the
		// pictures. The counter is set to 10000 whatever the error.
		if (ошибка == "")
		{
			Содержание = "";
			OnPropertyChanged("Содержание");
			new ConstantSQLite().SaveItem("СодержаниеСообщение", "");
			OnPropertyChanged("СписокСообщений");
			СписокКартинок.Clear();
			ИнициализироватьКартинки();
		}
		СчетчикОбновления = 10000;
	}

	private void ЗакрытьВопрос()
	{
		ПоказыватьВопрос = false;
		OnPropertyChanged("ПоказыватьВопрос");
	}

	private void ПрименитьВопрос()
	{
		// The selected object is cleared only when ИДОбъекта is not empty. The question panel is
		// hidden and the notices are raised in every case.
		if (ИДОбъекта != "")
		{
			ТипОбъекта = "";
			НаименованиеОбъекта = "";
			ИДОбъекта = "";
		}
		ПоказыватьВопрос = false;
		OnPropertyChanged("ПоказыватьВопрос");
		OnPropertyChanged("ТипОбъекта");
		OnPropertyChanged("НаименованиеОбъекта");
	}

	private void ЗакрытьФорму()
	{
		// Sets ОтключениеПотоков, calls SQLiteBase.ClicKey, raises ВозвратНаГлавную, and then pops
		// the page without awaiting it.
		ОтключениеПотоков = true;
		SQLiteBase.ClicKey();
		OnВозвратНаГлавную("", "");
		Navigation.PopAsync();
	}
}

/*
 * Edits an Опрос: its name, its questions (Вопрос) and each question's answers (ОтветНаВопрос),
 * using a question panel and an answer panel that open on top of the card. Edits are made on the
 * observable copies СписокВопросов and СписокОтветов and are written back to the model only when a
 * panel closes, on save or on exit. HS holds the hash of Item.ПолучитьТХТ() taken when Item is set
 * or after a successful save; Выход compares it with the current hash to decide whether to ask
 * about unsaved changes. Menu commands arrive as strings through OnМеню.
 */
using evdetro.Data;
using evdetro.Models;

using Шифрование0;

using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Input;

using Xamarin.Forms;

namespace evdetro.ViewModels
{
	internal class КарточкаВидаОпросаViewModel : BaseViewModel
	{
		public Thread ОбновлениеДанные;
		/// <summary>
		/// The baseline used by Выход; it is updated only in the Item setter and in ОтведДобавить.
		/// </summary>
		int HS = 0;
		public Стиль СтильДанные
		{
			get { return Стиль.СтильСервиса; }
		}
		public bool ПоказатьОшибку { get; set; }
		public bool ЭтоВопроса { get; set; }
		public bool ПоказатьВопрос { get; set; }
		public string ТекстПредупреждения { get; set; }
		public event Событие СобытиеОтвет;
		Опрос item;
		public Опрос Item
		{
			get { return item; }
			set
			{
				// A null Item keeps the old HS and the old question list.
				item = value;
				if (item != null)
					HS = item.ПолучитьТХТ().GetHashCode();
				OnPropertyChanged(nameof(Item));
				OnPropertyChanged(nameof(Наименование));
				if (Item != null)
				{
					// The view edits this copy; Item.СписокВопросов is replaced with it again on
					// save and on exit.
					СписокВопросов = new ObservableCollection<Вопрос>(Item.СписокВопросов);
					OnPropertyChanged(nameof(СписокВопросов));
					OnPropertyChanged(nameof(ЕстьСодержимое));
				}
			}
		}
		public bool ЭтоНовый { get; set; }
		public string Наименование
		{
			get
			{
				if (Item == null)
					return "";
				return Item.Наименование;
			}
			set
			{
				if (Item == null)
					return;
				Item.Наименование = value;
				OnPropertyChanged(nameof(Наименование));
				OnPropertyChanged(nameof(ЕстьСодержимое));
			}
		}
		ObservableCollection<Вопрос> cписокВопросов;
		public ObservableCollection<Вопрос> СписокВопросов
		{
			get { return cписокВопросов; }
			set
			{
				cписокВопросов = value;

				OnPropertyChanged(nameof(СписокВопросов));
			}
		}
		ObservableCollection<ОтветНаВопрос> cписокОтветов;
		public ObservableCollection<ОтветНаВопрос> СписокОтветов
		{
			get { return cписокОтветов; }
			set
			{
				cписокОтветов = value;

				OnPropertyChanged(nameof(СписокОтветов));
			}
		}
		public bool ЕстьСодержимое
		{
			get
			{
				try
				{
					// True only when there is a non-empty name and at least one question; if any
					// of these checks throws, the result is true.
					if (Item == null)
						return false;
					if (Item.Наименование == null)
						return false;
					if (Item.Наименование == "")
						return false;
					if (СписокВопросов == null)
						return false;
					if (СписокВопросов.Count == 0)
						return false;
				}
				catch { }

				return true;
			}
		}
		public Вопрос ТекущийЭлемент { get; set; }
		Вопрос выбранныйЭлемент;
		public Вопрос ВыбранныйЭлемент
		{
			get { return выбранныйЭлемент; }
			set
			{
				// A non-null pick makes it the current question, loads a copy of its answers and
				// opens the question panel, then sets the property to null, which takes the null
				// branch and raises the change so the list selection clears.
				if (value != null)
				{
					if (ТекущийЭлемент != null)
						ТекущийЭлемент.Выделен = false;
					ТекущийЭлемент = value;
					СписокОтветов = new ObservableCollection<ОтветНаВопрос>(ТекущийЭлемент.СписокОтветов);
					OnPropertyChanged(nameof(СписокОтветов));
					OnPropertyChanged(nameof(ТекущийЭлемент));
					ПоказатьВопрос = true;
					OnPropertyChanged(nameof(ПоказатьВопрос));
					выбранныйЭлемент = value;
					ВыбранныйЭлемент.Выделен = true;
					ВыбранныйЭлемент = null;
					return;
				}
				выбранныйЭлемент = value;
				OnPropertyChanged(nameof(ВыбранныйЭлемент));
			}
		}
		public bool ПоказатьОтвет { get; set; }
		public ОтветНаВопрос ТекущийОтвет { get; set; }
		ОтветНаВопрос выбранныйОтвет;
		public ОтветНаВопрос ВыбранныйОтвет
		{
			get { return выбранныйОтвет; }
			set
			{
				// Same pattern as ВыбранныйЭлемент, but the answer list is not reloaded; only the
				// change notifications are raised.
				if (value != null)
				{
					if (ТекущийОтвет != null)
						ТекущийОтвет.Выделен = false;
					ТекущийОтвет = value;
					OnPropertyChanged(nameof(СписокОтветов));
					OnPropertyChanged(nameof(ТекущийОтвет));
					ПоказатьОтвет = true;
					OnPropertyChanged(nameof(ПоказатьОтвет));
					выбранныйОтвет = value;
					ВыбранныйОтвет.Выделен = true;
					ВыбранныйОтвет = null;
					return;
				}
				SetProperty(ref выбранныйОтвет, null);
			}
		}
		internal void ОткрытьКарточку()
		{

		}
		public static int Счетчик = 0;
		public bool ОтключениеПотоков = false;
		public bool РежимОжидания { get; set; }
		public ObservableCollection<Опрос> Список { get; set; }
		public КарточкаВидаОпросаViewModel()
		{
			РежимОжидания = true;
			OnPropertyChanged(nameof(РежимОжидания));

			Список = new ObservableCollection<Опрос>();
			СписокВопросов = new ObservableCollection<Вопрос>();
			cписокОтветов = new ObservableCollection<ОтветНаВопрос>();
			// Setting Item here takes the HS baseline for a fresh Опрос and replaces the question
			// collection made on the line above.
			Item = new Опрос();
		}
		public void Закрыть()
		{
			ОтключениеПотоков = true;
		}
		ICommand onМеню;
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
		private void НажатиеМеню(object параметр)
		{
			if ((параметр as string) == "Создать")
			{
				return;
			}
			if ((параметр as string) == "Сохранить")
			{
				
				
				// An id is given only on the first save, so later saves send the same ИД.
				if (Item.ИД == "" || Item.ИД == null)
				{
					Item.ИД = System.Guid.NewGuid().ToString();
				}
				Item.СписокВопросов = new System.Collections.Generic.List<Вопрос>(СписокВопросов);
				
				ОпросWEB о = new ОпросWEB();
				о.Ответ += ОтведДобавить;
				о.ДобавитьВидОпроса(Item, false);

				return;
			}
			if ((параметр as string) == "Обновить")
			{
				// Sets the shared static Счетчик to 10000 and turns on РежимОжидания.
				Счетчик = 10000;
				РежимОжидания = true;
				OnPropertyChanged(nameof(РежимОжидания));
				return;
			}
			if ((параметр as string) == "ЗакрытьОтвет")
			{
				ЗакрытьОтвет();
				return;
			}
			if ((параметр as string) == "ЗакрытьВопрос")
			{
				ЗакрытьВопрос();
				return;
			}
			if ((параметр as string) == "ЗакрытьОшибку")
			{
				ПоказатьОшибку = false;
				OnPropertyChanged(nameof(ПоказатьОшибку));
				return;
			}
			if ((параметр as string) == "Удалить ответ")
			{
				// Removes the answer only from СписокОтветов; the question's own list is replaced
				// when ЗакрытьВопрос succeeds.
				СписокОтветов.Remove(ТекущийОтвет);
				OnPropertyChanged(nameof(СписокОтветов));
				ПоказатьОтвет = false;
				OnPropertyChanged(nameof(ПоказатьОтвет));
				return;
			}
			if ((параметр as string) == "Добавить Вопрос")
			{
				// The new question is added to the list at once, before it has passed the checks
				// in ЗакрытьВопрос.
				ТекущийЭлемент = new Вопрос();
				СписокВопросов.Add(ТекущийЭлемент);
				СписокОтветов = new ObservableCollection<ОтветНаВопрос>(ТекущийЭлемент.СписокОтветов);
				OnPropertyChanged(nameof(СписокВопросов));
				OnPropertyChanged(nameof(ЕстьСодержимое));
				ПоказатьВопрос = true;
				OnPropertyChanged(nameof(ПоказатьВопрос));
				return;
			}
			if ((параметр as string) == "Добавить ответ")
			{
				ТекущийОтвет = new ОтветНаВопрос();
				СписокОтветов.Add(ТекущийОтвет);
				OnPropertyChanged(nameof(СписокОтветов));
				OnPropertyChanged(nameof(ТекущийОтвет));
				ПоказатьОтвет = true;
				OnPropertyChanged(nameof(ПоказатьОтвет));
				return;
			}
			if ((параметр as string) == "Удалить вопрос")
			{
				СписокВопросов.Remove(ТекущийЭлемент);
				OnPropertyChanged(nameof(ТекущийЭлемент));
				ПоказатьВопрос = false;
				OnPropertyChanged(nameof(ПоказатьВопрос));
				return;
			}
			if ((параметр as string) == "ЗакрытьИзменения")
			{
				ПоказатьЕстьИзменения = false;
				OnPropertyChanged(nameof(ПоказатьЕстьИзменения));
				return;
			}
			if ((параметр as string) == "ПродолжитьВыход")
			{
				// Leaves the card without another change check; any unsaved edits are discarded.
				ПоказатьЕстьИзменения = false;
				OnPropertyChanged(nameof(ПоказатьЕстьИзменения));
				base.Выход();
				return;
			}
			if ((параметр as string) == "НазадВопрос")
			{
				ЗакрытьВопрос();
				return;
			}
		}
		/// <summary>
		/// ответ на добовление вида Опроса
		/// </summary>
		private void ОтведДобавить(string даные, string ошибка)
		{
			// Only an empty-string error refreshes the baseline, so after a successful save Выход
			// finds no changes; the result is passed on to СобытиеОтвет either way.
			if (ошибка == "")
				HS = item.ПолучитьТХТ().GetHashCode();
			СобытиеОтвет?.Invoke(даные,ошибка);
		}
		private  void ЗакрытьОтвет()
		{

			// An empty answer keeps the answer panel open and shows an error instead.
			if (ТекущийОтвет.Ответ == "" || ТекущийОтвет.Ответ == null)
			{
				ТекстОшибки = "Поле ОТВЕТ НА ВОПРОС не может быть пустым!!!";
				ТекстПредупреждения = "";
				ТекстВопроса = "";
				ПоказатьОшибку = true;
				OnPropertyChanged(nameof(ТекстОшибки));
				OnPropertyChanged(nameof(ТекстПредупреждения));
				OnPropertyChanged(nameof(ТекстВопроса));
				OnPropertyChanged(nameof(ПоказатьОшибку));
				return;
			}

			ПоказатьОтвет = false;
			OnPropertyChanged(nameof(ПоказатьОтвет));
		}
		private void ЗакрытьВопрос()
		{
			// The question needs a name and at least one answer; if either check fails, the panel
			// stays open.
			if (ТекущийЭлемент.Наименование == "" || ТекущийЭлемент.Наименование == null)
			{
				ТекстОшибки = "Поле ВОПРОС не может быть пустым!!!";
				ТекстПредупреждения = "";
				ТекстВопроса = "";
				ПоказатьОшибку = true;
				OnPropertyChanged(nameof(ТекстОшибки));
				OnPropertyChanged(nameof(ТекстПредупреждения));
				OnPropertyChanged(nameof(ТекстВопроса));
				OnPropertyChanged(nameof(ПоказатьОшибку));
				return;
			}
			if (СписокОтветов.Count == 0)
			{
				ТекстОшибки = "Отсутствуют ответы!!!";
				ТекстПредупреждения = "";
				ТекстВопроса = "";
				ПоказатьОшибку = true;
				OnPropertyChanged(nameof(ТекстОшибки));
				OnPropertyChanged(nameof(ТекстПредупреждения));
				OnPropertyChanged(nameof(ТекстВопроса));
				OnPropertyChanged(nameof(ПоказатьОшибку));
				return;
			}
			ПоказатьВопрос = false;
			OnPropertyChanged(nameof(ПоказатьВопрос));

			// The answers are copied back into the question only after both checks pass.
			ТекущийЭлемент.СписокОтветов = new System.Collections.Generic.List<ОтветНаВопрос>(СписокОтветов);
		}
		/// <summary>
		/// Each back press closes one level: first the answer panel, then the question panel, and
		/// only then the card. Before the card closes, the questions are written into Item and the
		/// hash is compared; if it differs, a prompt is shown whose buttons send ЗакрытьИзменения
		/// or ПродолжитьВыход.
		/// </summary>
		public  void Выход()
		{
			if (ПоказатьОтвет)
			{
				ЗакрытьОтвет(); return;
			}

			if (ПоказатьВопрос)
			{
				ЗакрытьВопрос();
				return;
			}
			Item.СписокВопросов = new System.Collections.Generic.List<Вопрос>(СписокВопросов);

			if (HS != item.ПолучитьТХТ().GetHashCode())
			{
				ПоказатьЕстьИзменения = true;
				OnPropertyChanged(nameof(ПоказатьЕстьИзменения));
				return;
			}
			base.Выход();
		}
		public bool ПоказатьЕстьИзменения { get; set; }
		// The page's back button binds OnВыход; redeclared so it reaches this class's Выход.
		public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
	}
}

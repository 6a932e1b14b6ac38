/*
 * Backs a settings screen for the main page: six display names and six on/off flags are read from
 * ConstantSQLite in the constructor, edited through data binding, and written back when the OnМеню
 * command receives "СохранитьОбщиеНастройки". Each property raises change notification through
 * SetProperty, so bound controls follow both the initial load and later edits. Saving packs every
 * value into a Constant list keyed by the same strings used for loading. It then waits for the
 * store's Ответ event before calling Выход0(true), while "СкрытьРежимНастройкиОбщие" calls
 * Выход0(true) at once without saving.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Services;
using evdetro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.CaldeLin.НастройкиГлавнойСтраницы
{
	public class НастройкиГлавнойСтраницыViewModel : BaseViewModel
	{
		/// <summary>
		/// Backing fields for the six display names; the constructor fills them and later changes
		/// come only through their properties.
		/// </summary>
		string наименованиеПредзаказы;
		string наименованиеОбращенияы;
		string наименованиеОбсуждения;
		string наименованиеМероприятия;
		string наименованиеБилеты;
		string наименованиеАудитории;

		/// <summary>
		/// Backing fields for the three option flags, stored under the "Опция…" keys.
		/// </summary>
		bool опцииОбращение;
		bool опцииОбсуждение;
		bool опцииНовость;
		public string НаименованиеПредзаказы
		{
			get { return наименованиеПредзаказы; }
			set { SetProperty(ref наименованиеПредзаказы, value); }
		}

		public string НаименованиеОбращения
		{
			get { return наименованиеОбращенияы; }
			set { SetProperty(ref наименованиеОбращенияы, value); }
		}

		public string НаименованиеОбсуждения
		{
			get { return наименованиеОбсуждения; }
			set { SetProperty(ref наименованиеОбсуждения, value); }
		}

		public string НаименованиеМероприятия
		{
			get { return наименованиеМероприятия; }
			set { SetProperty(ref наименованиеМероприятия, value); }
		}

		public string НаименованиеБилеты
		{
			get { return наименованиеБилеты; }
			set { SetProperty(ref наименованиеБилеты, value); }
		}

		public string НаименованиеАудитории
		{
			get { return наименованиеАудитории; }
			set { SetProperty(ref наименованиеАудитории, value); }
		}

		public bool ОпцииОбращение
		{
			get { return опцииОбращение; }
			set { SetProperty(ref опцииОбращение, value); }
		}

		public bool ОпцииОбсуждение
		{
			get { return опцииОбсуждение; }
			set { SetProperty(ref опцииОбсуждение, value); }
		}
		public bool ОпцииНовость
		{
			get { return опцииНовость; }
			set { SetProperty(ref опцииНовость, value); }
		}

		bool естьПредзаказы;
		bool естьМероприятия;
		bool естьБилеты;
		public bool ЕстьПредзаказы
		{
			get { return естьПредзаказы; }
			set { SetProperty(ref естьПредзаказы, value); }
		}
		public bool ЕстьМероприятия
		{
			get { return естьМероприятия; }
			set { SetProperty(ref естьМероприятия, value); }
		}
		public bool ЕстьБилеты
		{
			get { return естьБилеты; }
			set { SetProperty(ref естьБилеты, value); }
		}

		public НастройкиГлавнойСтраницыViewModel()
		{
			ConstantSQLite база = new ConstantSQLite();
			// Unlike the other names, this read passes no fallback, so a missing key yields
			// whatever Получить returns by default.
			НаименованиеАудитории = база.Получить("НаименованиеАудитории");
			НаименованиеОбращения = база.Получить("НаименованиеОбращения", "Ваши вопросы");
			НаименованиеОбсуждения = база.Получить("НаименованиеОбсуждения", "Обсуждения");
			НаименованиеМероприятия = база.Получить("НаименованиеМероприятия", "Мероприятия");
			НаименованиеПредзаказы = база.Получить("НаименованиеПредзаказы", "Предзаказы");
			НаименованиеБилеты = база.Получить("НаименованиеБилеты", "Билеты");
			// Each flag defaults to true when its key is absent, so every flag starts as true on a
			// store that holds none of these keys.
			ОпцииОбращение = база.ПолучитьБулево("ОпцияОбращения", true);
			ОпцииОбсуждение = база.ПолучитьБулево("ОпцияОбсуждения", true);
			ОпцииНовость = база.ПолучитьБулево("ОпцияНовости", true);
			ЕстьПредзаказы = база.ПолучитьБулево("ЕстьПредзаказы", true);
			ЕстьМероприятия = база.ПолучитьБулево("ЕстьМероприятия", true);
			ЕстьБилеты = база.ПолучитьБулево("ЕстьБилеты", true);
		}

		/// <summary>
		/// Created lazily on the first read of OnМеню and reused afterwards, so bindings always
		/// receive the same command instance.
		/// </summary>
		Command onМеню;

		public System.Windows.Input.ICommand OnМеню
		{
			get
			{
				if (onМеню == null)
					onМеню = new Command(НажатиеМеню);
				return onМеню;
			}
		}

		public async void НажатиеМеню(object параметр)
		{
			// The parameter is compared as a string; a non-string parameter or any other text
			// matches neither branch and does nothing.
			if (параметр as string == "СохранитьОбщиеНастройки")
			{
				// These Ids must match the keys read in the constructor exactly, or saved values
				// will not be found on the next load; names go in Value, flags in ValueBool.
				var списокДанных = new System.Collections.Generic.List<Constant>
				{

				new Constant{ Id="НаименованиеАудитории",Value=НаименованиеАудитории },
				new Constant{ Id="НаименованиеОбращения",Value=НаименованиеОбращения },
				new Constant{ Id="НаименованиеОбсуждения",Value=НаименованиеОбсуждения },
				new Constant{ Id="НаименованиеМероприятия",Value=НаименованиеМероприятия },
				new Constant{ Id="НаименованиеПредзаказы",Value=НаименованиеПредзаказы },
				new Constant{ Id="НаименованиеБилеты",Value=НаименованиеБилеты },
				new Constant{ Id="ОпцияОбращения",ValueBool=ОпцииОбращение },
				new Constant{ Id="ОпцияОбсуждения",ValueBool=ОпцииОбсуждение },
				new Constant{ Id="ОпцияНовости",ValueBool=ОпцииНовость },
				new Constant{ Id="ЕстьПредзаказы",ValueBool=ЕстьПредзаказы },
				new Constant{ Id="ЕстьМероприятия",ValueBool=ЕстьМероприятия },
				new Constant{ Id="ЕстьБилеты",ValueBool=ЕстьБилеты },

				};

				// A new store object is made for each save, and the handler is attached before the
				// call so a response raised during it still reaches ОтветСохранения.
				ConstantSQLite модельБД = new ConstantSQLite();
				модельБД.Ответ += ОтветСохранения;
				// The four СтильДанные values are passed alongside the list; this view model does
				// not edit them.
				модельБД.УстановитьОсновныеНастройки(СтильДанные.ТорговаяМарка, СтильДанные.Должность, СтильДанные.Слоган,
				СтильДанные.ЛоготипTXT, списокДанных);
			}
			else if (параметр as string == "СкрытьРежимНастройкиОбщие")
			{
				Выход0(true);
			}
		}

		/// <summary>
		/// Runs when the store raises Ответ and calls Выход0(true) whatever ответ and ошибка
		/// contain.
		/// </summary>
		private void ОтветСохранения(string ответ, string ошибка)
		{
			Выход0(true);
		}
	}
}

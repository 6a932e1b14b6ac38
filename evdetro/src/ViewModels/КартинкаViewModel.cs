/*
 * Shows a Картинка in a modal КартинкаПросмотрPage and acts as that page's binding context, where
 * its menu rotates, copies or saves the picture. The static ПоказатьКартинку builds the page,
 * loads the picture into the page's own view model through ПоказатьМедиа and pushes it modally.
 * The static flag БлокировкаSelectedMessage0 is shared by every instance and lets only one viewer
 * open until ВозвратИзПросмотра or ПередВыходом clears it. Picking an item from СписокКартинок, or
 * assigning a list with exactly one entry, leads into that path.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace evdetro.ViewModels
{
	public class КартинкаViewModel : BaseViewModel
	{
		public Стиль СтильДанные
		{
			get { return Стиль.СтильСервиса; }
		}
		public TimeSpan Position { get; set; }
		public TimeSpan Duration { get; set; }
		public bool Видимость { get; set; }
		private bool показыватьКартинку;
		public bool ПоказыватьКартинку
		{
			get { return показыватьКартинку; }
			set
			{
				показыватьКартинку = value;
				OnPropertyChanged(nameof(ПоказыватьКартинку));
				if (ПоказыватьКартинку)
					OnPropertyChanged(nameof(SelectedКартинка0));
			}
		}
		List<Картинка> cписокКартинок;
		public List<Картинка> СписокКартинок
		{
			get { return cписокКартинок; }
			// A list with exactly one picture is opened right away, without waiting for a
			// selection; the constructor's empty list has a count of 0, so it opens nothing.
			set
			{
				SetProperty(ref cписокКартинок, value);
				if (cписокКартинок != null && cписокКартинок.Count == 1)
				{
					selectedКартинка0 = cписокКартинок[0];
					ПоказыватьКартинку = true;
					// The returned task is not awaited, so the setter finishes before the viewer
					// page is pushed.
					ПоказатьКартинку(selectedКартинка0, false);
					OnPropertyChanged(nameof(SelectedКартинка0));
					OnPropertyChanged(nameof(ПоказыватьКартинку));
				}
			}
		}
		Картинка картинка0;
		public Картинка Картинка0
		{
			get
			{
				return картинка0;
			}
			set
			{
				SetProperty(ref картинка0, value);
			}
		}
		/// <summary>
		/// Static, so one open viewer blocks every other КартинкаViewModel from opening another
		/// until the flag is reset.
		/// </summary>
		public static bool БлокировкаSelectedMessage0 = false;
		public string ТипМедиа { get; set; }
		Картинка selectedКартинка0;
		public Картинка SelectedКартинка0
		{
			get { return selectedКартинка0; }
			// Assignments are ignored while a picture is held; a successful pick opens the viewer
			// and then resets the field to null, so the bound list drops its selection and the
			// same item can be picked again.
			set
			{
				if (selectedКартинка0 != null)
					return;
				SetProperty(ref selectedКартинка0, value);
				if (selectedКартинка0 != null)
				{
					try
					{
						ПоказатьКартинку(selectedКартинка0, false);
					}
					catch { }
					selectedКартинка0.Выделен = true;
					SetProperty(ref selectedКартинка0, null);
					OnPropertyChanged(nameof(SelectedКартинка0));


					return;

				}
			}
		}
		bool ИдетПросмотр;
		/// <summary>
		/// Called when the viewer returns: releases the shared lock and clears the selection so
		/// that the next pick is accepted.
		/// </summary>
		internal void ВозвратИзПросмотра(string ответ, string ошибка)
		{
			БлокировкаSelectedMessage0 = false;
			SetProperty(ref selectedКартинка0, null);
			OnPropertyChanged(nameof(SelectedКартинка0));
		}
		public async Task<bool> ПоказатьМедиа(Картинка кр)
		{
			// Writes the field directly, skipping the setter's guard and the viewer launch,
			// because this instance is the viewer page's own context.
			selectedКартинка0 = кр;

			await ПоказатьМедиа0();
			return true;
		}
		public async Task<bool> ПоказатьМедиа0()
		{
			selectedКартинка0.Выделен = true;
			ТипМедиа = selectedКартинка0.ТипМедиа;
			OnPropertyChanged(nameof(ТипМедиа));
			OnPropertyChanged(nameof(SelectedКартинка0));
			return true;
		}
		bool безПреобразований;
		public bool БезПреобразований
		{
			get { return безПреобразований; }
			set
			{
				безПреобразований = value;
				OnPropertyChanged(nameof(БезПреобразований));
			}
		}
		/// <summary>
		/// Returns false when the picture is null or a viewer is already open; otherwise it takes
		/// the lock and returns true once the page is pushed. Media type "1" and every other type
		/// go through the same steps.
		/// </summary>
		public static async Task<bool> ПоказатьКартинку(Картинка кр, bool безПреобразований = false)
		{
			if (кр == null)
				return false;
			if (БлокировкаSelectedMessage0)
				return false;
			БлокировкаSelectedMessage0 = true;

			КартинкаПросмотрPage фр;
			if (кр.ТипМедиа == "1")
			{
				фр = new КартинкаПросмотрPage();
				// Casts the new page's BindingContext, so the page must bind to a
				// КартинкаViewModel for these calls to work.
				await (фр.BindingContext as КартинкаViewModel).ПоказатьМедиа(кр);
				(фр.BindingContext as КартинкаViewModel).ПоказыватьКартинку = true;
				(фр.BindingContext as КартинкаViewModel).БезПреобразований = безПреобразований;
				await Application.Current.MainPage.Navigation.PushModalAsync(фр, false);
			}
			else
			{
				фр = new КартинкаПросмотрPage();

				await (фр.BindingContext as КартинкаViewModel).ПоказатьМедиа(кр);
				(фр.BindingContext as КартинкаViewModel).ПоказыватьКартинку = true;
				(фр.BindingContext as КартинкаViewModel).БезПреобразований = безПреобразований;
				await Application.Current.MainPage.Navigation.PushModalAsync(фр, false);
			}
			return true;
		}
		private void ЗакрытиеКартинки(string ответ, string ошибка)
		{

		}
		public void Обработкавозврата(string ответ, string ошибка)
		{

		}
		public КартинкаViewModel()
		{
			Видимость = true;
			OnPropertyChanged(nameof(Видимость));
			СписокКартинок = new List<Картинка>();

		}
		/// <summary>
		/// Releases the viewer lock if it is held; only when it is not held does it clear
		/// Картинка.БлокировкаSelectedСписок.
		/// </summary>
		public override async Task<bool> ПередВыходом()
		{
			if (БлокировкаSelectedMessage0)
			{
				БлокировкаSelectedMessage0 = false;
			}
			else
			{
				if (Картинка.БлокировкаSelectedСписок)
					Картинка.БлокировкаSelectedСписок = false;
			}
			return true;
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
		private async void НажатиеМеню(object параметр)
		{

			string s = параметр as string;
			if (s == "Повернуть270")
			{
				// Rotation is refused when БезПреобразований is set for this viewer.
				if (БезПреобразований)
					return;
				SelectedКартинка0.Повернуть90(true);
				// A picture with an empty or null ID is rotated in memory only; a picture with an
				// ID is also saved.
				if (SelectedКартинка0.ID != null && SelectedКартинка0.ID != "")
					SelectedКартинка0.Save();
				OnPropertyChanged(nameof(SelectedКартинка0));
				return;
			}
			if (s == "Копировать")
			{
				Картинка.Буфер = SelectedКартинка0;
				await Application.Current.MainPage.DisplayAlert("Уведомление", "Данные помещены в буфер обмена.", "OK");
				return;
			}
			if (s == "Повернуть90")
			{
				if (БезПреобразований)
					return;
				SelectedКартинка0.Повернуть90();
				if (SelectedКартинка0.ID != null && SelectedКартинка0.ID != "")
					SelectedКартинка0.Save();
				OnPropertyChanged(nameof(SelectedКартинка0));
				return;
			}
			if (s == "НажатиеНаМедиа")
			{
				return;
			}
		}
	}
}

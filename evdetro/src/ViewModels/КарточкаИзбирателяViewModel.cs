/*
 * Loads and edits one Лицензии record. Setting ИДItem stores the id in Item, creating one if
 * needed, marks the view busy and asks ЛицензииWEB.UpDateЭлекторат for the record; the reply
 * arrives in ПолучитьОбъект. OnМеню either toggles Блокирован locally or sends Item through Save0,
 * and ПолучитьРезультатСохранения reports the outcome in an alert.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB;
using KlientDB.API;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Лицензии = evdetro.Data.Лицензии;

namespace evdetro.ViewModels
{
    public class КарточкаИзбирателяViewModel : BaseViewModel
	{
		public Стиль СтильДанные
		{
			get
			{
				return Стиль.СтильСервиса;
			}
		}
		public string ИДItem
		{
			// Write-only. A null id is ignored; any other value starts a fresh load of the record.
			set
			{
				if (value != null)
				{
					if (item == null)
					{
						item = new Лицензии();
					}
					item.Id = value;
					IsBusy = true;
					ЛицензииWEB вебОбъект = new ЛицензииWEB();
					вебОбъект.СобытиеЛицензия += new ЛицензииWEB<Лицензии>.СобытиеЛицензия0(ПолучитьОбъект);
					вебОбъект.UpDateЭлекторат(item);
				}
			}
		}
		private Лицензии item;
		public Лицензии Item
		{
			get { return item; }
			set
			{
				item = value;
				OnPropertyChanged("Item");
			}
		}

		private void ПолучитьОбъект(KlientDB.Лицензии сотрудник, string ошибка)
		{
			// Assigns the backing field directly, so the Item change is raised by hand here;
			// Изменен is cleared after every load.
			item = сотрудник as Лицензии;
			Item.Изменен = false;
			OnPropertyChanged("Item");

			IsBusy = false;
		}

		Command onМеню;
		public ICommand OnМеню
		{
			get { return onМеню ?? (onМеню = new Command(НажатиеМеню)); }
		}
		private void НажатиеМеню(object параметр)
		{
			if (параметр as string == "Блокировать")
			{
				Item.Блокирован = !Item.Блокирован;
				OnPropertyChanged("Item");
				return;
            }
			if (параметр as string == "Сохранить")
			{
				IsBusy = true;
				ЛицензииWEB вебОбъект = new ЛицензииWEB();
				вебОбъект.Ответ += ПолучитьРезультатСохранения;
				вебОбъект.Save0(Item);

			}
		}

        private void ПолучитьРезультатСохранения(string ответ, string ошибка)
        {
			IsBusy = false;
			// Any non-empty ошибка counts as failure. Both alerts go through
			// BeginInvokeOnMainThread so they run on the UI thread, whatever thread delivers the
			// reply.
			if (ошибка != "")
            {
				MainThread.BeginInvokeOnMainThread(() =>
				{
					Application.Current.MainPage.DisplayAlert("ОШИБКА", "Сбой связи!!! Попробуйте сохранить еще раз.", "Закрыть");
				});
                return;
            }

			MainThread.BeginInvokeOnMainThread(() =>
			{
				Application.Current.MainPage.DisplayAlert("УВЕДОМЛЕНИЕ", "Карточка избирателя успешно сохранена!!!", "Закрыть");
			});

		}
    }
}

/*
 * A generic list view model for catalogue cards. It opens a tapped element's card and links the
 * list to the periodic refresh loop.
 */
using System;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using evdetro.ViewModels;
using evdetro.Models;
using evdetro.Data;
using evdetro.Views;
using Шифрование0;
using KlientDB;

namespace evdetro.ViewModels
{
	public class BaseViewModelСписок0<T> : BaseViewModelСписокСправочник<T>
		where T : СправочникКарточка<Data.Картинка, Цвет, T>, new()

	{ //Итем клавиши открыть карточку
		public override void ОткрытьКарточку()
		{
			Xamarin.Forms.ContentPage Конструктор = null;

			// Elements with a non-empty Id open the ordinary card form, and the rest open the
			// admin form. Either way the card opens read-only on the same element, and
			// ВозвратНаГлавную calls OnЗакрытиеКарточки.
			if ((ВыбранныйЭлемент as Справочник).Id != "")
			{
				Конструктор = ПолучитьФормуКарточки();
			}
			else
			{
				Конструктор = ПолучитьФормуКарточкиАдмин();
			}

			(Конструктор.BindingContext as BaseViewModelКарточка<T>).ТолькоПросмотр = true;
			(Конструктор.BindingContext as BaseViewModelКарточка<T>).Item = ВыбранныйЭлемент;
			(Конструктор.BindingContext as BaseViewModelКарточка<T>).ВозвратНаГлавную += OnЗакрытиеКарточки;
			ПередОткрытиемКарточки(Конструктор);


			try
			{
				Navigation.PushAsync(Конструктор);
			}
			catch (Exception)
			{

			}

		}

		public BaseViewModelСписок0()
		{
			ВерсияДанных = "";
			// Links the polling loop in BaseViewModelСписок to Обновить.
			ПроцедураОбновить = Обновить;
			Список = new ObservableRangeCollection<T>();
			ТекущаяГруппаИД = "";
		}
	}
}

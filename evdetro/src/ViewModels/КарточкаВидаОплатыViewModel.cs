/*
 * Backs the card for a ВидыОплат entry: it offers three SaleDB.ВидыВзаиморасчетов values to pick
 * from and, after a successful save, copies the id that came back into both Item and ItemBase.
 */
using evdetro.Мероприятия.Data;

using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace evdetro.ViewModels
{
	public class КарточкаВидаОплатыViewModel : BaseViewModelСправочник<ВидыОплат>
	{
		public List<SaleDB.ВидыВзаиморасчетов> CписокВР { get; set; }
		public КарточкаВидаОплатыViewModel()
		{
			// The list is filled once in a fixed order: Безналичные, Наличные, Кредиторская.
			CписокВР = new List<SaleDB.ВидыВзаиморасчетов>();
			CписокВР.Add(SaleDB.ВидыВзаиморасчетов.Безналичные);
			CписокВР.Add(SaleDB.ВидыВзаиморасчетов.Наличные);
			CписокВР.Add(SaleDB.ВидыВзаиморасчетов.Кредиторская);
		}

		public override void Действие(object параметр)
		{
			
		}

		public override void ОтветСохранить(string данные, string ошибка)
		{
			base.ОтветСохранить(данные, ошибка);
			// On any error the ids stay unchanged.
			if (!string.IsNullOrEmpty(ошибка)) return;
			// The id the server gave, so a second save writes the same type.
			Item.Id = ItemBase.Id = данные;
		}
	}
}

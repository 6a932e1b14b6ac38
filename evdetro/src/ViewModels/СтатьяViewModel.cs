/*
 * Loads one article from the server, shows it, and lets the user edit its header, news dates,
 * picture, rating and discussion settings. Edits are held in separate bindable properties such as
 * Наименование, НачалоПубликации and Архив, and are written into Item, and often also into its
 * unchanged copy ItemBase, only when a save or apply command runs. Every button reaches Действие
 * as a string parameter, and server answers come back through event handlers that raise property
 * changes and mostly return to the main page. ТекущаяСтраница names the sub-page in view, where ""
 * is the article itself, and errors are shown through ПоказатьФормуВопроса.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using Шифрование0;
using KlientDB;
using System.Threading;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using static KlientDB.API.СтатьиWEB<evdetro.Data.Статьи, evdetro.Data.Картинка, evdetro.Models.Цвет>;
using Справочник = KlientDB.Справочник;
using Xamarin.Essentials;

namespace evdetro.ViewModels
{
    public class СтатьяViewModel : BaseViewModelКарточка<Статьи>
    {
        /// <summary>
        /// When true, ОткрытьОбсуждение only leaves this page with Выход, because the discussion it
        /// came from is already beneath it, instead of pushing a new discussion page on top.
        /// </summary>
        public bool ОткрытИзОбсуждения { get; set; }
		
		/// <summary>
		/// Backing field for ТекущаяСтраница; the values set in this class are "",
		/// "РедактированиеСтатьи", "Оценка" and "Обсуждение".
		/// </summary>
		private string текущаяСтраница;
		private HtmlWebViewSource нTML;
		private bool этоНовость;
		private bool режимНовости;
		public double Масштаб { get; set; }

        public bool РежимОжидания { get; set; }
        public bool РежимОшибка { get; set; }



        //Поля для странички обсуждения
        public bool ЕстьОбсуждение { get; set; }
		/// <summary>
		/// Discussion settings edited on the "Обсуждение" sub-page: they are copied from Item when
		/// it opens and reach Item only through "ПрименитьНастройки".
		/// </summary>
		public bool Архив { get; set; }
		public bool Скрыть { get; set; }
		public ВидВажности Важность { get; set; }

        /// <summary>
        /// Designers always see statistics; other users see them only when Item.РежимОценкиЧисло is
        /// "2".
        /// </summary>
        public bool ВидимостьСтатистики
        {
            get
            {
                return StartViewModel.РежимДизайна || Item.РежимОценкиЧисло== "2" ;

            }
        }

        public string ТекущаяСтраница
        {
            get => текущаяСтраница;
            set => SetProperty(ref текущаяСтраница, value);
        }

        /// <summary>
        /// Raised twice after a loaded article has content: first with the content text and "",
        /// then with "" and "reload".
        /// </summary>
        public event Событие ДанныеИзменены;
        /// <summary>
        /// Reads the rating stored on the device under "Оценка" plus the article id, which is the
        /// key ОтветНаОценку writes; for id "42" the key is "Оценка42". It gives "" when there is
        /// no Item or nothing is stored.
        /// </summary>
        public string Оценка
        {
            get
            {
				ConstantSQLite db = new ConstantSQLite();
				if (Item == null) { 
					return ""; }
                return db.Получить("Оценка" + Item.Id, "");
            }
        }

        /// <summary>
        /// Each call uses a new СтатьиWEB with ПолучитьОтвет attached, and requests the article
        /// only when it has a non-empty id, so an unsaved article is never fetched.
        /// </summary>
        public override void Обновить()
        {
			СтатьиWEB db = new СтатьиWEB();
			db.ОтветСотрудник += ПолучитьОтвет;
            if (item.Id != "" && item.Id!= null)
            { db.UpDateItem(item);
            }


        }

		public HtmlWebViewSource HTML { get { return нTML; } }
        /// <summary>
        /// Handles the server answer to Обновить: clears IsBusy, then on an empty error copies the
        /// loaded Item into the edit buffers and the title. Designers see "Статья : " plus the
        /// name, and other users see the short summary.
        /// </summary>
        private void ПолучитьОтвет(Статьи сотрудник, string ошибка)
        {
            IsBusy = false;
            if (ошибка == "")
			{ try
				{ 
                    Картинка = Item.Картинка;
                    OnPropertyChanged("Картинка");
                    OnPropertyChanged("НеПустая");
                    if (StartViewModel.РежимДизайна)
                    { Title = "Статья : " + Item.Наименование; }
                    else
                    { Title = Item.КраткоеСодержание; }
                    // A default DateTime (01.01.0001) marks a date that was never set. An unset
                    // start becomes now, and an unset end becomes 90 days from now, so an article
                    // loaded on 10.03 with no end date shows 08.06.
                    DateTime d = new DateTime();
                    ЭтоНовость = Item.ЭтоНовость;
                    if (d == Item.ДатаПубликации)
                    {
                        НачалоПубликации = DateTime.Now;
                    }
                    else
                    { НачалоПубликации = Item.ДатаПубликации; }
                    if (d == Item.ДатаОкончания)
                    { ОкончаниеПубликации = DateTime.Now.AddDays(90); }
                    else
                    { ОкончаниеПубликации = Item.ДатаОкончания; }
                    Наименование = Item.Наименование;
                    КраткоеСодержание = Item.КраткоеСодержание;
                    РежимОценки = Item.РежимОценки;
                    OnPropertyChanged("Наименование");
                    OnPropertyChanged("КраткоеСодержание");
                    OnPropertyChanged("ЭтоНовость");
                    OnPropertyChanged("НачалоПубликации");
                    OnPropertyChanged("ОкончаниеПубликации");
                    OnPropertyChanged("РежимОценки");
                    

                    // Empty content in a format other than "ТХТ" counts as missing data only if
                    // Item.Загружена is false; otherwise nothing is shown.
                    if (item.Содержание == "" && Item.ФорматСодержания != "ТХТ")
                    {
                        if (Item.Загружена== false)
                        { ПоказатьФормуВопроса("", "Данные отсутствуют"); }
                    }
                    else
                    {

                        // "ТХТ" content is also split into the viewer document, with "#$$#" and
                        // "#--#" passed to Заполнить as separators.
                        if (Item.ФорматСодержания == "ТХТ")
                        {
                            Содержание = item.Содержание;
                            OnPropertyChanged("Содержание");
                            (Документ as ДокументПросмотр).Заполнить(item.Содержание, "#$$#", "#--#");
                            
                            
                          

                        }
                        OnPropertyChanged("Item");
                        ДанныеИзменены?.Invoke(сотрудник.Содержание, "");
                        // Thread.Sleep blocks whichever thread delivered the answer for 200 ms
                        // between the two ДанныеИзменены notifications.
                        Thread.Sleep(200);
                        ДанныеИзменены?.Invoke("", "reload");
                    }

                }
				catch (Exception ex)
				{
                    // An exception while copying fields is shown as an error, and the
                    // notifications below still run, as they do after success.
                    ПоказатьФормуВопроса("", ex.Message);

                }
                OnPropertyChanged("Item");
                OnPropertyChanged("HTML");
                OnPropertyChanged("ВидимостьСтатистики");

            }
            else { 
                ПоказатьФормуВопроса("", ошибка); }
        }

        /// <summary>
        /// Every caller in this class passes "" as the question, so only the error text carries
        /// meaning.
        /// </summary>
        private void ПоказатьФормуВопроса(string вопрос,string ошибка)
        { 
             
            ПоказыватьВопрос = true;
            ТекстВопроса = вопрос;
            ТекстОшибки = ошибка;
            OnPropertyChanged("ПоказыватьВопрос");
            OnPropertyChanged("ТекстВопроса");
            OnPropertyChanged("ТекстОшибки");

        }
		internal void ОбработкаВыделения(string ответ, string дополнение)
        {

        }

		public bool ЭтоНовость
        {
			get { return этоНовость;}
			set { этоНовость = value; OnPropertyChanged("ЭтоНовость"); }
		}
		public bool РежимНовости
        {
			get { return режимНовости; }
			set { режимНовости = value; OnPropertyChanged("РежимНовости"); }
		}

		public DateTime НачалоПубликации { get; set; }
		public DateTime ОкончаниеПубликации { get; set; }
		public string Наименование { get; set; }
		public string КраткоеСодержание { get; set; }

		public string Содержание { get; set; }


		public string РежимОценки { get; set; }



        /// <summary>
        /// Gives the bindings a document, a picture, an empty text and an empty Статьи before the
        /// first answer arrives; Масштаб starts at 1.
        /// </summary>
        public СтатьяViewModel()
        {
			Документ = new ДокументПросмотр();
			Картинка = new Картинка();

            ТекущаяСтраница = "";
            Масштаб = 1;
			Содержание = "";
			Item = new Статьи();

            
            					
        }
        /// <summary>
        /// Refills the header buffers from Item, so buffer edits left from an earlier cancelled
        /// session are discarded.
        /// </summary>
        public void НачатьРедактировать()
		{

			ТекущаяСтраница = "РедактированиеСтатьи";
			Наименование = Item.Наименование;
			КраткоеСодержание = Item.КраткоеСодержание;
			OnPropertyChanged("Наименование");
			OnPropertyChanged("КраткоеСодержание");
		} 
		/// <summary>
		/// Callback of the editor page: adopts the returned document, stores its text in
		/// Item.Содержание and passes that text to СохранитьКэш.
		/// </summary>
		private void ПолучитьДокумент(ДокументПросмотр данные, string ошибка)
        {
			Документ = данные;
			OnPropertyChanged("Документ");
			Item.Содержание = (Документ as ДокументПросмотр).ПолучитьТХТ();
			СохранитьКэш(Item.Содержание);
		}
        
        /// <summary>
        /// A command that is not a string matches no branch. The chain of branches ends after
        /// "Отменить Изменения", and a second chain starts at "Обсуждение", so each parameter is
        /// tested against both. Because the names differ, at most one branch runs. The base handler
        /// always runs first.
        /// </summary>
        public override async void Действие(object параметр)
        {
            base.Действие(параметр);
            if (параметр as string == "Программа")
			{
            }
            else if (параметр as string == "Оценить")
            {
				ТекущаяСтраница = "Оценка";
				OnPropertyChanged("ТекущаяСтраница");
			}
			else if (параметр as string == "Статистика")
			{
                // Statistics are built from the whole article, labelled "ВСЕГО", and shown as a
                // popup over the current main page.
                Статистика статистика = new Статистика();
				статистика.Заполнить(Item);
				статистика.НаименованиеПериода = "ВСЕГО";
				СтатистикаPopup popap = new СтатистикаPopup();
				(popap.BindingContext as СтатистикаViewModel).БазовыйЭлемент = статистика;
				Xamarin.CommunityToolkit.Extensions.NavigationExtensions.ShowPopup(Application.Current.MainPage.Navigation, popap);
				

			}
			else if (параметр as string == "ПоказатьМедиа")
			{
				await Картинка.ПросмотретьМедиа(new List<Картинка>() { Картинка });
            }
			else if (параметр as string == "РежимНовости")
			{

	
				// Articles without an id have not been saved yet, so news dates cannot be set for
				// them. A date the date pickers hold at their minimum (01.01.1900) counts as unset.
				if (Item.Id == "") { return; }
				if (НачалоПубликации <= new DateTime(1900, 1, 1)) 
				{ НачалоПубликации = DateTime.Now; }
				if (ОкончаниеПубликации <= new DateTime(1900, 1, 1))
				{ ОкончаниеПубликации = DateTime.Now.AddDays(90); }
				OnPropertyChanged("НачалоПубликации");
				OnPropertyChanged("ОкончаниеПубликации");

				РежимНовости = true;
			}else if (параметр as string == "РедактироватьСтатью")
			{
				НачатьРедактировать();
			}
			else if (параметр as string == "РедактироватьСодержимое")
			{
				// The editor gets this same document instance in read-only mode. Its returned
				// document comes back through ПолучитьДокумент, and its return to the main page
				// runs СбросОжидания. PushAsync is not awaited.
				РедакторPage page = new РедакторPage();
				(page.BindingContext as РедакторViewModel).Документ = Документ as ДокументПросмотр;
				(page.BindingContext as РедакторViewModel).ТолькоПросмотр = true;
				(page.BindingContext as РедакторViewModel).ОтветДокумент += ПолучитьДокумент;
                (page.BindingContext as РедакторViewModel).ВозвратНаГлавную += СбросОжидания;
                Navigation.PushAsync(page);
			}
			else if (параметр as string == "Сохранить Новость")
			{
				// No answer handler is attached, so the news fields are sent and the page returns
				// to the main page without waiting for the server.
				СтатьиWEB db = new СтатьиWEB();
				// The unchanged copy takes the fields sent too, so leaving finds no unsaved changes in them.
				Item.ЭтоНовость = ItemBase.ЭтоНовость = ЭтоНовость;
				Item.ДатаПубликации = ItemBase.ДатаПубликации = НачалоПубликации;
				Item.ДатаОкончания = ItemBase.ДатаОкончания = ОкончаниеПубликации;	
				Item.РежимОценки = ItemBase.РежимОценки = РежимОценки;
				OnPropertyChanged("Item");
				// Only the listed server fields are sent; the names in the list differ from the
				// property names.
				db.Save(Item, "ЭтоНовость, ПубликацияНачало, ПубликацияЗавершение,РежимОценки");
				РежимНовости = false;
				ТекущаяСтраница = "";
                OnВозвратНаГлавную("", "");

			}
            else if (параметр as string == "Сохранить Шапку")
            {
                // The answer, holding the article id, is handled by ЗавершениеСохраненияСтатьи;
                // the branch itself also returns to the main page at once.
                СтатьиWEB db = new СтатьиWEB();
                db.Ответ += ЗавершениеСохраненияСтатьи;
                Item.Наименование = Наименование;
                Item.КраткоеСодержание = КраткоеСодержание;
                Item.Картинка = Картинка;
                if (Item.Картинка != null && Item.Картинка.КартинкаТХТ != "" && Item .Картинка.КартинкаТХТ!= null )
                {
                    // A picture that has content but no id gets a new GUID here, and the article
                    // keeps that id in картинкиИД.
                    if ( Item.Картинка.ID==null || Item.Картинка.ID=="")
                    {
                        Item.Картинка.ID = Guid.NewGuid().ToString();
                    }
                    Item.картинкиИД= Item.Картинка.ID;
                    // Media type "1" is appended after "#", so picture id "abc" becomes "abc#1".
                    if (Картинка.ТипМедиа == "1")
                    {
                        Item.картинкиИД = Item.картинкиИД + "#" + Картинка.ТипМедиа;
                    }
                  
                }
                OnPropertyChanged("Наименование");
                OnPropertyChanged("КраткоеСодержание");
                // A "ТХТ" article is saved whole, passing "" as the field list; any other format
                // saves only the listed header fields.
                if (Item.ФорматСодержания== "ТХТ")
                {
                    db.Save(Item, "");
                }
                else
                { db.Save(Item, "Наименование, КраткоеСодержание,КартинкиИД,КартинкаТХТ,IdParent"); }
                
                // Refills the unchanged copy from the saved item so that leaving does not report
                // these fields as unsaved changes.
                ItemBase.Заполнить(item);
                Title = "Статья : " + Item.Наименование;
                OnPropertyChanged("Item");
                OnPropertyChanged("Содержание");
                РежимНовости = false;
                ТекущаяСтраница = "";
                OnВозвратНаГлавную("", "");
            }
            else if (параметр as string == "Отменить Изменения")
            {
                РежимНовости = false;
				ТекущаяСтраница = "";

			}
			if (параметр as string == "Обсуждение")
			{
				// A new article without an id has no discussion to configure.
				if (Item.Id == "") { return; }


				ЕстьОбсуждение = Item.ЕстьОбсуждение;
				Архив = Item.Архив;
				Скрыть = Item.Скрыть;
				Важность = Item.Важность;

				OnPropertyChanged("ЕстьОбсуждение");
				OnPropertyChanged("Архив");
				OnPropertyChanged("Скрыть");
				OnPropertyChanged("Важность");
				ТекущаяСтраница = "Обсуждение";
			}
            else if (параметр as string == "Отменить")
            {
				ПоказыватьВопрос = false;
				OnPropertyChanged("ПоказыватьВопрос");
				// Cancelling the error form leaves the article page altogether.
				Выход();
            }
			else if (параметр as string == "ИзменитьИзбранность")
			{
				// Flips the favourite flag in Item and its unchanged copy together and sends only
				// the "ГлавнаяСтраница" field.
				if (Item.Id == "") { return; }
				Item.Избранное = !Item.Избранное;
				ItemBase.Избранное = Item.Избранное;
				СтатьиWEB db = new СтатьиWEB();
				db.Save(Item, "ГлавнаяСтраница");
			}
			else if (параметр as string == "ЗакрытьСтраницу")
			{
				ТекущаяСтраница = "";
			}
			else if (параметр as string == "Повторить")
			{
				// IsBusy is cleared again by ПолучитьОтвет when the reload answers.
				IsBusy = true;
				ПоказыватьВопрос = false;
				OnPropertyChanged("ПоказыватьВопрос");
				Обновить();
			}
			else if (параметр as string == "Закрыть Ошибку")
			{
				РежимОшибка = false;
				OnPropertyChanged("РежимОшибка");
			}
			else if (параметр as string == "ИзменитьОтображение")
			{
				// Hiding and the discussion flag stay opposite: after a toggle to hidden,
				// ЕстьОбсуждение becomes false. Nothing is saved until "ПрименитьНастройки".
				Скрыть = !Скрыть;
				ЕстьОбсуждение = !Скрыть;
				OnPropertyChanged("ЕстьОбсуждение");
				OnPropertyChanged("Архив");
				OnPropertyChanged("Скрыть");
				OnPropertyChanged("Важность");
			}
			else if (параметр as string == "ИзменитьОбсуждение")
			{
				Архив = !Архив;
				OnPropertyChanged("ЕстьОбсуждение");
				OnPropertyChanged("Архив");
				OnPropertyChanged("Скрыть");
				OnPropertyChanged("Важность");

			}
			else if (параметр as string == "ИзменитьВажность")
			{
				string[] names = new[]{"Обыкновенное","Важное","Архиважное" };
				// A result other than the three names, for example null, leaves Важность
				// unchanged, though the notifications still run.
				var result = await Application.Current.MainPage.DisplayActionSheet("Выберите важность обсуждения", "Отмена", null, names);
				if (result == "Отмена") { return; }
				else if (result == "Обыкновенное")
				{
					Важность = ВидВажности.Обыкновенное;
				}
				else if (result == "Важное")
				{
					Важность = ВидВажности.Важное;
				}
				else if (result == "Архиважное")
				{
					Важность = ВидВажности.Архиважное;
				}
				OnPropertyChanged("ЕстьОбсуждение");
				OnPropertyChanged("Архив");
				OnPropertyChanged("Скрыть");
				OnPropertyChanged("Важность");
			}
			else if (параметр as string == "ИзменитьРежимОценки")
			{
				// The first option is an empty string, so choosing it sets РежимОценки to "". Only
				// null or "Отмена" leave it as it was.
				string[] names = new[] { "", "Только Оценка", "Оценка и Общий Результат" };
				var result = await Application.Current.MainPage.DisplayActionSheet("Выберите вариант оценки", "Отмена", null, names);
				if (result == null || result == "Отмена") { return; }
				РежимОценки = result;
				OnPropertyChanged("РежимОценки");
			}

			else if (параметр as string == "ПрименитьНастройки")
			{
				Item.Архив = ItemBase.Архив = Архив;
				Item.Важность= ItemBase.Важность = Важность;
				Item.Скрыть= ItemBase.Скрыть = Скрыть;
				Item.ЕстьОбсуждение= ItemBase.ЕстьОбсуждение = ЕстьОбсуждение;
				Item.РежимОценки = ItemBase.РежимОценки = РежимОценки;
				СтатьиWEB db = new СтатьиWEB();
				db.Ответ += ОтветПрименить;
				// Settings are applied in Item and its unchanged copy (so leaving finds no unsaved
				// changes in them); the page closes when the server answers without error.
				db.ДобавитьОбсуждение(Item);

			}
			else if (параметр as string == "ВыборКартинки")
			{
				// Only designers may change the picture.
				if (StartViewModel.РежимДизайна) {
                ВыборКартинки();
                }
            }
            else if (параметр as string == "ОткрытьОбсуждение")
            {
                ОткрытьОбсуждение();
            }
            else if (параметр as string == "ОценкаХорошо")
            {
                УстановитьОценку("Хорошо");
            }
            else if (параметр as string == "ОценкаУлыбка")
            {
                УстановитьОценку("Улыбка");
            }
            else if (параметр as string == "ОценкаУдивление")
            {
                УстановитьОценку("Удивление");
            }
            else if (параметр as string == "ОценкаЗлость")
            {
                УстановитьОценку("Злость");
            }
            else if (параметр as string == "ОценкаГрусть")
            {
                УстановитьОценку("Грусть");
            }
            else if (параметр as string == "ОценкаПлохо")
            {
                УстановитьОценку("Плохо");
            }

        }

        /// <summary>
        /// Closes the rating sub-page and sends the rating. ОтветНаОценку stores the server's
        /// answer on the device.
        /// </summary>
        private void УстановитьОценку(string оценка)
        {
            ТекущаяСтраница = "";
            СтатьиWEB db = new СтатьиWEB();
            db.Ответ += ОтветНаОценку;
            db.УстановитьОценку(Item, оценка);
        }

        /// <summary>
        /// Stores the answer text under the same key Оценка reads, then refreshes Оценка.
        /// </summary>
        private void ОтветНаОценку(string ответ, string ошибка)
        {
            ConstantSQLite db = new ConstantSQLite();
            db.SaveItem("Оценка" + Item.Id, ответ);
            OnPropertyChanged("Оценка");
        }

        /// <summary>
        /// On an error the form is shown and the page stays open. Otherwise the answer is taken as
        /// the article id and written to both Item and ItemBase, so a newly created article keeps
        /// its id.
        /// </summary>
        private void ЗавершениеСохраненияСтатьи(string ответ, string ошибка)
        {
            if (!string.IsNullOrEmpty(ошибка))
            {
                ПоказатьФормуВопроса("", ошибка);
                return;
            }
            Item.Id = ответ;
            ItemBase.Id = ответ;
            // The save uploaded pictures of its own, read from the saved text: the blocks shown take their state.
            foreach (var строка in (Документ as ДокументПросмотр).Строки)
                строка.СписокКартинок?.ForEach(к => { к.ВложениеВыгружено = new Картинка(к.ID).ВложениеВыгружено; к.OnPropertyChanged("СтатусВидео"); });
            OnPropertyChanged("Item");
            OnВозвратНаГлавную("", "");
        }

        /// <summary>
        /// Sets IsBusy before pushing the page; СбросОжидания is attached to the discussion page's
        /// return. Designers get the ОбсуждениеПолитикPage, everyone else the ОбсуждениеPage, both
        /// bound to this same Item.
        /// </summary>
        private void ОткрытьОбсуждение()
        {
            if (ОткрытИзОбсуждения == true)
            { Выход();
                return;
            }

            IsBusy = true;
            if (StartViewModel.РежимДизайна == false)
            {

                ОбсуждениеPage page = new ОбсуждениеPage();
                (page.BindingContext as ОбсужденияViewModel).Item = Item;
                (page.BindingContext as ОбсужденияViewModel).ОткрытИзСтатьи = true;
                (page.BindingContext as ОбсужденияViewModel).ВозвратНаГлавную += СбросОжидания;
                Navigation.PushAsync(page);
            }
            else
            { ОбсуждениеПолитикPage page = new ОбсуждениеПолитикPage();
                (page.BindingContext as ОбсуждениеПолитикViewModel).Item = Item;
                (page.BindingContext as ОбсуждениеПолитикViewModel).ОткрытИзСтатьи = true;
                (page.BindingContext as ОбсуждениеПолитикViewModel).ВозвратНаГлавную += СбросОжидания;
                Navigation.PushAsync(page);
            }

        }
        /// <summary>
        /// "Просмотр видео" is offered only when the current picture has media type "1". "Файл"
        /// hands ДобавитьКартинкуСтрока to the picker as its callback, and a null photo result
        /// leaves the picture as it was.
        /// </summary>
        private async void ВыборКартинки()
        {
           var тип = new[] { "Файл", "Фото, Видео" };
            if (Картинка != null && Картинка.ТипМедиа == "1")
            { тип = new[] { "Файл", "Фото, Видео", "Просмотр видео" }; }
            var result = await Application.Current.MainPage.DisplayActionSheet("Выберите действие", "Отмена", null, тип);
            if (result == "Файл")
            {

                Картинка.ВыборКартинки(ДобавитьКартинкуСтрока);
            }
            else if (result == "Фото, Видео")
            {
                Картинка кртинка= await Картинка.СнятьФото(800);
                if (кртинка != null)
                { 
                    ДобавитьКартинку(кртинка); 
                }
                
            }
			else if (result=="Просмотр видео")
            {
				// The viewing task is started and not awaited.
				_ = Картинка.ПросмотретьМедиа(new List<Картинка>() { Картинка });
			}
        }
        /// <summary>
        /// Marks the picture as created here, saves it and makes it current; the article's link to
        /// it changes only in "Сохранить Шапку".
        /// </summary>
        private void ДобавитьКартинку(evdetro.Data.Картинка кр)
        {
            кр.ЭтоСоздатель = true;
            кр.Save();
            Картинка = кр;
            OnPropertyChanged("Картинка");
            OnPropertyChanged("НеПустая");
        }
		
        /// <summary>
        /// Builds a new picture from the picked text with a fresh GUID, then saves it and makes it
        /// current, like ДобавитьКартинку.
        /// </summary>
        private void ДобавитьКартинкуСтрока(string s)
        {
            Картинка новая = new Картинка();
            новая.КартинкаТХТ = s;
            новая.ID = Guid.NewGuid().ToString();
            новая.ЭтоСоздатель = true;
            var длина = новая.КартинкаТХТ.Length;

            новая.Save();
            Картинка = новая;
            OnPropertyChanged("Картинка");
            OnPropertyChanged("НеПустая");
 
        }

        /// <summary>
        /// Any non-empty error leaves the settings sub-page open with nothing shown; "" counts as
        /// success and returns to the main page.
        /// </summary>
        private void ОтветПрименить(string ответ, string ошибка)
        {
            if (ошибка!="") { return; }
            OnPropertyChanged("Item");
            РежимНовости = false;
            ТекущаяСтраница = "";
            OnВозвратНаГлавную("", "");

        }
		/// <summary>
		/// Gives the base class the page used for the article list.
		/// </summary>
		public override ContentPage ПолучитьФормуСписка()
		{
			return new СписокСтатейPage();
		}
	}
}

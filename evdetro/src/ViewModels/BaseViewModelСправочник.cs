/*
 * Edits one reference item through a draft. Setting Item keeps the given object as ItemBase and
 * works on a clone unless ТолькоПросмотр is set, then asks the server for fresh data on items that
 * are not new. Сохранить sends the draft; a successful reply copies it into ItemBase and raises
 * ВозвратНаГлавную with "Обновить", which the list screen uses to refresh soon. ПередВыходом
 * compares draft and base hashes and shows an unsaved-changes prompt instead of closing. The menu
 * commands let the user save, leave anyway or dismiss the prompt, and the card text can also be
 * cached locally per type and Id.
 */
using KlientDB;
using KlientDB.API;
using evdetro.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ConstantSQLite = evdetro.Models.ConstantSQLite;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Вьюмодель форма элемент
    /// </summary>
    /// <typeparam name="F"></typeparam>
    public class BaseViewModelСправочник<F> : BaseViewModel where F : Справочник, new()
    {
        public F item;
        /// <summary>
        /// если истина то карточка работает без клонирования объекта
        /// </summary>
        public Boolean ТолькоПросмотр { get; set; }
        public F Item
        {
            get { return item; }
            set
            {
                // ItemBase always holds the object that was passed in, so the list keeps its own
                // reference and only a successful save changes it.
                ItemBase = value;
                if (ItemBase != null)
                {
                    if (ТолькоПросмотр)
                        item = ItemBase;
                    else  item = ItemBase.Clone() as F; // создаем черновик
                    ПослеУстановкиОбъект();
                    // New items are skipped inside Обновить, so only existing items are fetched.
                    Обновить(); // запускаем поиск на сервере
                }
                else
                {
                    item = value;
                }
                OnPropertyChanged("Item");
            }
        }
        public F ItemBase { get; set; }

        public Boolean ДозагружатьДанные { get; set; }

        public BaseViewModelСправочник()
        {
        }

        /// <summary>
        /// Срабатывает перед сохранением, в карточке документа тут проходит обработка списков
        /// </summary>
        public virtual void ПередСохранением()
        {
        }

        private Boolean былНовыйПриСохранении;

        public virtual void Сохранить()
        {
            ПередСохранением();
            СправочникиWEB<F> webListСправочник = new СправочникиWEB<F>();
            webListСправочник.ОтветНаСохранение += new Шифрование0.Событие(ОтветСохранить);
            // The draft is marked as not new before sending; once the server confirms, it is copied back
            // into the base object so the unsaved-changes check sees no difference.
            былНовыйПриСохранении = item.ЭтоНовый;
            item.ЭтоНовый = false;
            webListСправочник.Save(item, "");
        }

        public virtual void ПослеУстановкиОбъект()
        {

        }


        private Command onМеню;
        public ICommand OnМеню
        {
            get
            {
                if (onМеню == null)
                    onМеню = new Command(НажатиеМеню);
                return onМеню;
            }
        }
        public Boolean ПоказатьЕстьИзменения { get; set; }
        public virtual async void НажатиеМеню(object параметр)
        {
            if (параметр as String == "Сохранить")
            {
                Сохранить();
                return;
            }
            if (параметр as String == "ПродолжитьВыход")
            {
                Выход0(true);
                return;
            }
            if (параметр as String == "ЗакрытьИзменения")
            {
                ПоказатьЕстьИзменения = false;
                OnPropertyChanged("ПоказатьЕстьИзменения");
                return;
            }
            Действие(параметр);
        }
        public virtual void ОтветСохранить(string данные, string ошибка)
        {
            IsBusy = false;
            // On failure the draft's new flag is restored, so a later save sends it as new again,
            // and nothing is copied into ItemBase.
            if (!String.IsNullOrEmpty(ошибка))
            {
                item.ЭтоНовый = былНовыйПриСохранении;
                OnPropertyChanged("IsBusy");
                return;
            }
            ItemBase.Заполнить<F>(item);
            OnВозвратНаГлавную("Обновить", "");
            OnPropertyChanged("IsBusy");
        }

        public virtual void Действие(object параметр)
        {
        }

        public virtual void ПередОбновлением()
        {
        }

        public virtual void Обновить()
        {
            ПередОбновлением();
            // A new item has nothing on the server to fetch yet.
            if (Item.ЭтоНовый) return;
            СправочникиWEB<F> webListСправочник = new СправочникиWEB<F>();
            webListСправочник.ОтветОбъект += new СобытиеОбъект(ПолучитьОтвет);
            webListСправочник.UpDateItem(Item, "");
        }

        public virtual void ПолучитьОтвет(Object данные, string ошибка)
        {
            IsBusy = false;
            OnPropertyChanged("Item");
        }

        /// <summary>
        /// Обновление по кэшу
        /// </summary>
        public void СохранитьКэш(string Содержание)
        {
            ConstantSQLite констант = new ConstantSQLite();
            // The cache key is "Карточка" plus the runtime type name, with the Id appended when
            // there is one. For a type X with Id "12" the key is "КарточкаX12". All new items of
            // one type share the key without the Id.
            if ((Item.Id == "") || (Item.Id == null))
                констант.SaveItem("Карточка" + Item.GetType().Name, Содержание);
            else
                констант.SaveItem("Карточка" + Item.GetType().Name + Item.Id, Содержание);
        }

        public void СбросОжидания(string ответ, string ошибка)
        {
            IsBusy = false;
            // Only the reply "Обновить" triggers a reload.
            if (ответ == "Обновить")
                Обновить();
        }

        public string ВосстановитьКэш()
        {
            ConstantSQLite констант = new ConstantSQLite();
            if (Item.Id == "" || Item.Id == null)
                return констант.Получить("Карточка" + Item.GetType().Name, null);
            else
                return констант.Получить("Карточка" + Item.GetType().Name + Item.Id, null);
        }

        /// <summary>
        /// обработка перед закрытием формы 
        /// возвращает истину если изменений нет и форму можно закрыть
        /// </summary>
        public override async Task<bool> ПередВыходом()
        {            
            // если объект менялся
            if ((ТолькоПросмотр == false) && (Item.GetHash() != ItemBase.GetHash()))
            {
                ПоказатьЕстьИзменения = true;
                OnPropertyChanged("ПоказатьЕстьИзменения");
                return false;
            }
            return true;
        }

        public virtual ContentPage ПолучитьФормуСписка()
        {
            return null;
        }
    }
}

/*
 * Backs a card for editing one poll. The questions of Item are copied into СписокВопросов, and the
 * answers of the question being edited into СписокОтветов. Edits happen on these collections:
 * ЗакрытьВопрос copies the answers back to the question, and saving or exiting copies the
 * questions back into Item. HS holds the hash code of the text from ПолучитьОпросТХТ, taken when
 * Item is set, after a server refresh and after a successful save. Выход compares HS with a fresh
 * hash to decide whether to warn about unsaved changes. OnМеню sends each string parameter to an
 * editing, dialog, picker or ОпросWEB server action.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Xamarin.Forms;
using System.Windows.Input;
using Xamarin.Essentials;

namespace evdetro.ViewModels
{
    public class КарточкаОпросаViewModul:BaseViewModel
    {
        public Thread ОбновлениеДанные;

        /// <summary>
        /// Baseline for change detection. When the poll text is the same as at the last load,
        /// refresh or save, the hashes match and Выход leaves without a prompt.
        /// </summary>
        int HS;

        public bool ОтключениеПотоков;

        public Стиль СтильДанные
        {
            get
            {
                return Стиль.СтильСервиса;
            }
        }

        public bool ПоказатьОшибку { get; set; }

        public bool ЭтоВопроса { get; set; }
        public bool ПоказатьВопрос { get; set; }
        public string ТекстПредупреждения { get; set; }
        

        public event Шифрование0.Событие СобытиеОтвет;

        Опрос item;
        public Опрос Item
        {
            get { return item; }
            set
            {
                item = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("Наименование");
                // The hash is taken before any server call, so a poll with no ИД, such as the
                // empty one built in the constructor, still gets a baseline and is never sent for
                // refresh.
                if (Item != null)
                {
                    string hsItem = item.ПолучитьОпросТХТ();
                    HS = hsItem.GetHashCode();
                    // Copying into an ObservableCollection lets the view add and remove questions
                    // without touching Item.СписокВопросов until save or exit.
                    СписокВопросов = new ObservableCollection<Вопрос>(Item.СписокВопросов);
                    OnPropertyChanged("СписокВопросов");
                    OnPropertyChanged("ЕстьСодержимое");
                    ОпросWEB вебОбъект = new ОпросWEB();
                    // The handler is attached before the request so the reply reaches
                    // ОбновитьКарточку.
                    вебОбъект.Ответ += ОбновитьКарточку;
                    if (Item.ИД != "" && Item.ИД != null)
                    {
                        вебОбъект.ОбновитьКарточкуОпроса(Item, false);
                    }

                }

            }
        }

        /// <summary>
        /// Rebuilds the question list from the refreshed Item and retakes HS, so the loaded content
        /// becomes the new baseline and counts as unchanged.
        /// </summary>
        private void ОбновитьКарточку(string ответ, string ошибка)
        {
            OnPropertyChanged("Item");
            СписокВопросов = new ObservableCollection<Вопрос>(Item.СписокВопросов);
            OnPropertyChanged("СписокВопросов");
            string hsItem = item.ПолучитьОпросТХТ();
            HS = hsItem.GetHashCode();
        }

        public bool ЭтоНовый { get; set; }

        /// <summary>
        /// Proxies Item.Наименование: it reads "" and ignores writes while Item is null. It also
        /// raises ЕстьСодержимое, which depends on the name.
        /// </summary>
        public string Наименование
        {
            get
            {
                if(Item==null)
                {
                    return "";
                }
                return Item.Наименование;

            }
            set
            {
                if(Item==null)
                {
                    return;
                }
                Item.Наименование = value;
              
                OnPropertyChanged("Наименование");
                OnPropertyChanged("ЕстьСодержимое");
            }
        }
        private ObservableCollection<Вопрос> cписокВопросов;
        public ObservableCollection<Вопрос> СписокВопросов
        {
            get
            {
                return cписокВопросов;
            }
            set
            {
                cписокВопросов = value;
                OnPropertyChanged("СписокВопросов");
            }
        }

        private ObservableCollection<ОтветНаВопрос> cписокОтветов;
        public ObservableCollection<ОтветНаВопрос> СписокОтветов
        {
            get
            {
                return cписокОтветов;
            }
            set
            {
                cписокОтветов = value;
                OnPropertyChanged("СписокОтветов");
            }
        }

        /// <summary>
        /// True only when Item has a non-empty name and at least one question. For example, name
        /// "A" with zero questions gives false. If a check throws, the empty catch falls through to
        /// true.
        /// </summary>
        public bool ЕстьСодержимое
        {
            get
            {
                
                try
                {
                    if (Item == null)
                    {
                        return false;
                    }
                    if (Item.Наименование == null)
                    {
                        return false;
                    }
                    if (Item.Наименование == "")
                    {
                        return false;
                    }
                    if (СписокВопросов == null)
                    {
                        return false;
                    }
                    if (СписокВопросов.Count == 0)
                    {
                        return false;
                    }

                }
                catch { }
                
                return true;
            }
        }

        public Вопрос ТекущийЭлемент { get; set; }
        private Вопрос выбранныйЭлемент;
        public Вопрос ВыбранныйЭлемент
        {
            get
            {
                return выбранныйЭлемент;
            }
            // A non-null value unmarks the previous question, makes the value current, loads its
            // answers into СписокОтветов and opens the question editor. It then sets the property
            // to null so the list selection clears and the same row can be tapped again.
            set
            {
                if(value!=null)
                {
                    if (ТекущийЭлемент != null)
                    {
                        ТекущийЭлемент.Выделен = false;
                    }
                    ТекущийЭлемент = value;
                    СписокОтветов = new ObservableCollection<ОтветНаВопрос>(ТекущийЭлемент.СписокОтветов); 
                    OnPropertyChanged("СписокОтветов");
                    OnPropertyChanged("ТекущийЭлемент");
                    ПоказатьВопрос = true;
                    OnPropertyChanged("ПоказатьВопрос");

                    выбранныйЭлемент = value;
                    ВыбранныйЭлемент.Выделен = true;
                    // This recursive call takes the null branch below, which stores null and
                    // raises the change.
                    ВыбранныйЭлемент = null;
                    return;
                }
                выбранныйЭлемент = value;

                OnPropertyChanged("ВыбранныйЭлемент");
            }
        }

        public bool ПоказатьОтвет { get; set; }
        public ОтветНаВопрос ТекущийОтвет { get; set; }
        private ОтветНаВопрос выбранныйОтвет;
        public ОтветНаВопрос ВыбранныйОтвет
        {
            get
            {
                return выбранныйОтвет;
            }
            set
            {
                // Works like ВыбранныйЭлемент: it marks the tapped answer as current, opens the
                // answer editor, then clears the selection with a recursive null assignment that
                // goes through SetProperty.
                if (value != null)
                {

                    if (ТекущийОтвет != null)
                    {
                        ТекущийОтвет.Выделен = false;
                    }
                    ТекущийОтвет = value;
                    OnPropertyChanged("СписокОтветов");
                    OnPropertyChanged("ТекущийОтвет");
                    ПоказатьОтвет = true;
                    OnPropertyChanged("ПоказатьОтвет");

                    выбранныйОтвет = value;
                    ВыбранныйОтвет.Выделен = true;
                    ВыбранныйОтвет = null;
                    return;
                }
                SetProperty(ref выбранныйОтвет, value, "ВыбранныйОтвет");

            }
        }
        
        internal void ОткрытьКарточку()
        {
        }
        public bool РежимОжидания { get; set; }
        public ObservableCollection<Опрос> Список { get; set; }
        public КарточкаОпросаViewModul()
        {
            // Item is assigned last, through its setter, so the new empty poll gets its HS
            // baseline and its question list.
            РежимОжидания = true;
            OnPropertyChanged("РежимОжидания");
            Список = new ObservableCollection<Опрос>();

            СписокВопросов = new ObservableCollection<Вопрос>();
            cписокОтветов = new ObservableCollection<ОтветНаВопрос>();

            Item = new Опрос();
        }

        public void Закрыть()
        {
            if(ОбновлениеДанные!=null)
            {
                ОбновлениеДанные.Abort();
            }
        }

        Command onМеню;
        public ICommand OnМеню
        {
            get { return onМеню ?? (onМеню = new Command(НажатиеМеню)); }
        }
        private void НажатиеМеню(object параметр)
        {
                if (параметр as string == "Сохранить")
                {

                    // A poll gets a GUID id on its first save; later saves send the same id, and
                    // only polls with an id can be refreshed.
                    if (Item.ИД == "" || Item.ИД == null)
                    {
                        Item.ИД = Guid.NewGuid().ToString();
                    }

                    // The edited questions are copied into Item before sending. HS changes only
                    // when ОтведДобавить reports success.
                    Item.СписокВопросов = new List<Вопрос>(СписокВопросов);
               
                    ОпросWEB вебОбъект = new ОпросWEB();
                    вебОбъект.Ответ += ОтведДобавить;
                    вебОбъект.ДобавитьОпроса(Item, false);

                    return;

                }

                if (параметр as string == "Обновить")
                {
               
                    // Reads the poll again from the server into the card, as opening a saved poll does.
                    if (Item.ИД != "" && Item.ИД != null)
                    {
                        ОпросWEB вебОбъект = new ОпросWEB();
                        вебОбъект.Ответ += ОбновитьКарточку;
                        вебОбъект.ОбновитьКарточкуОпроса(Item, false);
                    }

                    // РежимОжидания is set whether or not a refresh was started.
                    РежимОжидания = true;
                    OnPropertyChanged("РежимОжидания");
                    return;

                }

                if (параметр as string == "ЗакрытьОтвет")
                {

                    ЗакрытьОтвет();
                    return;
                }

                if (параметр as string == "ЗакрытьВопрос")
                {

                    ЗакрытьВопрос();
                    return;
                }

                if (параметр as string == "ЗакрытьОшибку")
                {

                    ПоказатьОшибку = false;
                    OnPropertyChanged("ПоказатьОшибку");
                    return;
                }

                if (параметр as string == "Удалить ответ")
                {

                    // Removes the answer only from the editing collection; the question's own list
                    // is replaced when ЗакрытьВопрос passes its checks.
                    СписокОтветов.Remove(ТекущийОтвет);
                    OnPropertyChanged("СписокОтветов");
                    ПоказатьОтвет = false;
                    OnPropertyChanged("ПоказатьОтвет");
                    return;
                }

                if (параметр as string == "Добавить Вопрос")
                {

                    // The empty question joins the list at once and its editor opens.
                    // ЗакрытьВопрос then demands a name and at least one answer before the editor
                    // closes.
                    ТекущийЭлемент = new Вопрос();
                    СписокВопросов.Add(ТекущийЭлемент);
                    СписокОтветов = new ObservableCollection<ОтветНаВопрос>(ТекущийЭлемент.СписокОтветов);
                    OnPropertyChanged("СписокВопросов");
                    OnPropertyChanged("ЕстьСодержимое");
                    ПоказатьВопрос = true;
                    OnPropertyChanged("ПоказатьВопрос");

                    return;
                }

                if (параметр as string == "Добавить ответ")
                {

                    ТекущийОтвет= new ОтветНаВопрос();
                    СписокОтветов.Add(ТекущийОтвет);
                    OnPropertyChanged("СписокОтветов");
                    OnPropertyChanged("ТекущийОтвет");
                    ПоказатьОтвет = true;
                    OnPropertyChanged("ПоказатьОтвет");

                    return;
                }

                if (параметр as string == "Удалить вопрос")
                {

                    // Removes the current question from the editing list; Item is updated only on
                    // save or exit.
                    СписокВопросов.Remove(ТекущийЭлемент);
                    OnPropertyChanged("ТекущийЭлемент");
                    ПоказатьВопрос = false;
                    OnPropertyChanged("ПоказатьВопрос");

                    return;
                }

            if(параметр as string== "ЗакрытьИзменения")
            {
                ПоказатьЕстьИзменения = false;
                OnPropertyChanged("ПоказатьЕстьИзменения");
                return;
            }

            if (параметр as string == "ПродолжитьВыход")
            {
                ПоказатьЕстьИзменения = false;
                OnPropertyChanged("ПоказатьЕстьИзменения");
                // Calls base.Выход directly, skipping the hash check in this class's Выход, so
                // unsaved edits are dropped.
                base.Выход();
                return;
            }

            if(параметр as string=="ВыборМестоПубликации")
            {
                ВыборМестоПубликации();
                return;
            }
            if (параметр as string == "ЗакрытьНастройки")
            {
                ПоказатьНастойки = false;
                OnPropertyChanged("ПоказатьНастойки");
                return;
            }
            if (параметр as string == "ОткрытьНастройки")
            {
                ПоказатьНастойки = true;
                OnPropertyChanged("ПоказатьНастойки");
                return;
            }
            if (параметр as string == "ВыборМомента")
            {
                ВыборМомента();
                return;
            }

            if(параметр as string=="ВыборВидаОпроса")
            {
                ВыборВидаОпроса();
                return;
            }

            if(параметр as string=="ВыборОбсуждения")
            {
                ВыборОбсуждения();
                return;
            }
        }

        private void ВыборОбсуждения()
        {
            СписокОбсужденийПолитикPage страница = new СписокОбсужденийПолитикPage();
            ((СписокОбсужденийПолитикViewModel)страница.BindingContext).OnВыбор += ОтветВыбораОбсуждения;
            Navigation.PushModalAsync(страница, true);
        }

        private void ОтветВыбораОбсуждения(Статьи обсуждение, string ошибка)
        {
            // Stores the article chosen on the modal page into Item; ошибка is not checked.
            Item.Обсуждение = обсуждение;
            OnPropertyChanged("Item");
        }

        private void ВыборВидаОпроса()
        {
            СписокВидовОпросовPage страница = new СписокВидовОпросовPage();
            ((СписокВидовОпросов)страница.BindingContext).OnВыбор += ОтветВыбораВидаОпроса;
            Navigation.PushModalAsync(страница, true);

        }

        private void ОтветВыбораВидаОпроса(Опрос ответ)
        {
            // Takes both the id and the name from the chosen poll type, so the poll's own name is
            // overwritten.
            Item.ИДАнкеты = ответ.ИД;
            Item.Наименование = ответ.Наименование;
            OnPropertyChanged("Item");

        }

        /// <summary>
        /// "Перед" maps to 0 and "После" to 100. Cancel or any other answer leaves the value as it
        /// was, but the Item change is still raised.
        /// </summary>
        private async void ВыборМомента()
        {
            string[] cars = { "Перед", "После" };
            string action = await Application.Current.MainPage.DisplayActionSheet("Выберите момент публикации", "Отмена", null, cars);
            if(action== "Перед")
            {
                Item.МоментОтображения = 0;
            }
            else if (action == "После")
            {
                Item.МоментОтображения = 100;
            }
            OnPropertyChanged("Item");
        }
        /// <summary>
        /// "Обсуждение" maps to 200, "Список" to 100 and "Главная" to 0; cancel leaves
        /// МестоПубликации unchanged.
        /// </summary>
        private async void ВыборМестоПубликации()
        {
            string[] cars = { "Обсуждение", "Список", "Главная"};
            string action = await Application.Current.MainPage.DisplayActionSheet("Выберите место публикации", "Отмена", null, cars);
            if (action == "Обсуждение")
            {
                Item.МестоПубликации = 200;
            }
            else if(action=="Список")
            {
                Item.МестоПубликации = 100;
            }
            else if (action == "Главная")
            {
                Item.МестоПубликации = 0;
            }


            OnPropertyChanged("Item");
        }

        private void ОтведДобавить(string даные, string ошибка)
        {
            // On failure the error panel shows the server text and HS is kept, so exiting still
            // prompts about changes. On success HS is retaken and a confirmation appears on the UI
            // thread.
            if (ошибка != "")
            {
                ТекстОшибки = ошибка;
                ПоказатьОшибку = true;
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ПоказатьОшибку");
                return;
            }

            HS = item.ПолучитьОпросТХТ().GetHashCode();

            MainThread.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage.DisplayAlert("УВЕДОМЛЕНИЕ", "Опрос успешно сохранен!!!", "Закрыть");
            });
        }

        private void ЗакрытьОтвет()
        {
            // An empty or null answer keeps the editor open. The warning and question texts are
            // blanked so only the error shows.
            if(ТекущийОтвет.Ответ==""||ТекущийОтвет.Ответ==null)
            {
                ТекстОшибки = "Поле ОТВЕТ НА ВОПРОС не может быть пустым!!!";
                ТекстПредупреждения = "";
                ТекстВопроса = "";
                ПоказатьОшибку = true;
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ТекстПредупреждения");
                OnPropertyChanged("ТекстВопроса");
                OnPropertyChanged("ПоказатьОшибку");
                return;
            }
            ПоказатьОтвет = false;
            OnPropertyChanged("ПоказатьОтвет");
            
        }
        private void ЗакрытьВопрос()
        {
            // The checks run in order: first a name is required, then at least one answer. For
            // example, a named question with no answers gets "Отсутствуют ответы!!!" and stays
            // open.
            if (ТекущийЭлемент.Наименование == "" || ТекущийЭлемент.Наименование == null)
            {
                ТекстОшибки = "Поле ВОПРОС не может быть пустым!!!";
                ТекстПредупреждения = "";
                ТекстВопроса = "";
                ПоказатьОшибку = true;
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ТекстПредупреждения");
                OnPropertyChanged("ТекстВопроса");
                OnPropertyChanged("ПоказатьОшибку");
                return;
            }

            if (СписокОтветов.Count==0)
            {
                ТекстОшибки = "Отсутствуют ответы!!!";
                ТекстПредупреждения = "";
                ТекстВопроса = "";
                ПоказатьОшибку = true;
                OnPropertyChanged("ТекстОшибки");
                OnPropertyChanged("ТекстПредупреждения");
                OnPropertyChanged("ТекстВопроса");
                OnPropertyChanged("ПоказатьОшибку");
                return;
            }

            ПоказатьВопрос = false;
            OnPropertyChanged("ПоказатьВопрос");

            // The answers are written back to the question only after both checks pass.
            ТекущийЭлемент.СписокОтветов = new List<ОтветНаВопрос>(СписокОтветов);

        }

        public bool ПоказатьЕстьИзменения { get; set; }
        public bool ПоказатьНастойки { get; set; }
        /// <summary>
        /// new hides the base command so the exit binding reaches this class's Выход instead of the
        /// base one.
        /// </summary>
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        /// <summary>
        /// Exit first closes any open answer or question editor, each needing its own step. It then
        /// compares the current text hash with HS and shows the unsaved-changes prompt instead of
        /// leaving if they differ. "ПродолжитьВыход" clears the prompt and leaves without saving.
        /// </summary>
        public new void Выход()
        {
            if (ПоказатьОтвет)
            {
                ЗакрытьОтвет();
                return;
            }
            if (ПоказатьВопрос)
            {
                ЗакрытьВопрос();
                return;
            }

            // The questions are copied into Item before hashing so that list edits change the
            // compared text.
            Item.СписокВопросов = new List<Вопрос>(СписокВопросов);


            string hsItem=item.ПолучитьОпросТХТ();
            int hs1 = hsItem.GetHashCode();

            if (HS!= hs1)
            {
                ПоказатьЕстьИзменения = true;
                OnPropertyChanged("ПоказатьЕстьИзменения");
                return;
            }

            base.Выход();
        }
    }
}

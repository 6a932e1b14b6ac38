/*
 * Base view models for list and message screens. BaseViewModelСписок runs a polling loop that
 * calls ПроцедураОбновить each time a tick counter passes 200, and other code forces an early
 * refresh by setting that counter to 4000. BaseViewModelОбъект adds a message draft: its text and
 * picture IDs are read from and written to ConstantSQLite, and its pictures are saved with owner
 * "o" plus the card ID. Sending runs ПроцедураОтправить on a background task. Before sending, the
 * draft can be moved into buffer fields and restored from them, and ЗавершениеОтправки puts the
 * sent message at the top of both lists and deletes the draft pictures.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading;
using evdetro.Views;
using System.Collections.ObjectModel;
using KlientDB;
using evdetro.Models;
using evdetro.Data;
using static evdetro.CaldeLin.МодальноеОкноPop.МодальноеОкно;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Parameterless callback type for the refresh and send procedures that derived view models
    /// assign.
    /// </summary>
    public delegate void ФункцияВызова();

    public class BaseViewModelСписок : BaseViewModel
    {
        public ФункцияВызова ПроцедураОбновить;
        public int СчетчикОбновления { get; set; }


        /// <summary>
        /// Blocks its thread until СчетчикСтоп becomes true, sleeping 100 ms per tick, and calls
        /// ПроцедураОбновить on that same thread.
        /// </summary>
        public void ОбновитьДанные()
        {
            // Starting at 4000 makes the first tick exceed 200, so the first refresh happens at
            // once. After the reset to 0, the counter must climb to 201 again, so refreshes come
            // about every 201 ticks, roughly 20 seconds plus the refresh time.
            СчетчикОбновления = 4000;

            while (true)
            {
                if (СчетчикСтоп) return;
                СчетчикОбновления++;

                if (СчетчикОбновления > 200)
                {
                    ПроцедураОбновить.Invoke();

                    СчетчикОбновления = 0;
                }
                // Checked again after a refresh, which may take a while, so a stop request skips
                // the sleep.
                if (СчетчикСтоп) return;
                System.Threading.Thread.Sleep(100);
            }
        }

        public List<Сообщение> СписокСообщений { get; set; }

        public  ObservableCollection<Сообщение> cписокСообщенийПереписка;
        /// <summary>
        /// Set through SetProperty so bindings are notified when the whole collection is replaced.
        /// </summary>
        public ObservableCollection<Сообщение> СписокСообщенийПереписка
        {
            get { return cписокСообщенийПереписка; }
            set { SetProperty(ref cписокСообщенийПереписка, value); }
        }


    }

    public class BaseViewModelОбъект : BaseViewModelСписок
    {
        public ФункцияВызова ПроцедураОтправить;

        public string ИДКарточки
        {
            get; set;
        }

        public bool ЭтоНовый { get; set; }

        /// <summary>
        /// The draft text is stored per card under the key "СодержаниеСообщение" plus ИДКарточки. A
        /// null card ID reads as "". A write turns a null ID into "" and null text into "".
        /// </summary>
        public string Содержание
        { 
            get
            {
                if (ИДКарточки == null) return "";
                    var k = new ConstantSQLite(); ;

                    return k.Получить("СодержаниеСообщение" + ИДКарточки); ;

            }

            set
            {
                if (ИДКарточки == null) ИДКарточки = "";

                var k = new ConstantSQLite(); k.SaveItem("СодержаниеСообщение" + ИДКарточки, value ?? "");
                OnPropertyChanged("Содержание");

            }
        }


        public Сообщение ОснованиеСообщения { get; set; }

        public ObservableCollection<Картинка> СписокКартинок { get; set; }



        public bool ЕстьОснование
        {
            get
            {
                // True whenever a message is being replied to or based on, whatever its contents.
                if (ОснованиеСообщения == null) return false;

                return true;
            }
        }

        public bool ЕстьОснованиеКартинки
        {
            get
            {
                // True only when a base message exists and has at least one picture.
                if (ОснованиеСообщения == null) return false;
                if (ОснованиеСообщения.СписокКартинок == null) return false;
                if (ОснованиеСообщения.СписокКартинок.Count == 0) return false;

                return true;
            }
        }

        public void УстановитьОснование(object сообщение)
        {
            // An argument that is not a Сообщение sets the base to null, and the three
            // notifications refresh every binding that depends on it.
            var сообщ = сообщение as Сообщение;
            ОснованиеСообщения = сообщ;

            OnPropertyChanged("ОснованиеСообщения");
            OnPropertyChanged("ЕстьОснованиеКартинки");
            OnPropertyChanged("ЕстьОснование");
        }

        public bool Показывать { get; set; }

        public BaseViewModelОбъект()
        {
            СписокКартинок = new ObservableCollection<Картинка>();
        }


        //Хранение данных о картинках  при создании сообщения
        public  string КартинкиИД
        {
            get
            {
                // Unlike Содержание, this uses one key shared by all cards.
                var k = new ConstantSQLite(); 
                return k.Получить("КартинкиИД");
            }

            set
            {
                var k = new ConstantSQLite(); 
                k.SaveItem("КартинкиИД", value ?? "");
            }
        }

        //Если сообщения уже создано, то список картинок не будет совпадать со списком картинок созданного сообщения. Список востанавливается при поворотах экрана или переходах.
        public void ВостановитьКартинки()
        {
            if (!ЭтоНовый)
            {
                // The "o" prefix matches the owner that ДобавитьКартинку stamps on each picture,
                // so this reloads the pictures saved for this card.
                string кар = "o" + ИДКарточки;
                var k = new КартинкаSQLite(); 
                СписокКартинок = new ObservableCollection<Картинка>(k.GetItems(кар));
                OnPropertyChanged("СписокКартинок");
            }
        }

        public void ОчиститьКартинки()
        {
            // Clears both the visible list and the stored ID string, keeping the two in step.
            СписокКартинок.Clear();
            КартинкиИД = "";
            OnPropertyChanged("СписокКартинок");
        }

        public void ИнициализироватьКартинки()
        {
            string s = ""; string p = "";

            if (СписокКартинок != null)
            {
                foreach (var картинка in СписокКартинок)
                {
                    // Builds a comma-joined ID list: for example, pictures with IDs "a" and "b"
                    // give "a,b". An empty or null list stores "".
                    s = s + p + картинка.ID; p = ",";

                }
            }
            КартинкиИД = s;
            OnPropertyChanged("СписокКартинок");

        }


        Картинка selectedКартинка0;

        public Картинка SelectedКартинка0
        {
            get { return selectedКартинка0; }
            set
            {

                // Selecting shows the picture and then clears the selection, so the same item can
                // be tapped again.
                SetProperty(ref selectedКартинка0, value);
                if (selectedКартинка0 != null)
                {
                    КартинкаViewModel.ПоказатьКартинку(selectedКартинка0);

                    SetProperty(ref selectedКартинка0, null);
                    OnPropertyChanged("SelectedКартинка0");
                }
            }

        }

        public Картинка selectedКартинка;

        public Картинка SelectedКартинка
        {
            get { return selectedКартинка; }
            set
            {
                // Clears Выделен on the previous selection before switching, so through this
                // setter at most one picture is highlighted.
                if (selectedКартинка != null) selectedКартинка.Выделен = false;

                SetProperty(ref selectedКартинка, value);
                if (selectedКартинка != null)
                {
                    selectedКартинка.Выделен = true;

                    OnPropertyChanged("SelectedКартинка");
                }
            }

        }


        public bool ПросматриватьКартинок { get; set; }

        public bool ПросматриватьКартинки { get; set; }


        /// <summary>
        /// Set while the action sheet is open, so a second tap during that time is ignored.
        /// </summary>
        bool ОжиданиеОтветаНаВопрос;
        Command onНажатиеВыборКартинки;
        public ICommand OnНажатиеВыборКартинки

        {
            get
            {
                if (onНажатиеВыборКартинки == null)
                    onНажатиеВыборКартинки = new Command(НажатиеВыборКартинки);
                return onНажатиеВыборКартинки;
            }
        }


        async void НажатиеВыборКартинки()
        {
            if (ОжиданиеОтветаНаВопрос) return;
            // The menu opens only while the list holds 16 pictures or fewer.
            if (СписокКартинок != null && СписокКартинок.Count > 16) { ОжиданиеОтветаНаВопрос = false; return; }
            ОжиданиеОтветаНаВопрос = true;


            string[] кнопки = new string[]
            {
                        "Файл","Фото, Видео"

            };

            // "Вставить" is offered only when Картинка.Буфер holds a picture. The buffer is
            // checked again after the sheet closes.
            if (Картинка.Буфер != null)
            {
                кнопки = new string[]
                {
                        "Файл","Фото, Видео", "Вставить"

                };
            }

            
            var выбор = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Выберите действие", "Отмена", null, кнопки);

            if (выбор == "Файл")
            {
                Картинка.ВыборКартинки(ДобавитьКартинку);
            }

            else if (выбор == "Фото, Видео")
            {
                Картинка выборФото = await Картинка.СнятьФото();
                if (выборФото != null)
                {
                    выборФото.ЭтоСоздатель = true;
                    ДобавитьКартинку(выборФото);
                }
            }

            else if (выбор == "Вставить" && Картинка.Буфер != null)
            {
                // Only the two text fields are copied from the buffer, and the copy gets a fresh
                // ID, so the pasted picture is a separate record.
                var k = new Картинка();
                k.КартинкаТХТ = Картинка.Буфер.КартинкаТХТ;
                k.КартинкаТХТ120 = Картинка.Буфер.КартинкаТХТ120;
                k.ID = System.Guid.NewGuid().ToString();
                k.ЭтоСоздатель = true;
                if (k != null)
                {
                    ДобавитьКартинку(k);
                }
            }

            

            // Reset after every choice, including cancel, so the menu can be opened again.
            ОжиданиеОтветаНаВопрос = false;
        }

        void ДобавитьКартинку(string s)
        {
            // Wraps picked file text in a new picture, calls Заполнить120 on it and gives it a
            // fresh ID before the common add path.
            Картинка k = new Картинка();
            k.КартинкаТХТ = s;
            k.Заполнить120();
            k.ID = System.Guid.NewGuid().ToString();
            ДобавитьКартинку(k);
        }

        void ДобавитьКартинку(Картинка кр)
        {

            // The owner key ties the picture to this card's draft; ВостановитьКартинки and the
            // УдалитьКартинки call in ЗавершениеОтправки use the same key. The picture is saved
            // before it is shown.
            кр.Владелец = "o" + ИДКарточки;
            кр.Save();

            if (СписокКартинок == null) СписокКартинок = new ObservableCollection<Картинка>();
            СписокКартинок.Add(кр);

            // Rewrites КартинкиИД so the stored ID list includes the new picture.
            ИнициализироватьКартинки();
        }

        void ОтдоженныйЗапускОбновления()
        {
            System.Threading.Thread.Sleep(100);
            // Setting 4000 makes the polling loop refresh on its next tick.
            СчетчикОбновления = 4000;
        }

        public bool ПроверкаСообщенияПередОтправкой()
        {
            // Returns true to block sending: when the text is empty and there are no pictures (or
            // the list is null), or while a send is busy.
            if (Содержание == "" || Содержание == null) { if (СписокКартинок != null) { if (СписокКартинок.Count == 0) return true; } else
                {return true;}
            }
            if (IsBusy) return true;
                                                      

            return false;
        }

        public void ОтдоженныйЗапускОбновленияФоново()
        {
            Task.Run(
                () =>
                {
                    System.Threading.Thread.Sleep(100);
                    СчетчикОбновления = 4000;
                });
        }


        public void ОтправитьДанные()
        {
            ПроцедураОтправить.Invoke();
        }

        public System.Windows.Input.ICommand OnОтправить
        {
            get
            {
                if (onОтправить == null)
                    onОтправить = new Command(НажатьОтправить);
                return onОтправить;
            }
        }


        Command onОтправить;
        void НажатьОтправить()
        {
            if (ПроверкаСообщенияПередОтправкой()) return;
            // IsBusy is set before the task starts, so a second tap fails the check above.
            IsBusy = true;

            Task.Run(
                () =>
                {
                    ОтправитьДанные();
                }); 
        }

        public Сообщение СообщениеНаОтправку;

        public List<Картинка> БуферСписокКартинок;

        public Сообщение БуферОснованиеСообщения;
        public string БуферСодержание;

        public void ОчисткаБуфера()
        {
            БуферОснованиеСообщения = null;
            БуферСписокКартинок = null;
            БуферСодержание = "";
        }

        public void СбросДанныхСообщения()
        {
            БуферСодержание = Содержание;
            БуферОснованиеСообщения = ОснованиеСообщения;
            // The buffer gets its own List copy before Clear runs; sharing the collection would
            // empty the buffer too.
            БуферСписокКартинок = new List<Картинка>(СписокКартинок);
            СписокКартинок.Clear();

            ОснованиеСообщения = null;

            OnPropertyChanged("ОснованиеСообщения");
            OnPropertyChanged("ЕстьОснование");
            ОчиститьКартинки();
            // Setting Содержание also overwrites the stored draft text with "".
            Содержание = "";
        }

        public void ВостановлениеДанныхСообщения()
        {
            // Restores from the buffer, so it assumes СбросДанныхСообщения ran first; a null
            // БуферСписокКартинок makes the collection constructor throw. КартинкиИД is not
            // rewritten here.
            Содержание = БуферСодержание;
            ОснованиеСообщения = БуферОснованиеСообщения;
            СписокКартинок = new ObservableCollection<Картинка>(БуферСписокКартинок);

            OnPropertyChanged("СписокКартинок");
            OnPropertyChanged("ОснованиеСообщения");
            OnPropertyChanged("ЕстьОснование");
        }

        public async Task ЗавершениеОтправки()
        {
            // Deletes the draft's saved pictures, then inserts the sent message at index 0 of both
            // lists.
            Сообщение<Картинка>.УдалитьКартинки("o" + ИДКарточки);

            СписокСообщений.Insert(0, СообщениеНаОтправку);
            СписокСообщенийПереписка.Insert(0, СообщениеНаОтправку);
            OnPropertyChanged("СписокСообщенийПереписка");                        

            // Zero makes the polling loop wait a full interval before the next refresh.
            СчетчикОбновления = 0;

            ОчисткаБуфера();
        }
    }
}

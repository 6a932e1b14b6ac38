/*
 * Lists the stored themes from the local SQLite database and keeps a count of them. It opens a
 * chosen theme in НастройкиВнешнегоВидаPage for editing, or a new style there for creation.
 * ОбновитьФормуФоново runs ОбновитьФорму on a pool thread, which reads the saved theme key
 * "ТемаИД", loads the themes and merges them into СписокТем on the main thread. That reload runs
 * at construction, on each "UpdateTems" message and after the search text is cleared. ОбновитьТемы
 * updates in two stages, first against DataBase0 with ЭтоСерверИСО set and then against DataBase,
 * and reloads the form when the second reply arrives.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Шифрование0;
using Xamarin.Forms;
using ConstantSQLite = evdetro.Models.ConstantSQLite;

namespace evdetro.ViewModels
{
    public class ВыборВнешнегоВидViewModel : BaseViewModel
    {
        public Картинка ОбновитьЦвет { get; set; }
        public Картинка ДобавитьЦвет { get; set; }
        private evdetro.Data.Темы текущаяТема;
        /// <summary>
        /// Acts as a one-shot selection from the list. A non-null value opens that theme, then the
        /// property resets to null; that nested set only stores null. So tapping the same theme
        /// again still fires.
        /// </summary>
        public evdetro.Data.Темы ТекущаяТема
        {
            set
            {
                SetProperty(ref текущаяТема, value);
                if (ТекущаяТема != null)
                {
                    ОткрытьТему(ТекущаяТема);
                    ТекущаяТема = null;
                }
            }
            get
            {
                return текущаяТема;
            }
        }

        /// <summary>
        /// Each theme recomputes its own visibility, but КоличествоТем is still the full collection
        /// count, not the number of visible themes.
        /// </summary>
        public void ОбновитьВидимость()
        {
            foreach (var тема in СписокТем)
            {
                тема.ОбновитьВидимость();
            }
            КоличествоТем = СписокТем.Count;
            OnPropertyChanged(nameof(СписокТем));
            OnPropertyChanged(nameof(КоличествоТем));
        }

        public ВыборВнешнегоВидViewModel()
        {
            // Starting empty makes the first ОбновитьФорму take the replace branch rather than the
            // merge.
            СписокТем = new ObservableCollection<Data.Темы>();
            ОбновитьЦвет = new Картинка();
            ОбновитьЦвет.КартинкаТХТ = "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAIuSURBVFhH7ZY7SxxRFIB3g2IhiFEshCBCIoFgChXxgUgeBHErJciChYXgb7Cx10Ys7ERM5RYSSBFiFRCLFCkSiwQRH9ilirDoCmpI1u/cObvOnd3ZmVnWTbMffJyZueecuzM7jxurUeN/E9cYimw2O0ZI4BA+xSY5jGk8xJ/4HVPxeFyOVQYmnsQfGJYLXMR6fIif8I22Cw9FjZjCctnFDWczu6Vtw0FBE0qDSrGvrYMhuQ4/mjKbG9zEt9imuY9wAt/jH/RDxhrMBEGQOG9KbL5ht6YUhfEXmJZkH/o01R+SWtF7Jl90OBByn+CxqSokqWl5Hmh0M4t1zqbhN447m6Vhgn7CB3xsDhTSozFPsR8wpTHHMs/0uW4H8QpL/U3PNeaxXkScQSMh4+wZ/mFrlJcKPQYIXSj/94jG3Dxf6TWo24VQ3ItuDnSobOjRjjO4gi/1cHFIGEU3uzp0b3jvgWuNOZo1VgfOWB5BN/Liqdfh6sCEh2bqO6Z1KBLUdTjlFu067A9JcrO42cfIV4GaNVN9x54OlYbELvS+CZd0OBTkJ50yizkdDobkdafGYhUDPybkzJlsm2iPMwUteGpKbeT+kAmsp4N9WXgk8DN6ucLXmhoeip7hmXQowl+UFdIO7qHfZ1jyZrRldCiWH3EincoggwVfv8jQpBmXUN4JYdlG+R5UDhp24gLKpZdL6+UXvsNhLQlFpGV5DiaR5bgsy+XreYlHFV2G16gesdgtOgb1clq5fmcAAAAASUVORK5CYII=";
            ДобавитьЦвет = new Картинка();
            ДобавитьЦвет.КартинкаТХТ = "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAIfSURBVFhH7ZZNihRBEEa7Rp3xDwbFlaIbEVy48gB6BcGNorfwBJ7BtQdw4zncuXThYhREhWF08G+m27HL97ojobu6sqwsFDf9wSMyqzIyIysjsnv0v1WFLVJd102/1K+rqqqjvdZavTQ0Ca9grsIZeA3X4BvskIRvsf9OVgDchY+wD7th9+ABFG1qI2yJXOAQzsE2XAh7Fnx3DHprSADKRZr17lzfYTrr9dSQAFz4VNhF2Tcnii6ioUfwed5c0i9w98dnvZ76YwAk1UZg8qXz9fzbdBqmjovxMvOdv15V9gVOlzA3YAwmmpN7xunzP4UtSHL3j2APfoDjbB+A/i8o0XfYfiKAW/ABDmEC6ijsOMgpjdNP/09wO6ZeUtcR+Jndhbs84QOUjmAzyCmN009/12k9tq4A3oCJ9TfkPDvz5rK6ArgMRRndIedxvhV1BTABE+sIfkY/YT/3dXyuz6J8pt+KuqrgOuYemMVfwHyw/s/DV3gCzTx4DD5zvON2QT83+owqeIXtJwJINbwZVlJ934cDWJT9h+CYrbCL/q2bzR6B/+1gCpOw4qd0Ir9Am/ZBv7Fjwyf5t17RXTmQkxN5KbUpXVK9NSQAlfvFK1pcDQnAI/BKbvra93k2sdtUHIDnifEPSCpFS05rfzve91ZRtCqy+SbcAXPhPVwEy/U5vMwlXJuKA1AE4c3mfc9alT82J2m7c7O9eQmttVaHRqPfoRNDHBS10IYAAAAASUVORK5CYII=";
            Title = "Выбор и редактирование Темы";

            // Any BaseViewModel sending "UpdateTems" triggers a background reload; the
            // subscription is keyed to this instance.
            MessagingCenter.Subscribe<BaseViewModel>(this, "UpdateTems", (sender) =>
            {

                ОбновитьФормуФоново();
            });
            ОбновитьФормуФоново();
        }
        private void ОбновитьФормуФоново()
        {
            Task.Run(() =>
            {
                ОбновитьФорму();
            }
);
        }
        /// <summary>
        /// Runs on a background thread: reads the saved theme key and the themes, then merges them
        /// on the main thread into the list the page shows.
        /// </summary>
        private void ОбновитьФорму()
        {

            ТемыSQLite СписокТем0 = new ТемыSQLite(SQLiteBase.DataBase.database);
            var константа = new ConstantSQLite(SQLiteBase.DataBase.database);
            string ключ = константа.Получить("ТемаИД");
            // With no saved key, ВыбраннаяТема keeps its previous value.
            if (ключ != null)
            {
                ВыбраннаяТема = СписокТем0.GetItem(ключ);
            }
            // The items are read on the background thread; only the collection changes run on the
            // main thread.
            var items = new List<evdetro.Data.Темы>(СписокТем0.GetItems());
            Device.BeginInvokeOnMainThread(() =>
            {
                // An empty list is replaced outright. Otherwise themes are merged by Id: unknown
                // Ids are appended, and known ones are updated in place through Заполнить so bound
                // items keep their identity. Themes no longer returned stay in the list. Example:
                // shown Ids 1 and 2, loaded Ids 2 and 3, gives 1, 2 (refilled), 3.
                if (СписокТем.Count == 0)
                {
                    СписокТем = new ObservableCollection<evdetro.Data.Темы>(items);
                }
                else
                {
                    var СписокАктуальный = new List<evdetro.Data.Темы>(СписокТем);
                    foreach (var item in items)
                    {
                        var Тч = СписокАктуальный.Find(p => p.Id == item.Id);
                        if (Тч == null)
                        {
                            СписокТем.Add(item);
                        }
                        else
                        {
                            Тч.Заполнить(item);
                        }
                    }

                }
                OnPropertyChanged(nameof(ВыбраннаяТема));
                OnPropertyChanged(nameof(СписокТем));
                КоличествоТем = СписокТем.Count;
                OnPropertyChanged(nameof(КоличествоТем));
                IsBusy = false;
            });
            // Runs right after queuing the main-thread update and does not wait for it.
            Data.Темы.СборкаМусораФоново();

        }
        public int КоличествоТем { get; set; }
        private string текстПоиска;
        public string ТекстПоиска
        {
            set
            {
                SetProperty(ref текстПоиска, value);
                // Only an empty string resets; null leaves the list as it is. The list is emptied
                // first so the reload rebuilds it instead of merging into the filtered results.
                if (текстПоиска == "")
                {
                    СписокТем = new ObservableCollection<evdetro.Data.Темы>();
                    ОбновитьФормуФоново();
                }

            }
            get
            {
                return текстПоиска;
            }
        }
        /// <summary>
        /// A new Command is built on each read. The query is stored in the static ФильтрОтбора,
        /// then the filtered themes are loaded on the calling thread and replace СписокТем.
        /// </summary>
        public ICommand PerformSearch =>
        new Command<string>(query =>
        {
            Data.Темы.ФильтрОтбора = query;
            ТемыSQLite СписокТем0 = new ТемыSQLite();
            СписокТем = new ObservableCollection<evdetro.Data.Темы>(СписокТем0.GetItems(query));
            КоличествоТем = СписокТем.Count;
            OnPropertyChanged(nameof(СписокТем));
            OnPropertyChanged(nameof(КоличествоТем));
        });


        private Command onСоздать;
        public ICommand OnСоздать
        {
            get
            {
                return onСоздать ??
                    (onСоздать = new Command(НажатьСоздать));
            }
        }
        void НажатьСоздать()
        {
            НачатьБлокировкуФоново();
            // The settings page gets a new Стиль, so it starts from a fresh style rather than an
            // existing theme.
            var page = new НастройкиВнешнегоВидаPage();
            (page.BindingContext as НастройкиВнешнегоВидаViewModel).СтильНастройки = new Стиль();
            Navigation.PushAsync(page);
        }
        void НачатьБлокировкуФоново()
        {
            IsBusy = true;
        }

        private Command onТекущаяТема;
        public ICommand OnТекущаяТема
        {
            get
            {
                return onТекущаяТема ??
                    (onТекущаяТема = new Command(ОткрытьТекущуюТему));
            }
        }
        void ОткрытьТекущуюТему()
        {
            ОткрытьТему(ВыбраннаяТема);
        }
        /// <summary>
        /// The page is pushed without awaiting, then its view model loads the theme's style in the
        /// background. A null theme only clears IsBusy.
        /// </summary>
        void ОткрытьТему(Data.Темы ткма)
        {
            if(ткма != null)
            {
                НачатьБлокировкуФоново();
                var page = new НастройкиВнешнегоВидаPage();
                Navigation.PushAsync(page);
                (page.BindingContext as НастройкиВнешнегоВидаViewModel).ОбновитьСтильФоново(ткма);
                Data.Темы.СборкаМусораФоново();
        }
            else
            {
                IsBusy = false;
            }
            
        }
        public Data.Темы ВыбраннаяТема { get; set; }
        public ObservableCollection<Data.Темы> СписокТем { get; set; }

        private Command onОбновитьТемы;
        public ICommand OnОбновитьТемы
        {
            get
            {
                return onОбновитьТемы ??
                    (onОбновитьТемы = new Command(ОбновитьТемы));
            }
        }
        /// <summary>
        /// IsBusy stays raised through both update stages and drops in ПолученОтвет0.
        /// </summary>
        void ОбновитьТемы()
        {
            IsBusy = true;
            var Модель = new ТемыSQLite(SQLiteBase.DataBase0.database);
            Модель.ЭтоСерверИСО = true;
            Модель.Ответ += ПолученОтвет;
            Модель.UPDate0();
        }

        /// <summary>
        /// The second stage starts whatever the first reply or error was, this time with
        /// ЭтоСерверИСО false against DataBase.
        /// </summary>
        private void ПолученОтвет(string ответ, string ошибка)
        {
            var Модель = new ТемыSQLite(SQLiteBase.DataBase.database);
            Модель.ЭтоСерверИСО = false;
            Модель.Ответ += ПолученОтвет0;
            Модель.UPDate();
        }
        /// <summary>
        /// ОбновитьФорму runs here on the callback's thread, not through ОбновитьФормуФоново, and
        /// IsBusy is cleared at once; the main-thread part clears it again.
        /// </summary>
        private void ПолученОтвет0(string ответ, string ошибка)
        {
            ОбновитьФорму();
            IsBusy = false;

        }



    }
}

/*
 * Shows a list of discussion articles, merges each server reply into the bound collection and
 * checks for active surveys. The constructor starts the first load on a pool thread, asks for a
 * survey to show at once and reads a stored viewing date. Tapping an item opens a discussion page
 * and holds IsBusy until that page reports back through СбросОжидания. A survey found by the
 * second, exit-time request is kept in ОпросНаВыходе and shown in place of one exit.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.Views;
using KlientDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class СписокОбсужденийViewModel : BaseViewModelСписок
    {
        public ListView SSList { get; set; }
        public ObservableCollection<Статьи> СписокСообщений { get; set; }
        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }

        private string иДОбъекта;
        public string ИДОбъекта
        {
            get { return иДОбъекта; }
            set { SetProperty(ref иДОбъекта, value); }
        }
        public Статьи ВыбранноеСообщение { get; set; }
        public static DateTime ДатаПросмотраПубликаций { get; set; }

        private Статьи selectedMessage;
        public Статьи SelectedMessage
        {
            set
            {
                // The setter does the work of a tap: it stores the value, then for a non-null item
                // either rejects it or opens it, and clears the selection in both cases so the
                // same row can be tapped again.
                SetProperty(ref selectedMessage, value);
                if (selectedMessage != null)
                {
                    // While an earlier tap is still open (IsBusy), the new selection is dropped
                    // and the change is raised so the list loses its highlight.
                    if (IsBusy == true)
                    {
                        selectedMessage = null;
                        OnPropertyChanged("SelectedMessage");
                        return;
                    }
                    IsBusy = true;

                    ВыбранноеСообщение = selectedMessage;

                    ОбсуждениеPage ОткрытьФайл = new ОбсуждениеPage();
                    (ОткрытьФайл.BindingContext as ОбсужденияViewModel).Item = ВыбранноеСообщение;
                    (ОткрытьФайл.BindingContext as ОбсужденияViewModel).ВозвратНаГлавную += СбросОжидания;
                    _ = Navigation.PushAsync(ОткрытьФайл);
                    selectedMessage = null;
                    OnPropertyChanged("ВыбранноеСообщение");
                    OnPropertyChanged("SelectedMessage");
                }
            }
            get
            {
                return selectedMessage;
            }
        }

        public СписокОбсужденийViewModel()
        {
            ПроцедураОбновить = Обновить;

            IsBusy = true;
            СписокСообщений = new ObservableCollection<Статьи>();
            ИДОбъекта = "";
            OnPropertyChanged("СписокСообщений");
            // Runs the base class's ОбновитьДанные off the UI thread; IsBusy, set just before,
            // stays true until ОтветНаОбновить clears it.
            Task.Run(() =>
            {
                ОбновитьДанные();
            });

            ОпросWEB Опрос = new ОпросWEB();
            Опрос.ОтветОпрос += ОтветНаОпрос;
            Опрос.ПолучитьАктивныйОпрос("100", "0", "");

            ConstantSQLite ПолитикаДата = new ConstantSQLite();

            ДатаПросмотраПубликаций = new DateTime();
            try
            {
                // The stored value is read as a tick count; a null or non-numeric value makes
                // long.Parse throw, the exception is swallowed and the date stays
                // DateTime.MinValue.
                ДатаПросмотраПубликаций = new DateTime(long.Parse(ПолитикаДата.Получить("ДатаПросмотраПубликаций", null)));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Handler for the discussion page's ВозвратНаГлавную: unlocks taps and refreshes the
        /// counters of the item that was opened.
        /// </summary>
        private void СбросОжидания(string ответ, string ошибка)
        {
            IsBusy = false;
            OnPropertyChanged("IsBusy");
            ВыбранноеСообщение.ОбновитьПоказатели();
        }

        private void ОтветНаОпрос(Опрос опрос, string ошибка)
        {
            // Runs on the main thread because it may open a page. The static
            // ОпросViewModel.ИДПоследнегоОпроса is shared by every user of it, so a survey already
            // shown is not shown again, and a reply without ИД opens nothing.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (опрос.ИД != null && ОпросViewModel.ИДПоследнегоОпроса != опрос.ИД)
                {
                    ОпросViewModel.ИДПоследнегоОпроса = опрос.ИД;
                    ОткрытьОпрос(опрос, true);
                }
            });
            ОпросWEB Опрос = new ОпросWEB();
            Опрос.ОтветОпрос += ОтветНаОпросВыход;
            Опрос.ПолучитьАктивныйОпрос("100", "100", "");
        }

        public Опрос ОпросНаВыходе { get; set; }

        private void ОтветНаОпросВыход(Опрос опрос, string ошибка)
        {
            if (опрос.ИД != null)
            {
                ОпросНаВыходе = опрос;
            }
        }

        /// <summary>
        /// When ЗакрыватьСтраницу is true, answering the survey pops the page on top: the survey
        /// page itself, shown modally.
        /// </summary>
        private void ОткрытьОпрос(Опрос опрос, bool ЗакрыватьСтраницу)
        {
            ОпросPage ОпросСтр = new ОпросPage();
            (ОпросСтр.BindingContext as ОпросViewModel).Item = опрос;
            if (ЗакрыватьСтраницу)
            {
                (ОпросСтр.BindingContext as ОпросViewModel).СобытиеОтвет += ЗакытьПослеОпроса;
            }
            Navigation.PushModalAsync(ОпросСтр);
        }

        private void ЗакытьПослеОпроса(string ответ, string ошибка)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Navigation.PopAsync();
            });
        }

        public void Обновить()
        {
            СтатьиWEB НСИ = new СтатьиWEB();
            НСИ.ОтветСтатьиДата += ОтветНаОбновить;
            // ДатаОбновленияТХТ is null on the first call and afterwards holds the date string of
            // the last reply, which is sent back with the request.
            НСИ.ПолучитьОбсуждения(ДатаОбновленияТХТ);
        }

        public string ДатаОбновленияТХТ { get; set; }

        /// <summary>
        /// An empty list is replaced whole. Otherwise each reply item is matched by Id: a match
        /// gets the new ДатаСвязи and refreshed counters and keeps its place, a non-match goes to
        /// index 0. Example: list [A, B], reply [B2, C, D] with B2.Id == B.Id updates B and gives
        /// [D, C, A, B], new items in reverse reply order.
        /// </summary>
        public void ОтветНаОбновить(List<Статьи> ответ, string ошибка, string дата)
        {
            ДатаОбновленияТХТ = дата;
            IsBusy = false;
            if (СписокСообщений == null)
                СписокСообщений = new ObservableCollection<Статьи>();
            if (СписокСообщений.Count != 0)
            {
                foreach (Статьи сб in ответ)
                {
                    bool НоваяСтатья = false;
                    foreach (Статьи стр in СписокСообщений)
                    {
                        if (стр.Id == сб.Id)
                        {
                            стр.ДатаСвязи = сб.ДатаСвязи;
                            стр.ОбновитьПоказатели();
                            НоваяСтатья = true;
                            break;
                        }
                    }
                    if (!НоваяСтатья)
                    {
                        СписокСообщений.Insert(0, сб);
                    }
                }
                OnPropertyChanged("СписокСообщений");
            }
            else
            {
                СписокСообщений = new ObservableCollection<Статьи>(ответ);
                OnPropertyChanged("СписокСообщений");
            }




        }


        private ICommand onМеню;
        public ICommand OnМеню
        {
            get
            {
                if (onМеню == null)
                    onМеню = new Command(НажатиеМеню);
                return onМеню;
            }
        }
        private void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Вопрос")
            {

            }
            else
                if (параметр as string == "Просмотр")
            {

            }
            else
            if (параметр as string == "Удалить")
            {

            }



        }

        /// <summary>
        /// The new modifier hides the base OnВыход and Выход, so a binding to OnВыход on this type
        /// runs the Выход below; the command is built once and cached in the inherited onВыход.
        /// </summary>
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));
        public new void Выход()
        {
            // A pending exit survey uses up one exit: it is shown and cleared and the page stays,
            // so the next Выход reaches base.Выход. With nothing pending, Выход goes straight to
            // the base.
            if (ОпросНаВыходе != null)
            {
                ОткрытьОпрос(ОпросНаВыходе, true);
                ОпросНаВыходе = null;
                return;
            }
            base.Выход();
        }
    }
}

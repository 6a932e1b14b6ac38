/*
 * Walks the user through a survey one question at a time and sends the answers when the last one
 * is passed. Assigning Item resets the view to the first question. Choosing an answer through
 * Ответ, or the "Вперед" command, moves ТекущийВопросИндекс forward, and ОбновитьВопрос reloads
 * the current question and its answer list. Once the index reaches the number of questions,
 * ОтправитьОтвет sends the whole Опрос through ОпросWEB and raises СобытиеОтвет. The static
 * ИДПоследнегоОпроса is shared with the discussion page so that the same survey is not shown
 * twice.
 */
using KlientDB;
using System;
using System.Collections.ObjectModel;
using evdetro.Data;
using System.Windows.Input;
using Xamarin.Forms;
using evdetro.Models;
using Xamarin.Essentials;
using Шифрование0;
using ОтветНаВопрос = evdetro.Data.ОтветНаВопрос;

namespace evdetro.ViewModels
{
    public class ОпросViewModel: BaseViewModel
    {
        private Опрос item;
        /// <summary>
        /// Static: it is shared by all instances and is written by ОбсужденияViewModel when it
        /// opens a survey.
        /// </summary>
        public static string ИДПоследнегоОпроса { get; set; }

        /// <summary>
        /// Raised with two empty strings as soon as the results are sent, without waiting for the
        /// server's answer.
        /// </summary>
        public event Событие СобытиеОтвет;
        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }

        public Опрос Item
        {
            get
            {
                return item;
            }
            set
            {
                SetProperty(ref item, value, "Item");
                if (item != null)
                {
                    // A survey with no questions leaves the index, current question and answer
                    // list from before unchanged.
                    if (item.СписокВопросов.Count > 0)
                    {
                        ТекущийВопросИндекс = 0;
                        ТекущийВопрос = item.СписокВопросов[ТекущийВопросИндекс];
                        СписокОтветов = new ObservableCollection<ОтветНаВопрос>(ТекущийВопрос.СписокОтветов);
                        OnPropertyChanged("ТекущийВопрос");
                        OnPropertyChanged("СписокОтветов");

                        // The displayed number is one-based: ТекущийВопросИндекс1 is the index
                        // plus 1.
                        OnPropertyChanged("ТекущийВопросИндекс1");
                    }
                }
            }
        }
        public ОтветНаВопрос Ответ
        {
            get
            {
                if (ТекущийВопрос == null) { return null; }
                return ТекущийВопрос.Ответ;
            }
            // Picking an answer stores it on the question and moves on at once. For example, with
            // 3 questions, answering the third makes the index 3, which is not below 3, so the
            // results are sent.
            set
            {
                if (СписокОтветов == null) return;
                // Setting the answer the question already has does nothing and does not advance.
                if (ТекущийВопрос.Ответ == value) { return; }
                ТекущийВопрос.Ответ = value;
                ТекущийВопросИндекс++;
                if (ТекущийВопросИндекс >= Item.СписокВопросов.Count)
                {
                    // After sending, the index stays equal to the question count and ТекущийВопрос
                    // stays on the last question.
                    ОтправитьОтвет();
                    return;
                }
                ОбновитьВопрос();
            }
        }
        public Вопрос ТекущийВопрос { get; set; }
        public int ТекущийВопросИндекс { get; set; }
        public int ТекущийВопросИндекс1 { get { return ТекущийВопросИндекс + 1; } }
        /// <summary>
        /// Rebuilt as a new collection for every question, so the bound list is replaced rather
        /// than edited.
        /// </summary>
        public ObservableCollection<ОтветНаВопрос> СписокОтветов
        {
            get
            {
                return списокОтветов;
            }
            set
            {
                SetProperty(ref списокОтветов, value, "СписокОтветов");

            }
        }
        public ОпросViewModel()
        {
            СписокОтветов = new ObservableCollection<evdetro.Data.ОтветНаВопрос>();

        }
        private Вопрос selectedMessage;

        public ObservableCollection<ОтветНаВопрос> списокОтветов;

        public Вопрос SelectedMessage
        {
            get { return selectedMessage; }
            set { SetProperty(ref selectedMessage, value, "SelectedMessage"); }
        }

        private Command onМеню;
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

        /// <summary>
        /// "Назад" does nothing on the first question.
        /// </summary>
        void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Назад")
            {
                if (ТекущийВопросИндекс <= 0) { return; }
                ТекущийВопросИндекс--;
                ОбновитьВопрос();
            }
            else if (параметр as string == "Вперед")
            {
                // Moves on without an answer; stepping past the last question sends the survey
                // just as answering does.
                ТекущийВопросИндекс++;
                if (ТекущийВопросИндекс >= Item.СписокВопросов.Count)
                {
                    ОтправитьОтвет();
                }
                else
                {
                    ОбновитьВопрос();
                }
            }
            else if (параметр as string == "ВашиВопросы")
            {
                Выход();
            }
        }
        /// <summary>
        /// Expects ТекущийВопросИндекс to be a valid index into Item.СписокВопросов; callers check
        /// the bounds first. Raising "Ответ" makes the view show the stored answer of the question
        /// it returns to.
        /// </summary>
        void ОбновитьВопрос()
        {
            ТекущийВопрос = Item.СписокВопросов[ТекущийВопросИндекс];
            СписокОтветов = new ObservableCollection<ОтветНаВопрос>(ТекущийВопрос.СписокОтветов);
            OnPropertyChanged("ТекущийВопрос");
            OnPropertyChanged("СписокОтветов");
            OnPropertyChanged("Ответ");
            OnPropertyChanged("ТекущийВопросИндекс1");
        }

        void ОтправитьОтвет()
        {
            ОпросWEB OpWEB = new ОпросWEB();
            OpWEB.Ответ += ПолучитьПодтвержденияОтвета;
            OpWEB.ОтправитьРезультатОпроса(this.Item);
            СобытиеОтвет?.Invoke("","");
        }
        /// <summary>
        /// A confirmed send sets StartViewModel.СчетчикПотока to 1000.
        /// </summary>
        void ПолучитьПодтвержденияОтвета(string ответ,string ошибка)
        {
            StartViewModel.СчетчикПотока = 1000;
        }
    }
}

/*
 * Edits three discussion settings: the list of rejection reasons, the moderation policy and the
 * media mode. The constructor fills reasons and media mode from local storage and then asks for
 * the stored values with the "Обновить" command. Choices made through the action sheets only
 * change properties; "Сохранить" sends all three through ConstantSQLite.УстановитьКонстанты. Its
 * answer runs "Обновить" again, so the form shows whatever the store then returns. Each command
 * uses a new ConstantSQLite, so handlers subscribed for one call do not build up on the next.
 */
using KlientDB;
using Шифрование0;
using evdetro.Data;
using evdetro.Models;
using SaleDB;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Constant = evdetro.Data.Constant;

namespace evdetro.ViewModels
{
    public class ОпцииViewModel : BaseViewModel
    {
        public Стиль СтильДанные { get { return Стиль.СтильСервиса; } }
        public string СписокОтказов { get; set; }

        /// <summary>
        /// The public field and the property share one value; only assignments through the property
        /// raise change notifications.
        /// </summary>
        public string режимМедиа;
        public string РежимМедиа
        {
            get { return режимМедиа; }
            set
            {
                режимМедиа = value;
                OnPropertyChanged("РежимМедиа");
            }
        }
        private string политикаМодерации;

        public string ПолитикаМодерации
        {
            get { return политикаМодерации; }
            set
            {
                политикаМодерации = value;
                OnPropertyChanged("ПолитикаМодерации");
            }
        }
        private void ОтветНаУстановкуКонстант(string ответ, string ошибка)
        {
            НажатиеМеню("Обновить");
        }
        public ОпцииViewModel()
        {
            ConstantSQLite ВнутренняяБазаДанных = new ConstantSQLite();
            СписокОтказов = ВнутренняяБазаДанных.СписокПричинОтказаТХТ;
            РежимМедиа = KlientDB.API.ConstantSQLite.ПолучитьРежимМедиа();
            НажатиеМеню("Обновить");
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
        /// async void because the action sheets are awaited; each branch handles one menu command
        /// string.
        /// </summary>
        async void НажатиеМеню(object параметр)
        {
            ConstantSQLite ВнутренняяБазаДанных = new ConstantSQLite();
            if (параметр as string == "ВыборПолитики")
            {
                string[] cars = {

                    "Сразу",
                    "После проверки",
                    "Адаптивно"

                };
                string action = await Application.Current.MainPage.DisplayActionSheet("Выберите политику публикации сообщений", "Отмена", null, cars);
                // Cancelling the sheet leaves the current policy as it was. A chosen policy is
                // only stored when "Сохранить" runs.
                if (action == null || action == "Отмена")
                {
                    return;
                }
                else
                {
                    ПолитикаМодерации = action;
                }
            }
            else if (параметр as string == "РежимМедиа")
            {
                string action = await ВыборРежимаМедиа();
                if (action == null || action == "Отмена")
                {
                    return;
                }
                else
                {
                    РежимМедиа = action;
                }
            }
            else if (параметр as string == "Сохранить")
            {
                // Two handlers answer the save: ПолученОтвет refreshes the reasons text, and
                // ОтветНаУстановкуКонстант reloads all three values.
                ВнутренняяБазаДанных.Ответ += ПолученОтвет;
                List<Constant> Constants = new List<Constant>();
                Constants.Add(new Constant("ПричиныОтказаПубликации", СписокОтказов));
                Constants.Add(new Constant("Политика Модерации", ПолитикаМодерации));
                Constants.Add(new Constant("РежимМедиа", РежимМедиа));
                ВнутренняяБазаДанных.Ответ += ОтветНаУстановкуКонстант;
                ВнутренняяБазаДанных.УстановитьКонстанты(Constants, "Обсуждения", "Проверять");
            }

            else if (параметр as string == "Обновить")
            {
                List<string> КонстантыИмя = new List<string>();
                КонстантыИмя.Add("Политика Модерации");
                КонстантыИмя.Add("ПричиныОтказаПубликации");
                КонстантыИмя.Add("РежимМедиа");
                ВнутренняяБазаДанных.ОтветСловарь += ПолученОтветСловарь;
                ВнутренняяБазаДанных.ПолучитьКонстанты(КонстантыИмя);
            }
        }
        private void ПолученОтвет(string Ответ, string Ошибка)
        {
            OnPropertyChanged("СписокОтказов");
        }
        /// <summary>
        /// Reads each constant in its own try block, because the Dictionary indexer throws on a
        /// missing key; a missing key therefore skips only that value. A null dictionary changes
        /// nothing apart from the reasons notification below.
        /// </summary>
        private void ПолученОтветСловарь(Dictionary<string, string> Ответ, string Ошибка)
        {
            if (Ответ != null)
            {
                try
                {
                    // Written to the field, so the notification for ПолитикаМодерации is raised
                    // explicitly further down.
                    политикаМодерации = Ответ["Политика Модерации"];
                }
                catch { }
                try
                {
                    // The media mode and the reasons are also saved to local storage, which is
                    // where the constructor reads them on the next visit.
                    РежимМедиа = Ответ["РежимМедиа"];
                    ConstantSQLite КонтантаЧТ = new ConstantSQLite();
                    КонтантаЧТ.SaveItem("РежимМедиа", РежимМедиа);
                }
                catch { }
                string ПричиныТХТ = null;
                try
                {
                    ПричиныТХТ = Ответ["ПричиныОтказаПубликации"];
                    ConstantSQLite КонтантаЧТ = new ConstantSQLite();
                    КонтантаЧТ.SaveItem("ПричиныОтказаПубликации", ПричиныТХТ);
                }
                catch { }
                // Reasons missing from the answer keep the text already in the form.
                if (ПричиныТХТ != null)
                {
                    СписокОтказов = ПричиныТХТ;
                }
                OnPropertyChanged("СписокОтказов");
                OnPropertyChanged("ПолитикаМодерации");
            }
            OnPropertyChanged("СписокОтказов");
        }

        /// <summary>
        /// Static so that other pages can ask for a media mode. It returns the chosen option or the
        /// sheet's result on cancel, and callers treat null and "Отмена" as no choice.
        /// </summary>
        public static async System.Threading.Tasks.Task<string> ВыборРежимаМедиа()
        {
            string[] cars = {

                    "Запрещено",
                    "Только Фото",
                    "Фото и Видео"

                };
            string action = await Application.Current.MainPage.DisplayActionSheet("Выберите возможность при добавлении медиа", "Отмена", null, cars);
            return action;
        }
    }
}

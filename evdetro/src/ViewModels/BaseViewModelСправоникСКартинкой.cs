/*
 * Adds picture handling to the card view model for entities that carry an image. ВыборКартинки
 * asks the user for a source: a file, a new photo or video, or playback when the current media has
 * ТипМедиа "1". Any new Картинка is flagged as created here, saved, and passed to
 * ПослеВыбораКартинки. Notifications for Картинка and НеПустая are then raised so the bound image
 * and its visibility refresh.
 */
using KlientDB;
using KlientDB.API;
using evdetro.Data;
using evdetro.Models;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Справочник, содержащий картинку
    /// </summary>
    /// <typeparam name="F"></typeparam>
    public class BaseViewModelСправоникСКартинкой<F> : BaseViewModelСправочник<F> where F : СправочникСКартинкой<Картинка,Цвет>, new()
    {
        /// <summary>
        /// By default the new picture simply replaces the current one. Overrides can use
        /// ОсновнаяКартинка to decide where the picture goes.
        /// </summary>
        public virtual void ПослеВыбораКартинки(Картинка выбор, bool ОсновнаяКартинка=false)
        {
            Картинка = выбор;
        }

        private Картинка картинка;
        public Картинка Картинка
        {
            get
            {
                return картинка;
            }
            set
            {
                картинка = value;
                OnPropertyChanged("Картинка");
            }
        }
        public bool НеПустая
        {
            get
            {
                // With no picture at all this is false; otherwise the picture decides for itself.
                if (Картинка == null) return false;
                return Картинка.НеПустая;
            }
        }

        /// <summary>
        /// выбор картинки
        /// </summary>
        public async void ВыборКартинки(bool ОсновнаяКартинка=false)
        {
            var result1 = new string[] { "Файл", "Фото, Видео" };
            if ((Картинка != null) && (Картинка.ТипМедиа == "1"))
                result1 = new string[] { "Файл", "Фото, Видео", "Просмотр видео" };

            // Cancel and dismissal return a value that matches no branch below, so nothing
            // changes.
            string результат = await Application.Current.MainPage.DisplayActionSheet("Выберите действие", "Отмена", null, result1);

            if (результат == "Файл")
            {
                Картинка.ВыборКартинки(s =>
                {
                    Картинка картинка = new Картинка();
                    картинка.КартинкаТХТ = s;
                    // Each file pick gets a fresh Guid as its ID, so it is stored as a new picture
                    // instead of overwriting the current one.
                    картинка.ID = Guid.NewGuid().ToString();
                    картинка.ЭтоСоздатель = true;
                    картинка.Save();
                    ПослеВыбораКартинки(картинка, ОсновнаяКартинка);
                    OnPropertyChanged("Картинка");
                    OnPropertyChanged("НеПустая");
                });
            }
            else
            if (результат == "Фото, Видео")
            {
                var кр = await Картинка.СнятьФото(800);
                // A null result, such as a cancelled capture, leaves the current picture as it is.
                if (кр != null)
                {
                    кр.ЭтоСоздатель = true;
                    кр.Save();
                    this.ПослеВыбораКартинки(кр,ОсновнаяКартинка);
                    OnPropertyChanged("Картинка");
                    OnPropertyChanged("НеПустая");
                }
            }
            else
            if (результат == "Просмотр видео")
            {
                Картинка.ПросмотретьМедиа(new List<Картинка> { Картинка });
            }
        }
    }

}

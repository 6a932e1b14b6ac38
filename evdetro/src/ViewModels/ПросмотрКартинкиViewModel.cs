/*
 * Backs a picture viewer page. It holds the picture, its on-screen width and height, a rotation
 * angle and a scale, and exposes commands that close the page, rotate in 90-degree steps, zoom by
 * a factor of 1.2 and add a new picture. Adding runs as a chain of callbacks: НажатьПрименить
 * writes the picture and subscribes ОтветСохранения; on success that reloads the picture by its ID
 * and subscribes ОтветНаПолучениеКартинкиWEB, which broadcasts refresh messages through
 * MessagingCenter. ИДКартинки carries the generated ID from the first step to the second.
 */
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using evdetro.Data;
using evdetro.Models;
using Шифрование0;

namespace evdetro.ViewModels
{
    public class ПросмотрКартинкиViewModel : BaseViewModel
    {
        /// <summary>
        /// Returns the shared Стиль.СтильСервиса on every read; the view model keeps no style of
        /// its own.
        /// </summary>
        public Стиль СтильДанные
        {
            get { return (Стиль.СтильСервиса); }
        }

        private Картинка картинка0;

        public Картинка Картинка0
        {
            get { return картинка0; }
            set { SetProperty(ref картинка0, value); }
        }

        public Size SROLLSize;
        private string имя;

        public string Имя
        {
            get { return имя; }
            set { SetProperty(ref имя, value); }
        }
        private bool этоНовый;

        public bool ЭтоНовый
        {
            get { return этоНовый; } 
            set { SetProperty(ref этоНовый, value); }
        }

        public Size Размер { get; set; } 

        public ПросмотрКартинкиViewModel()
        {
           // Масштаб already reads as 1 while its field is 0, so this only makes the stored value
           // match what bindings see.
           Масштаб = 1;
             
        }

        private int поворот;

        public int Поворот
        {
            get { return поворот; }
            set { SetProperty(ref поворот, value); }
        }

        private Command onClicClose;

        public ICommand OnClicClose
        {
            get
            {
                return onClicClose ?? (onClicClose = new Command(Закрыть));
            }
        }

        private Command onClicRoteLeft;

        public ICommand OnClicRoteLeft
        {
            get
            {
                return onClicRoteLeft ?? (onClicRoteLeft = new Command(ПоренутьЛево));
            }
        }


        private bool видимостьКартинки;

        private Command onClicRoteRight;

        public ICommand OnClicRoteRight
        {
            get
            {
                return onClicRoteRight ?? (onClicRoteRight = new Command(ПоренутьПраво));
            }
        }

        private Command onClicМасштабUP;

        public ICommand OnClicМасштабUP
        {
            get
            {
                return onClicМасштабUP ?? (onClicМасштабUP = new Command(МасштабУвеличить));
            }
        }

        private Command onClicМасштабDOWN;

        public ICommand OnClicМасштабDOWN
        {
            get
            {
                return onClicМасштабDOWN ?? (onClicМасштабDOWN = new Command(МасштабУменьшить));
            }
        }
        /// <summary>
        /// Scales both sides by the same factor, which keeps the aspect ratio. The getters read 1
        /// for an unset side, so the first zoom from 0 stores 1.2. Example: 100 by 50 becomes 120
        /// by 60, and one МасштабУменьшить brings it back to 100 by 50, up to floating-point
        /// rounding.
        /// </summary>
        private void МасштабУвеличить()
        {
            Высота *= 1.2;
            Ширина *= 1.2;
          
        }

        private void МасштабУменьшить()
        {
            Высота /= 1.2;
            Ширина /= 1.2;
        }

        public bool ВидимостьКартинки
        {
            get { return видимостьКартинки; }
            set { SetProperty(ref видимостьКартинки, value); }
        }

        /// <summary>
        /// Closes the viewer as a modal page; the task returned by PopModalAsync is not awaited.
        /// </summary>
        private void Закрыть()
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Subtracts 90 degrees and wraps a negative result back into the 0–359 range: 0 becomes
        /// 270, and 90 becomes 0.
        /// </summary>
        private void ПоренутьЛево()
        {
             var new1 = Поворот;
            new1 = new1 - 90;
            if(new1 < 0)
            {
                new1 = 360 + new1;
            }
            Поворот = new1;
        }

        /// <summary>
        /// Adds 90 degrees and wraps at 360: 270 becomes 0, and 180 becomes 270. Together with
        /// ПоренутьЛево this keeps Поворот at 0, 90, 180 or 270, as long as it starts at one of
        /// them.
        /// </summary>
        private void ПоренутьПраво()
        {
            var new1 = Поворот;
            new1 = new1 + 90;
            if (new1 >= 360)
            {
                new1 = new1 - 360;
            }
            Поворот = new1;
        }




        private double ширина;

        public double Ширина
        {
            // Reads 1 instead of 0, so an unset size never binds as zero and the multiplication in
            // МасштабУвеличить starts from a non-zero base.
            get { if (ширина == 0) { return 1; } return ширина; }
            set { SetProperty(ref ширина, value); }
        }

        private double высота;

        public double Высота
        {
            get { if (высота == 0) { return 1; } return высота; }
            set { SetProperty(ref высота, value); }
        }

        private double масштаб;

        public double Масштаб
        {
            get {if(масштаб==0) { return 1; } return масштаб; }
            set { SetProperty(ref масштаб, value); }
        }

        private decimal масштабСтарт;

        public decimal МасштабСтарт
        {
            get { return масштабСтарт; }
            set { SetProperty(ref масштабСтарт, value); }
        }

        private string ИДКартинки;

        private Command onПрименить;
        public bool ДобавлениеКартинки { get; set; }
        public bool СохранениеКартинки { get { return !ДобавлениеКартинки; } }
        public ICommand OnПрименить
        {
            get
            {
                return onПрименить ?? (onПрименить = new Command(НажатьПрименить));
            }
        }

         

        /// <summary>
        /// Dispatches on the command's string parameter. For "Добавить" it does nothing when
        /// КартинкаТХТ is null. Otherwise it sets busy, gives the picture a fresh Guid as ID, keeps
        /// that ID in ИДКартинки for the reload in ОтветСохранения, subscribes to the save answer
        /// and starts Записать.
        /// </summary>
        private async void НажатьПрименить(object параметр)
        {
            if(параметр as string == "Добавить")
            {
                if (Картинка0.КартинкаТХТ == null)
                {
                    return;
                }
                IsBusy = true;
                var new1 = Картинка0;
                new1.ID = Guid.NewGuid().ToString();
                ИДКартинки = new1.ID;
                new1.Ответ += ОтветСохранения;
                new1.Записать();
           }
            else if (параметр as string == "Сохранить")
            {
            }
        }

        /// <summary>
        /// Runs when Записать answers. Busy is cleared and announced first, and the alerts and
        /// reload are posted to the main thread. Any error text other than the empty string,
        /// including null, shows an error alert and stops there. On success, a new Картинка
        /// carrying the saved ID is reloaded through UPDate.
        /// </summary>
        private void ОтветСохранения(string ответ, string ошибка)
        {
            IsBusy = false;
            OnPropertyChanged("IsBusy");
            MainThread.BeginInvokeOnMainThread(() =>
            {
                    if (ошибка != "")
                {
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Ошибка", ошибка, "Закрыть");
                    return;
                }

                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Сообщение", "Картинка добавлена", "Закрыть");
                var new1 = new Картинка { ID = ИДКартинки };
                new1.Ответ += ОтветНаПолучениеКартинкиWEB;
            new1.UPDate();
            });
        
        }
        /// <summary>
        /// Sends both messages, with this view model as sender, whatever ответ and ошибка hold, so
        /// subscribers of "UpdateKartochka" and "UpdatePictury" can refresh after the reload
        /// answers.
        /// </summary>
        private void ОтветНаПолучениеКартинкиWEB(string ответ, string ошибка)
        {

            MessagingCenter.Send<BaseViewModel>(this, "UpdateKartochka");
            MessagingCenter.Send<BaseViewModel>(this, "UpdatePictury");

        }
    }
}

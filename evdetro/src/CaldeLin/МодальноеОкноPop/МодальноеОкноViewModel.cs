/*
 * Backs a modal confirmation dialog: bindable text properties supply the title, body, consequences
 * and both button captions, and a single menu command turns the pressed button's string parameter
 * into Результат. The Группа and Элемент choices also call ЗакрытьФормуМодально, while ОК and
 * Отмена only record the choice.
 */
using SaleDB;
using System.Windows.Input;
using Xamarin.Forms;

namespace evdetro.CaldeLin.МодальноеОкноPop
{
    public class МодальноеОкноViewModel:ViewModels.BaseViewModel
    {
        public МодальноеОкноViewModel()
        {
            // Режим starts empty and both buttons get default captions, which callers can
            // overwrite after construction.
            Режим = "";
      
            ТекстОтмены = "Отменить";
            ТекстОК = "Продолжить";

        }

        private string результат;
        public string Результат
        {
            get => результат;
            set => SetProperty(ref результат, value);
        }
        private string заголовок;
        public string Заголовок
        {
            get => заголовок;
            set => SetProperty(ref заголовок, value);
        }
        private string содержание;
        public string Содержание
        {
            get => содержание;
            set => SetProperty(ref содержание, value);
        }
        private string последствия;
        public string Последствия
        {
            get => последствия;
            set => SetProperty(ref последствия, value);
        }
        private string текстОтмены;
        public string ТекстОтмены
        {
            get => текстОтмены;
            set => SetProperty(ref текстОтмены, value);
        }
        private string текстОК;
        public string ТекстОК
        {
            get => текстОК;
            set => SetProperty(ref текстОК, value);
        }

        private string режим;
        public string Режим
        {
            get => режим;
            set => SetProperty(ref режим, value);
        }




        private Command onМеню;
        /// <summary>
        /// The command is created on first read and cached in onМеню, so every binding shares one
        /// Command instance.
        /// </summary>
        public ICommand OnМеню => onМеню ?? (onМеню =
            new Command(НажатиеМеню));





        /// <summary>
        /// Any other parameter, including a non-string one (where the as cast yields null), matches
        /// no branch and leaves Результат unchanged. Subclasses can override this to add choices.
        /// </summary>
        public virtual async void НажатиеМеню(object параметр)
        {
            if (параметр as string == "ОК")
            {
                Результат = "ОК";
            }
            else
            if (параметр as string == "Отмена")
            {
                Результат = "Отмена";
            }
            else
                if (параметр as string == "Группа")
            {
                Результат = "Группа";
                // Both arguments are empty strings, as in the Элемент branch.
                ЗакрытьФормуМодально("", "");
            }
            else
            if (параметр as string == "Элемент")
            {
                Результат = "Элемент";
                ЗакрытьФормуМодально("", "");
            }

        }




    }
}

/*
 * Exposes gradient selection to a Xamarin.Forms view through bindable properties and commands.
 * Assigning ГрадиентПолучатель passes the new value to ГрадиентТекущий.Заполнить. The two
 * selection commands call SQLiteBase.ClicKey, and ВыборГрадиента also sets
 * ГрадиентТекущий.ВидГрадиента from the command parameter.
 */
using evdetro.Models;
using evdetro.Services;
using evdetro.ViewModels;
using System.Windows.Input;
using Xamarin.Forms;

namespace evdetro.CaldeLin.SelectTipGradient
{
    public class SelectTipGradientViewModel : BaseViewModel
    {
        //-----------------------------------------------------------------------------------
        private Градиент градиентПолучатель;
        /// <summary>
        /// Outside code sets this property, and the ГрадиентПолучатель setter requires it to be
        /// non-null first.
        /// </summary>
        public Градиент ГрадиентТекущий { get; set; }
        public Градиент ГрадиентПолучатель
        {
            get { return градиентПолучатель; }
            set
            {
                градиентПолучатель = value;
                // The field keeps even a null value, but only a non-null value is passed on; an
                // unset ГрадиентТекущий here throws NullReferenceException.
                if (value != null)
                    ГрадиентТекущий.Заполнить(ГрадиентПолучатель);
            }
        }
        //-----------------------------------------------------------------------------------

        private Command onВыборГрадиента;
        public ICommand OnВыборГрадиента
        {
            get
            {
                // Created on first read and then cached, so every binding gets the same Command
                // instance.
                if (onВыборГрадиента == null) onВыборГрадиента = new Command(ВыборГрадиента);
                return onВыборГрадиента;
            }
        }
        private void ВыборГрадиента(object вид)
        {
            SQLiteBase.ClicKey();
            // A non-string parameter makes the as-cast give null, so ВидГрадиента becomes null
            // instead of throwing.
            ГрадиентТекущий.ВидГрадиента = вид as string;
        }
        //-----------------------------------------------------------------------------------

        private Command onВыборВариантаГрадиента;
        public ICommand OnВыборВариантаГрадиента
        {
            get
            {
                if (onВыборВариантаГрадиента == null) onВыборВариантаГрадиента = new Command(ВыборВариантаГрадиента);
                return onВыборВариантаГрадиента;
            }
        }
        private async void ВыборВариантаГрадиента() { SQLiteBase.ClicKey(); }
        //-----------------------------------------------------------------------------------

        private Command onОтменитьГрадиент;
        public ICommand OnОтменитьГрадиент
        {
            get
            {
                if (onОтменитьГрадиент == null) onОтменитьГрадиент = new Command(ОтменитьГрадиент);
                return onОтменитьГрадиент;
            }
        }
        private void ОтменитьГрадиент() { }

    }
}

/*
 * View model for an on-screen numeric keypad that builds a decimal quantity with up to three
 * fractional digits. The menu command receives each button's string parameter and routes it:
 * digits go to НажатиеНаЦифру, "ОК" publishes the result, "C" clears. The integer part, the
 * fraction as a number and as a three-character string, and the cursor ПоложениеДроби are shared
 * state, and Количество is rebuilt from them after every digit.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace evdetro.CaldeLin.Клавиатура
{
    public class КлавиатураViewModel : evdetro.ViewModels.BaseViewModel
    {
        private bool весовой;

        public bool Весовой
        {
            get { return весовой; }
            set { весовой = value; OnPropertyChanged("Весовой"); }
        }

        private decimal количество;

        public decimal Количество
        {
            get { return количество; }
            set { количество = value; OnPropertyChanged("Количество"); }
        }

        public decimal количенствоПолучатель;
        public decimal КоличенствоПолучатель
        {
            get => количенствоПолучатель;
            // The entered value is first written to Количество and then stored here, so the
            // displayed quantity follows it.
            set
            {
                Количество = value;
                SetProperty(ref количенствоПолучатель, value);
            }
        }

        private string количествоДробьСтрока;
        public string KоличествоДробьСтрока
        {
            get => количествоДробьСтрока;
            set { SetProperty(ref количествоДробьСтрока, value); }
        }

        private uint количествоДробь;
        public uint КоличествоДробь
        {
            get => количествоДробь;
            set
            {
                SetProperty(ref количествоДробь, value);
                // Pads to three characters, so 5 becomes "005" and the digit-position logic can
                // always take three substrings.
                if (количествоДробь == 0) KоличествоДробьСтрока = "000";
                else KоличествоДробьСтрока = количествоДробь.ToString();
                while (KоличествоДробьСтрока.Length < 3)
                {
                    KоличествоДробьСтрока = "0" + KоличествоДробьСтрока;
                }
            }
        }

        private bool вводДроби;
        public bool ВводДроби
        {
            get => вводДроби;
            set { SetProperty(ref вводДроби, value); }
        }
        /// <summary>
        /// Index of the fractional digit the next key press overwrites, from 0 to 2.
        /// </summary>
        private int ПоложениеДроби = 0;
        private uint количествоЦелое;
        public uint КоличествоЦелое
        {
            get => количествоЦелое;
            set { SetProperty(ref количествоЦелое, value); }
        }

        private Command onМеню;
        public ICommand OnМеню => onМеню ??= new Command(НажатиеМеню);

        public void НажатиеМеню(object параметр)
        {
            // 1000 marks "not a digit". Non-numeric or null parameters make Parse throw, the catch
            // leaves 1000, and the "ОК" and "C" checks below run instead.
            uint цифра = 1000;
            try
            {
                цифра = uint.Parse(параметр as string);
            }
            catch { }
            if (цифра < 1000)
            {
                НажатиеНаЦифру(цифра);
                return;
            }
            if ((параметр as string) == "ОК")
            {
                КоличенствоПолучатель = Количество;
                return;
            }
            if ((параметр as string) == "C")
            {
                evdetro.Services.SQLiteBase.ClicKey();
                if (ВводДроби)
                {
                    KоличествоДробьСтрока = "000";
                    ПоложениеДроби = 0;
                    // Parsing the reset "000" gives 0, which also re-pads the string through the
                    // setter.
                    КоличествоДробь = uint.Parse(количествоДробьСтрока);
                }
                else
                {
                    КоличествоЦелое = 0;
                }
                ВводДроби = false;
                Количество = 0;
            }
        }

        private void НажатиеНаЦифру(uint цифра)
        {
            evdetro.Services.SQLiteBase.ClicKey();
            // The cast drops the fraction, so 12.7 gives 12.
            КоличествоЦелое = (uint)Количество;
            if (ВводДроби)
            {
                // From 12.5 this gives 500 and the string "500". A 7 at position 0 makes it "700",
                // so the quantity becomes 12.7.
                КоличествоДробь = (uint)((Количество - КоличествоЦелое) * 1000);
                var tmp = new[] { KоличествоДробьСтрока.Substring(0, 1), KоличествоДробьСтрока.Substring(1, 1), KоличествоДробьСтрока.Substring(2, 1) };
                tmp[ПоложениеДроби] = цифра.ToString();
                KоличествоДробьСтрока = tmp[0] + tmp[1] + tmp[2];
                ПоложениеДроби++;
                // After the third digit the cursor stays on the last position, so later digits
                // overwrite it.
                if (ПоложениеДроби > 2) ПоложениеДроби = 2;
                КоличествоДробь = uint.Parse(количествоДробьСтрока);
            }
            else
            {
                // Appends the digit, so 12 followed by 3 becomes 123.
                КоличествоЦелое = КоличествоЦелое * 10 + цифра;
            }
            Количество = КоличествоЦелое + (decimal)КоличествоДробь / 1000;
        }
    }

}

/*
 * Backs a color picker in which one working color, ЦветТекущий, is edited by RGB and HSV slider
 * properties, by a palette pick, or by typing a channel value on a keypad popup, and is copied
 * into the receiving color ЦветПолучатель only when the apply command runs. The RGB setters write
 * into the working color and then pull H, S and V into backing fields. The HSV setters do the
 * reverse, so neither side fires the other's setters. Loading a receiver or picking a palette
 * color copies into the working color and replays the RGB setters to resync every slider.
 */
using evdetro.Models;
using evdetro.Services;
using evdetro.CaldeLin.Клавиатура;
using evdetro.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace evdetro.CaldeLin.SelectColor
{
    public class SelectColorViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned in the constructor from СтильДанные.ПалитраЦветов, after
        /// СтильДанные.ЗаполнитьПалитру has run.
        /// </summary>
        public List<Цвет> ПалитраЦветов { get; set; }
        /// <summary>
        /// Plain auto-property with no change notification; НажатиеRGB raises the event by hand
        /// after setting it.
        /// </summary>
        public string ВариантRGB { get; set; }

        private decimal количество;
        /// <summary>
        /// Value for the channel being typed; it is seeded from the working color before the keypad
        /// opens, and the C and digit handlers rebuild it.
        /// </summary>
        public decimal Количество
        {
            get { return количество; }
            set { SetProperty(ref количество, value); }
        }

        private Цвет цветТекущий;

        public Цвет ЦветТекущий
        {
            get { return цветТекущий; }
            set { SetProperty(ref цветТекущий, value); }
        }

        private int цветТекущийR;

        public int ЦветТекущийR
        {
            get { return цветТекущийR; }
            set
            {
                цветТекущийR = value;
                // Writes straight into the shared current color object and raises ЦветТекущий by
                // hand, because SetProperty would see the same reference and stay silent. The H, S
                // and V fields are then refreshed from the color, so a later slider move starts
                // from the new R.
                цветТекущий.R = цветТекущийR;
                OnPropertyChanged(nameof(ЦветТекущий));
                OnPropertyChanged(nameof(ЦветТекущийR));
                ОбновитьHSVИзЦвета();
            }
        }

        /// <summary>
        /// Reads H, S and V as the color itself computes them after an RGB change, and raises all
        /// three so the HSV sliders move to match.
        /// </summary>
        private void ОбновитьHSVИзЦвета()
        {
            цветТекущийH = цветТекущий.H;
            цветТекущийS = цветТекущий.S;
            цветТекущийV = цветТекущий.V;
            OnPropertyChanged(nameof(ЦветТекущийH));
            OnPropertyChanged(nameof(ЦветТекущийS));
            OnPropertyChanged(nameof(ЦветТекущийV));
        }

        private int цветТекущийG;

        /// <summary>
        /// Green channel, with the same flow as ЦветТекущийR.
        /// </summary>
        public int ЦветТекущийG
        {
            get { return цветТекущийG; }
            set
            {
                цветТекущийG = value;
                цветТекущий.G = цветТекущийG;
                OnPropertyChanged(nameof(ЦветТекущий));
                OnPropertyChanged(nameof(ЦветТекущийG));
                ОбновитьHSVИзЦвета();
            }
        }

        private int цветТекущийB;

        /// <summary>
        /// Blue channel, with the same flow as ЦветТекущийR.
        /// </summary>
        public int ЦветТекущийB
        {
            get { return цветТекущийB; }
            set
            {
                цветТекущийB = value;
                цветТекущий.B = цветТекущийB;
                OnPropertyChanged(nameof(ЦветТекущий));
                OnPropertyChanged(nameof(ЦветТекущийB));
                ОбновитьHSVИзЦвета();
            }
        }

        private Цвет цветПолучатель;

        /// <summary>
        /// Keeps the passed object itself, so ПрименитьВыборЦвета later writes the result into the
        /// caller's instance. A null value is stored but leaves the working color as it is. The
        /// setter dereferences ЦветТекущий, so that property must be assigned first.
        /// </summary>
        public Цвет ЦветПолучатель
        {
            get { return цветПолучатель; }
            set
            {
                цветПолучатель = value;
                if (value != null)
                {
                    ЦветТекущий.Заполнить(ЦветПолучатель);
                    ОбновитьПолзунки();
                }
            }
        }

        private void ОбновитьПолзунки()
        {
            // Goes through the public R, G and B setters so each one pushes back into ЦветТекущий
            // and notifies. Each also sets the H, S and V fields directly, which skips their
            // setters so no second HSV-to-RGB conversion rounds the RGB just loaded.
            ЦветТекущийR = (int)ЦветТекущий.R;
            ЦветТекущийG = (int)ЦветТекущий.G;
            ЦветТекущийB = (int)ЦветТекущий.B;
        }

        /// <summary>
        /// Write-only entry for a palette pick: it copies the chosen color into the working color,
        /// resyncs all six sliders, then sets СтраницаЦвет back to "" through ВыборЦветаВРучную.
        /// </summary>
        public Цвет ВыбранныйЦвет
        {
            set
            {
                ЦветТекущий.Заполнить(value);
                ОбновитьПолзунки();
                ВыборЦветаВРучную();
            }
        }

        public string ПолеЦвета { get; set; }
        public string СтраницаЦвет { get; set; }
        /// <summary>
        /// Brushes for the hue, saturation and L slider tracks; ЦветS is replaced whenever the hue
        /// changes.
        /// </summary>
        public GradientBrush ЦветH { get; set; }
        public GradientBrush ЦветS { get; set; }
        public GradientBrush ЦветL { get; set; }


        public SelectColorViewModel()
        {
            // Must come before ЦветПолучатель, whose setter copies into ЦветТекущий and would fail
            // on null.
            ЦветТекущий = new Цвет();
            ЦветПолучатель = new Цвет();
            ЦветH = Градиент.ПолучитьПалитру();
            // The saturation track runs from HSV(0, 0, 255) to HSV(255, 255, 255) until
            // ЦветТекущийH rebuilds it for a chosen hue.
            Градиент градиентS = new Градиент();
            градиентS.ВидГрадиента = "Горизонт";
            градиентS.Лево.УстановитьHSV(0, 0, 255);
            градиентS.Право.УстановитьHSV(255, 255, 255);
            ЦветS = градиентS.Значение;
            // The L track runs from HSV(0, 0, 0) to HSV(255, 0, 255).
            Градиент градиентL = new Градиент();
            градиентL.ВидГрадиента = "Горизонт";
            градиентL.Лево.УстановитьHSV(0, 0, 0);
            градиентL.Право.УстановитьHSV(255, 0, 255);
            ЦветL = градиентL.Значение;
            СтильДанные.ЗаполнитьПалитру();
            ПалитраЦветов = СтильДанные.ПалитраЦветов;
        }
        private int цветТекущийH;

        public int ЦветТекущийH
        {
            get { return цветТекущийH; }
            set
            {
                // The guard makes an unchanged value a no-op, so the re-raised ЦветТекущийH from
                // ОбновитьПоказателиЦеныБезHVS does not reconvert the color when a binding echoes
                // it back.
                if (цветТекущийH != value)
                {
                    цветТекущийH = value;
                    // Passes all three backing fields, so moving the hue keeps the current S and
                    // V.
                    цветТекущий.УстановитьHSV(цветТекущийH, цветТекущийS, цветТекущийV);
                    OnPropertyChanged(nameof(ЦветТекущий));
                    OnPropertyChanged(nameof(ЦветТекущийH));
                    // Rebuilds the saturation track for the new hue; ЦветS is a plain property, so
                    // it is raised by hand.
                    ЦветS = Градиент.ПолучитьПалитруS(ЦветТекущийH, 100);
                    OnPropertyChanged(nameof(ЦветS));
                    ОбновитьПоказателиЦеныБезHVS();
                }
            }
        }
        private int цветТекущийS;

        public int ЦветТекущийS
        {
            get { return цветТекущийS; }
            set
            {
                // Same guard and flow as the hue setter, but the saturation track is left alone.
                if (цветТекущийS != value)
                {
                    цветТекущийS = value;
                    цветТекущий.УстановитьHSV(цветТекущийH, цветТекущийS, цветТекущийV);
                    OnPropertyChanged(nameof(ЦветТекущий));
                    OnPropertyChanged(nameof(ЦветТекущийS));
                    ОбновитьПоказателиЦеныБезHVS();
                }
            }
        }
        private int цветТекущийV;

        public int ЦветТекущийV
        {
            get { return цветТекущийV; }
            set
            {
                // Same guard and flow as the saturation setter.
                if (цветТекущийV != value)
                {
                    цветТекущийV = value;
                    цветТекущий.УстановитьHSV(цветТекущийH, цветТекущийS, цветТекущийV);
                    OnPropertyChanged(nameof(ЦветТекущий));
                    OnPropertyChanged(nameof(ЦветТекущийV));
                    ОбновитьПоказателиЦеныБезHVS();
                }
            }
        }


        /// <summary>
        /// After an HSV change, this writes R, G and B into the backing fields only, bypassing the
        /// RGB setters so ОбновитьHSVИзЦвета cannot overwrite the slider's H, S and V with values
        /// recomputed from rounded RGB. The (int) cast drops any fraction, so 127.6 becomes 127.
        /// </summary>
        private void ОбновитьПоказателиЦеныБезHVS()
        {
            цветТекущийR = (int)ЦветТекущий.R;
            цветТекущийG = (int)ЦветТекущий.G;
            цветТекущийB = (int)ЦветТекущий.B;
            OnPropertyChanged(nameof(ЦветТекущийH));
            OnPropertyChanged(nameof(ЦветТекущийV));
            OnPropertyChanged(nameof(ЦветТекущийS));
            OnPropertyChanged(nameof(ЦветТекущийR));
            OnPropertyChanged(nameof(ЦветТекущийG));
            OnPropertyChanged(nameof(ЦветТекущийB));
        }

        public string ПолеВводаКоличества { get; set; }

        private Command onНажатиеКоличество;

        public ICommand OnНажатиеКоличество
        {
            get
            {
                return onНажатиеКоличество ?? (onНажатиеКоличество = new Command(НажатиеКоличество));
            }
        }

        /// <summary>
        /// The parameter names the channel: for Красный, Зеленый or Синий the keypad starts from
        /// that channel's current value, and any other string keeps the previous Количество.
        /// </summary>
        private void НажатиеКоличество(object полеВвода)
        {
            SQLiteBase.ClicKey();
            ПолеВводаКоличества = полеВвода as string;
            if (ПолеВводаКоличества == "Красный")
            {
                Количество = ЦветТекущий.R;
            }
            else if (ПолеВводаКоличества == "Зеленый")
            {
                Количество = ЦветТекущий.G;
            }
            else if (ПолеВводаКоличества == "Синий")
            {
                Количество = ЦветТекущий.B;
            }
            ВводЧисла(ПолеВводаКоличества, Количество);
        }

        private uint количествоЦелое;

        public uint КоличествоЦелое
        {
            get { return количествоЦелое; }
            set { SetProperty(ref количествоЦелое, value); }
        }

        /// <summary>
        /// Being async void, this returns to the command at the first await, and the channel is
        /// written only after the popup closes. The keypad's КоличенствоПолучатель is seeded from
        /// Количество and read back from the same view model.
        /// </summary>
        private async void ВводЧисла(string поле, decimal значение)
        {
            ПолеВводаКоличества = поле;
            Количество = значение;
            Клавиатура.Клавиатура popup = new Клавиатура.Клавиатура();
            (popup.BindingContext as КлавиатураViewModel).КоличенствоПолучатель = Количество;
            await Navigation.ShowPopupAsync(popup);
            // Goes through the channel's setter so the working color, the HSV fields and the
            // preview all update. The (int) cast truncates, so 200.9 gives 200.
            if (поле == "Красный")
            {
                ЦветТекущийR = (int)(popup.BindingContext as КлавиатураViewModel).КоличенствоПолучатель;
            }
            if (поле == "Зеленый")
            {
                ЦветТекущийG = (int)(popup.BindingContext as КлавиатураViewModel).КоличенствоПолучатель;
            }
            if (поле == "Синий")
            {
                ЦветТекущийB = (int)(popup.BindingContext as КлавиатураViewModel).КоличенствоПолучатель;
            }
        }

        /// <summary>
        /// Сброс введённого количества
        /// </summary>
        private void НажатиеНаС()
        {
            SQLiteBase.ClicKey();
            // Clears both the integer accumulator and the shown value, so the next digit starts a
            // new number.
            КоличествоЦелое = 0u;
            Количество = 0;
        }

        private void НажатиеНаЦифру(uint цифра)
        {
            SQLiteBase.ClicKey();
            // Appends the digit in decimal: 12 followed by 5 gives 12 * 10 + 5 = 125. No upper
            // bound is applied here.
            КоличествоЦелое = (КоличествоЦелое * 10) + цифра;
            Количество = КоличествоЦелое;
        }

        /// <summary>
        /// Состояние показывать клавиатуру
        /// </summary>
        public bool ПоказыватьКлавиатуру { get; set; }

        private Command onClickKey;

        /// <summary>
        /// Команда нажатия на клавишу
        /// </summary>
        public ICommand OnClickKey
        {
            get
            {
                return onClickKey ?? (onClickKey = new Command(НажатиеНаКнопкуЦифра));
            }
        }

        private void НажатиеНаКнопкуЦифра(object цифра)
        {
            // uint.Parse throws on a null or non-numeric parameter, so each bound key must pass
            // digit text such as "7".
            uint цфр = uint.Parse(цифра as string);
            НажатиеНаЦифру(цфр);
        }


        private Command onClickС;

        public ICommand OnClickС
        {
            get
            {
                return onClickС ?? (onClickС = new Command(НажатиеНаС));
            }
        }


        private Command onПрименитьВыборЦвета;
        public ICommand OnПрименитьВыборЦвета
        {
            get
            {
                return onПрименитьВыборЦвета ?? (onПрименитьВыборЦвета = new Command(ПрименитьВыборЦвета));
            }
        }

        private void ПрименитьВыборЦвета()
        {
            SQLiteBase.ClicKey();
            // Copies into the existing receiver object rather than replacing it, so code holding
            // that instance sees the applied color.
            ЦветПолучатель.Заполнить(ЦветТекущий);
        }

        private Command onRGB;
        public ICommand OnRGB
        {
            get
            {
                return onRGB ?? (onRGB = new Command(НажатиеRGB));
            }
        }
        private void НажатиеRGB(object вариант)
        {
            SQLiteBase.ClicKey();
            // The cast yields null for a non-string parameter, and that null is stored and
            // announced.
            ВариантRGB = вариант as string;
            OnPropertyChanged(nameof(ВариантRGB));
        }

        private Command onВыборЦенаИзПалитры;
        public ICommand OnВыборЦенаИзПалитры
        {
            get
            {
                return onВыборЦенаИзПалитры ?? (onВыборЦенаИзПалитры = new Command(ВыборЦенаИзПалитры));
            }
        }
        private void ВыборЦенаИзПалитры()
        {
            // СтраницаЦвет is a plain property, so each switch raises its change by hand; it is
            // "Цвет" here and "" after ВыборЦветаВРучную.
            СтраницаЦвет = "Цвет";
            OnPropertyChanged(nameof(СтраницаЦвет));
        }

        private Command onВыборЦветаВРучную;
        public ICommand OnВыборЦветВРучную
        {
            get
            {
                return onВыборЦветаВРучную ?? (onВыборЦветаВРучную = new Command(ВыборЦветаВРучную));
            }
        }
        private void ВыборЦветаВРучную()
        {
            // Also reached from ВыбранныйЦвет, so picking a palette color returns СтраницаЦвет to
            // "".
            СтраницаЦвет = "";
            OnPropertyChanged(nameof(СтраницаЦвет));
        }
    }
}

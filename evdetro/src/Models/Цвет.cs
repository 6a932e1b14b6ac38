/*
 * Holds an RGBA color in long channels whose setters raise change notifications, so Xamarin.Forms
 * bindings see both the channel and the derived Значение color. It can also average pixels:
 * Добавить sums SkiaSharp colors into the channels, and Нормализовать divides by the count. HSV
 * values are computed through SkiaSharp on every access, and presets set fixed colors.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace evdetro.Models
{
    public class Цвет : KlientDB.Цвет0, INotifyPropertyChanged, IComparable<Цвет>
    {
        /// <summary>
        /// Counts the colors summed by Добавить; Нормализовать divides by it and then resets it to
        /// 1.
        /// </summary>
        public long Итераций;

        public long R
        {
            get => r;
            // Raising Значение as well keeps bindings to the combined Color in step with every
            // channel change.
            set { r = value; OnPropertyChanged("R"); OnPropertyChanged("Значение"); }
        }
        public long G
        {
            get => g;
            set { g = value; OnPropertyChanged("G"); OnPropertyChanged("Значение"); }
        }
        public long B
        {
            get => b;
            set { b = value; OnPropertyChanged("B"); OnPropertyChanged("Значение"); }
        }

        public long A
        {
            get => a;
            set { a = value; OnPropertyChanged("A"); OnPropertyChanged("Значение"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public int CompareTo(Цвет item)
        {
            // Orders colors by the text form from ПолучитьТХТ using culture-sensitive
            // string.Compare; a null item throws.
            return string.Compare(ПолучитьТХТ(), item.ПолучитьТХТ());
        }

        /// <summary>
        /// Adds onto whatever the channels already hold, so start from zero for a plain average;
        /// channels can exceed 255 until Нормализовать runs.
        /// </summary>
        public void Добавить(SkiaSharp.SKColor col)
        {
            R += col.Red;
            G += col.Green;
            B += col.Blue;
            Итераций++;
        }

        public Цвет() : base()
        {
            A = 255;
        }
        public Цвет(string данные) : base(данные) { }
        public Цвет(long r, long g, long b)
        {
            A = 255;
            Установить(r, g, b);
        }
        public Цвет(long r, long g, long b,long a)
        {
            Установить(r, g, b, a);
        }
        public Цвет(Цвет основа,int a)
        {
            A = a;
            Установить(основа.R, основа.G, основа.B);
        }
        public void Установить(long r, long g, long b)
        {
            R = r;G = g;B = b;
        }
        public void Установить(long r, long g, long b,long a)
        {
            R = r; G = g; B = b;A = a;
        }
        
        public void Нормализовать()
        {
            // This is an integer average: sums of R=40 over Итераций=2 give R=20, and with
            // Итераций 0 the long division throws.
            R/= Итераций;
            G /= Итераций;
            B /= Итераций;
            // Resetting the count to 1 makes later Добавить calls weigh the stored average as one
            // sample.
            Итераций = 1;
        }

        /// <summary>
        /// The channels are scaled from 0..255 into the 0..1 range that Xamarin.Forms Color takes.
        /// </summary>
        public Color Значение { get => new Color(R / 255.0, G / 255.0, B / 255.0, A / 255.0); }
        public Color ЗначениеПрозрачный { get => new Color(R / 255.0, G / 255.0, B / 255.0, 0.5019607843137255); }
        public Color ЗначениеПрозрачный32 { get => new Color(R / 255.0, G / 255.0, B / 255.0, 0.25098039215686274); }
        public Color ЗначениеПрозрачный192 { get => new Color(R / 255.0, G / 255.0, B / 255.0, 0.7529411764705882); }

        public void УстановитьHSV(int h,int s, int v)
        {
            // SkiaSharp takes hue in degrees and saturation and value in 0..100; A is left
            // unchanged.
            var z = SkiaSharp.SKColor.FromHsv(h, s, v);
            R = z.Red;
            G = z.Green;
            B = z.Blue;
        }

        public int H
        {
            get
            {
                // Casting to byte keeps only the low 8 bits, so sums above 255 that have not been
                // normalized wrap around.
                var z = new SkiaSharp.SKColor((byte)R, (byte)G, (byte)B);
                return (int)z.Hue;
            }
            set
            {
                // RGB is rebuilt from the new hue and the current S and V; when S or V is 0 the
                // result is grey or black, so H reads back as 0.
                var z = SkiaSharp.SKColor.FromHsv(value,S,V);
                R = z.Red;
                G = z.Green;
                B = z.Blue;
            }
        }

        public int S
        {
            get
            {
                var z = new SkiaSharp.SKColor((byte)R, (byte)G, (byte)B);
                float h;float s;float v;
                z.ToHsv(out h, out s, out v);
                // Saturation comes back in 0..100 and is truncated to int.
                return (int)s;
            }
            set
            {
                var z = SkiaSharp.SKColor.FromHsv(H, value, V);
                R = z.Red;
                G = z.Green;
                B = z.Blue;
            }
        }

        public int V
        {
            get
            {
                var z = new SkiaSharp.SKColor((byte)R, (byte)G, (byte)B);
                float h; float s; float v;
                z.ToHsv(out h, out s, out v);
                return (int)v;
            }
            set
            {
                var z = SkiaSharp.SKColor.FromHsv(H, S, value);
                R = z.Red;
                G = z.Green;
                B = z.Blue;
            }
        }

        /// <summary>
        /// All four channels are copied through the setters, so each one raises its notifications;
        /// Итераций is not copied.
        /// </summary>
        public void Заполнить(Цвет остнование)
        {
            R = остнование.R;
            G = остнование.G;
            B = остнование.B;
            A = остнование.A;
        }
        public void ЗагрузитьTXT(string данные)
        {
           // Null input leaves the color as it was.
           if(данные== null)
            {
                return;
            }
            Заполнить(данные);
            // Notifies the four channels after the base text parse so that bound views refresh.
            OnPropertyChanged("R");
            OnPropertyChanged("G");
            OnPropertyChanged("B");
            OnPropertyChanged("A");
        }

        public void Прозрачный()
        {
            Установить(255, 255, 255, 0);
        }
        public void ТемноСиний()
        {
            Установить(0, 0, 64, 255);
        }
        public void СветлоСиний()
        {
            Установить(0, 64, 128, 255);
        }
        public void Белый()
        {
            Установить(255, 255, 255, 255);
        }
        public void Желтый()
        {
            Установить(255, 255, 0, 255);
        }
        public void Бирюзевый()
        {
            Установить(0, 255, 255, 255);
        }
    }
}

/*
 * Recolors a pixel by scaling each channel with a ratio that moves linearly across the width, from
 * the left picture-to-background ratio to the right one, so a color seen against one gradient is
 * mapped as if seen against another.
 */
namespace evdetro.Models
{
    public class ГрадиентНормаль
    {
        public Градиент Фон;
        public Градиент Картинка;
        public int Ширина;

        public ГрадиентНормаль()
        {
            Фон = new Градиент();
            Картинка = new Градиент();
        }

        /// <summary>
        /// Each of red, green and blue goes through the same approximation independently; the alpha
        /// of A is dropped, and the three-argument SKColor is opaque.
        /// </summary>
        public SkiaSharp.SKColor Получить(int X,int Ширина, SkiaSharp.SKColor A)
        {
            byte K = ПолучитьАпроксимацию(A.Red, Ширина, X, Картинка.Лево.R, Картинка.Право.R, Фон.Лево.R, Фон.Право.R);
            byte P = ПолучитьАпроксимацию(A.Green, Ширина, X, Картинка.Лево.G, Картинка.Право.G, Фон.Лево.G, Фон.Право.G);
            byte V = ПолучитьАпроксимацию(A.Blue, Ширина, X, Картинка.Лево.B, Картинка.Право.B, Фон.Лево.B, Фон.Право.B);
            return new SkiaSharp.SKColor(K, P, V);
        }

        public static byte ПолучитьАпроксимацию(byte A, int W, long X, long L1, long R1, long L2, long R2)
        {
            double A1 = (double)A;
            double W1 = (double)W;
            double X1 = (double)X;
            double L11 = (double)L1;
            double R11 = (double)R1;
            double L21 = (double)L2;
            double R21 = (double)R2;
            // At X=0 this is A*L1/L2 and at X=W it is A*R1/R2, for example A=100, W=10, X=0,
            // L1=50, L2=100 gives 100/10*(50*10/100)=50.
            double R2x = (A1 / W1) * (L11 * (W1 - X1) / L21 + R11 / R21 * X1);
            // The result is clamped to 0..255 before the cast, so strong ratios saturate instead
            // of wrapping.
            if (R2x > 255) R2x = 255;
            if (R2x < 0) R2x = 0;
            int K = (int)R2x;
            if (K > 255) K = 255;
            byte Новый = (byte)(K);
            return Новый;
        }
    }
}

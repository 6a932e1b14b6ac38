using System;
using System.Globalization;

namespace KlientDB
{
    /// <summary>
    /// Цвет: каналы 0–255; текстовая форма "R;G;B;A".
    /// </summary>
    public class Цвет0
    {
        public long r;
        public long g;
        public long b;
        public long a = 255;

        public Цвет0() { }
        public Цвет0(string данные)
        {
            Заполнить(данные);
        }

        public string ПолучитьТХТ()
        {
            return r + ";" + g + ";" + b + ";" + a;
        }

        /// <summary>
        /// Читает "R;G;B" или "R;G;B;A"; без альфы цвет непрозрачный. Пустая строка ничего не меняет.
        /// </summary>
        public void Заполнить(string данные)
        {
            if (string.IsNullOrEmpty(данные)) return;
            var ч = данные.Split(';');
            r = long.Parse(ч[0], CultureInfo.InvariantCulture);
            g = long.Parse(ч[1], CultureInfo.InvariantCulture);
            b = long.Parse(ч[2], CultureInfo.InvariantCulture);
            a = ч.Length > 3 ? long.Parse(ч[3], CultureInfo.InvariantCulture) : 255;
        }
    }
}

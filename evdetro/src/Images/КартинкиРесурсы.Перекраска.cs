/*
 * Draws the set's icon and logo images with SkiaSharp as Base64 PNG text, once each, caching them
 * in static fields. It also recolors groups of the set's Картинка properties. Two of the groups
 * are found by reflection over writable Картинка properties, so a new settable property joins them
 * without other changes. ИзменитьЦвет recolors whatever is in none of the named groups, and each
 * narrower method recolors a single group. Every recolor goes through each Картинка's own
 * ИзменитьЦвет.
 */
using System;
using System.Linq;
using System.Reflection;
using SkiaSharp;

namespace evdetro.Images
{
    /// <summary>
    /// Вторая половина КартинкиРесурсы: исходные картинки и перекраска наборов значков.
    /// Встроенные рисунки значков и логотипов в дереве отсутствуют; вместо них рисуются простые
    /// фигуры (значок - круг, логотип - круг в кольце), которые перекрашиваются так же.
    /// </summary>
    public partial class КартинкиРесурсы
    {
        static Data.Картинка редактироватьЦвет, удалитьЦвет, удалить1Цвет, применитьЦвет, применитьЦветЗеленый,
            применитьЦветСерый, сохранитьЦвет, логоДизайнЦвет, логоГончарЦвет, логоГончарЦветБ;
        Models.Цвет цветИконки;

        static string значок, логотип;
        /// <summary>
        /// Drawn on first access, then reused by every getter of that size.
        /// </summary>
        static string Значок => значок ?? (значок = Нарисовать(48, false));
        static string Логотип => логотип ?? (логотип = Нарисовать(240, true));

        /// <summary>
        /// All four icon properties return the same 48-pixel circle, and all four logo properties
        /// return the same 240-pixel ring.
        /// </summary>
        public static string Редактировать => Значок;
        public static string Удалить => Значок;
        public static string Применить => Значок;
        public static string Сохранить => Значок;
        public static string ЛогоДизайн => Логотип;
        public static string ЛогоИзбиратель => Логотип;
        public static string ЛогоГончар => Логотип;
        public static string ЛогоГончарБ => Логотип;

        /// <summary>
        /// Paints a white antialiased shape on a transparent square. Example at 240 with a ring:
        /// the centre is 120 and the stroke 15, so the ring radius is 105 and the inner disc radius
        /// 60. At 48 without a ring, the disc radius is 19.2.
        /// </summary>
        static string Нарисовать(int размер, bool кольцо)
        {
            using (var картинка = new SKBitmap(размер, размер))
            using (var холст = new SKCanvas(картинка))
            using (var кисть = new SKPaint { Color = SKColors.White, IsAntialias = true })
            {
                холст.Clear(SKColors.Transparent);
                float центр = размер / 2f;
                if (кольцо)
                {
                    кисть.Style = SKPaintStyle.Stroke;
                    кисть.StrokeWidth = размер / 16f;
                    холст.DrawCircle(центр, центр, центр - кисть.StrokeWidth, кисть);
                    кисть.Style = SKPaintStyle.Fill;
                    холст.DrawCircle(центр, центр, центр / 2, кисть);
                }
                else
                {
                    холст.DrawCircle(центр, центр, центр * 0.8f, кисть);
                }
                using (var данные = SKImage.FromBitmap(картинка).Encode(SKEncodedImageFormat.Png, 100))
                    return Convert.ToBase64String(данные.ToArray());
            }
        }

        /// <summary>
        /// Значки набора, которые можно заменить (свойства с set).
        /// </summary>
        PropertyInfo[] Значки => GetType().GetProperties()
            .Where(p => p.PropertyType == typeof(Data.Картинка) && p.CanWrite).ToArray();

        /// <summary>
        /// Создает все значки набора заново.
        /// </summary>
        public void ОбновитьКартинкиМеню()
        {
            // Each writable property gets a new Картинка object carrying the circle. Earlier
            // recoloring is therefore dropped, and the groups must be recolored again.
            foreach (var p in Значки)
                p.SetValue(this, new Data.Картинка { КартинкаТХТ = Значок });
        }

        void Перекрасить(Models.Цвет цвет, params Data.Картинка[] картинки)
        {
            // Null entries are skipped.
            foreach (var к in картинки)
                к?.ИзменитьЦвет(цвет);
        }

        Data.Картинка[] Титульные => new[] { НазадЦвет, ВыходЦвет, ОбновитьЦвет, НайтиЦвет, ДобавитьЦвет, СтрелкаНазадЦвет, СтрелкаВпередЦвет, ЛогоИзбирательТитулЦвет };
        Data.Картинка[] Панели => new[] { КорзинаЦвет, КорзинаКарточкаЦвет, ОтправитьСообщениеЦвет };
        Data.Картинка[] ОчисткаКорзины => new[] { ОчиститьКорзинуЦвет, КорзинаОчиститьКарточкаЦвет };
        Data.Картинка[] КнопкиНазад => new[] { НазадЦветКнопка, ПрименитьЦветКнопкаНазад };
        /// <summary>
        /// Takes writable properties whose name ends in ЦветКнопка and removes the two back-button
        /// images. It then adds ОчиститьКорзинуЦветКнопка whatever its name or setter, and drops
        /// duplicates by Картинка equality.
        /// </summary>
        Data.Картинка[] Кнопки => Значки.Where(p => p.Name.EndsWith("ЦветКнопка")).Select(p => (Data.Картинка)p.GetValue(this))
            .Except(КнопкиНазад).Append(ОчиститьКорзинуЦветКнопка).Distinct().ToArray();

        /// <summary>
        /// Значки меню: все, кроме титула, панели корзины, очистки корзины и кнопок.
        /// </summary>
        public void ИзменитьЦвет(Models.Цвет цвет)
        {
            // The named groups are collected first so the menu pass leaves them to their own
            // methods.
            var прочие = Титульные.Concat(Панели).Concat(ОчисткаКорзины).Concat(КнопкиНазад).Concat(Кнопки).ToList();
            Перекрасить(цвет, Значки.Select(p => (Data.Картинка)p.GetValue(this)).Where(к => !прочие.Contains(к)).ToArray());
        }

        /// <summary>
        /// Значки образца в редакторе оформления: значки главного меню.
        /// </summary>
        public void ИзменитьЦветДемо(Models.Цвет цвет)
        {
            // A fixed list of eight main-menu images, independent of the reflection groups.
            Перекрасить(цвет, ПрофильЦвет, СкидкаЦвет, ДомойЦвет, СообщенияЦвет, ИсторияЦвет, ЗаявкиЦвет, КорзинаЦвет, НовостиЦвет0);
        }

        public void ТитулЦвет(Models.Цвет цвет) => Перекрасить(цвет, Титульные);
        public void ПанельИзменитьЦвет(Models.Цвет цвет) => Перекрасить(цвет, Панели);
        public void КорзинаОчиститьИзменитьЦвет(Models.Цвет цвет) => Перекрасить(цвет, ОчисткаКорзины);
        public void ИзменитьЦветКнопки(Models.Цвет цвет) => Перекрасить(цвет, Кнопки);
        public void ИзменитьЦветКнопкиНазад(Models.Цвет цвет) => Перекрасить(цвет, КнопкиНазад);
        /// <summary>
        /// ОбновитьЦвет is also in the title group, so both this method and ТитулЦвет recolor it.
        /// </summary>
        public void ИконкаОбновитьИзменитьЦвет(Models.Цвет цвет) => Перекрасить(цвет, ОбновитьЦвет, ОбновитьЦвет0, ОбновитьЦвет2);
    }
}

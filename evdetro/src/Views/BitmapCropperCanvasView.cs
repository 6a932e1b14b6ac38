/*
 * Cuts an item photo out of a matching background photo with SkiaSharp and returns the result as a
 * Base64 PNG. НормализоватьОбъектИФон loads both images, resizes the item to 900 pixels wide and
 * stores a vertical offset in СмещениеПоY. УбратьФон then makes every item pixel transparent whose
 * colour is close enough to the background pixel at that offset. It also trims a fixed margin and
 * scales the result to 600 pixels wide. The public fields bitmap, Фон, cropRect and СмещениеПоY
 * carry state between calls, so the normalising step must run before background removal.
 */
using evdetro.Data;
using evdetro.Models;
using KlientDB;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;

#pragma warning disable CS0618 // Type or member is obsolete
namespace evdetro.Views
{
    public class BitmapCropperCanvasView : SKCanvasView
    {
        /// <summary>
        /// The item image; УбратьФон and the focus search read it as the foreground.
        /// </summary>
        public SKBitmap bitmap;
        /// <summary>
        /// The background image, which АвтоФокус and НормализоватьОбъектИФон replace with a resized
        /// version.
        /// </summary>
        public SKBitmap Фон;
        /// <summary>
        /// The crop area in Фон's pixel coordinates, set by АвтоФокус or ОбрезатьПустое and read by
        /// CroppedBitmap.
        /// </summary>
        public SKRect cropRect;
        /// <summary>
        /// Row shift applied to the background when pixels are compared: item row y is matched with
        /// background row y + СмещениеПоY.
        /// </summary>
        public int СмещениеПоY=0;
        public SKBitmap CroppedBitmap
        {
            get
            {
                // The target size truncates cropRect's float width and height to whole pixels.
                var целевойBitmap = new SKBitmap(
                    (int)cropRect.Width,
                    (int)cropRect.Height);
                 SKRect срезаннаяОбласть = new SKRect(
                    0,
                    0,
                    cropRect.Width,
                    cropRect.Height);
                using (var canvas = new SKCanvas(целевойBitmap))
                {
                    // Copies the cropRect area of Фон, not of bitmap, into the new bitmap's full
                    // area.
                    canvas.DrawBitmap(
                        Фон,
                        new SKRect(cropRect.Left, cropRect.Top, cropRect.Right, cropRect.Bottom),
                        срезаннаяОбласть);
                }
                return целевойBitmap;
            }
        }
        public SKBitmap АвтоФокус()
        {
            long Точность = 0;
            int КоэфГориз = 0;
            long МинТочность = 1000000000000;
            // Tries 40 widths, bitmap.Width + 0, 2, …, 78, and keeps the offset i with the lowest
            // difference score.
            for (int i = 0; i < 40; i++)
            {
                Точность = Фокус(bitmap.Width + (i * 2));
                if (МинТочность > Точность)
                {
                    МинТочность = Точность;
                    КоэфГориз = i;
                }
            }
            // Scales the horizontal offset by the item's aspect ratio, e.g. best i = 6 on a
            // 300×200 item gives 6 * 200 / 300 = 4.
            int КоэфВерт = КоэфГориз * bitmap.Height / bitmap.Width;

            // With background width Width + 2i, a centred item starts at x = i, matching the
            // centring in Фокус; for the example the rect is (6, 4, 306, 204).
            cropRect = new SKRect(КоэфГориз, КоэфВерт, bitmap.Width + КоэфГориз, bitmap.Height + КоэфВерт);
            // Replaces Фон with the enlarged copy, so calling АвтоФокус again scales the already
            // scaled background.
            Фон = УвеличитьФон(bitmap.Width + КоэфГориз * 2);

            return CroppedBitmap;

        }
        public SKBitmap УвеличитьФон(int Ширина)
        {
            // Keeps the aspect ratio with integer division, e.g. a 400×300 background resized to
            // width 312 gets height 312 * 300 / 400 = 234.
            int Высота = Фон.Height * Ширина / Фон.Width;
            SKImageInfo Инфо = new SKImageInfo(Ширина, Высота);
            SKBitmap skBitmap = Фон.Resize(Инфо, SKBitmapResizeMethod.Triangle);
            return skBitmap;
        }
        /// <summary>
        /// Compares a 140×40 window (x 10..149, y 10..49) of the item with the centred background
        /// at this width. The item must be at least 150×50 or indexing fails. The score is the
        /// sum of absolute R, G and B differences, and each call resizes the background again.
        /// </summary>
        public Int64 Фокус(int Ширина)
        {
            int Высота = Фон.Height * Ширина / Фон.Width;
            SKColor[] ФонModified = УвеличитьФон(Ширина).Pixels;
            SKColor[] bitmapImage = bitmap.Pixels;
            long Точность = 0;

            // Centring offsets, so the item sits in the middle of the enlarged background.
            int кГоризонт = (Ширина - bitmap.Width) / 2, кВерт = (Высота - bitmap.Height) / 2;

            for (int x = 10; x < 150; x++)
            {
                for (int y = 10; y < 50; y++)
                {
                    SKColor левыйcolor = ФонModified[Ширина * (y + кВерт) + x + кГоризонт];
                    SKColor правыйcolor = bitmapImage[bitmap.Width * (y) + (x)];
                    Точность = Точность + Math.Abs(левыйcolor.Blue - правыйcolor.Blue) + Math.Abs(левыйcolor.Red - правыйcolor.Red) + Math.Abs(левыйcolor.Green - правыйcolor.Green);
                }
            }
            return Точность;
        }
        /// <summary>
        /// Finds the bounding box of Фон's non-transparent pixels, widens it by a margin, stores it
        /// in cropRect and returns that area of Фон.
        /// </summary>
        public SKBitmap ОбрезатьПустое(int ПроцентОтступа)
        {
            int width = Фон.Width, height = Фон.Height;
            SKColor[] bitmap1 = Фон.Pixels;
            int верх = 0, низ, лево, право;

            #region Верх
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if ((bitmap1[(width) * y + (x)]).Alpha != 0)
                    {
                        верх = y; break;
                    }
                }
                if (верх != 0) break;
            }
            #endregion

            #region Низ
            низ = height - 1;
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    if ((bitmap1[(width) * y + (x)]).Alpha != 0)
                    {
                        низ = y; break;
                    }
                }
                if (низ != height - 1) break;
            }
            #endregion

            #region лево
            лево = 0;
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    if ((bitmap1[(width) * y + (x)]).Alpha != 0)
                    {
                        лево = x; break;
                    }
                }
                if (лево != 0) break;
            }
            #endregion

            #region право
            право = width - 1;
            for (int x = width - 1; x >= 0; x--)
            {
                for (int y = 0; y < height; y++)
                {
                    if ((bitmap1[(width) * y + (x)]).Alpha != 0)
                    {
                        право = x; break;
                    }
                }
                if (право != width - 1) break;
            }
            #endregion

            // Half the percentage goes to each side, e.g. columns 100..300 at 10 % give (200 * 10
            // / 100) / 2 = 10, so 90..310, clamped to the image.
            int Отступ = (право - лево) * ПроцентОтступа / 100; Отступ = Отступ / 2;
            лево = лево - Отступ; if (лево < 0) лево = 0;
            право = право + Отступ; if (право >= width) право = width - 1;

            Отступ = (низ - верх) * ПроцентОтступа / 100; Отступ = Отступ / 2;
            верх = верх - Отступ; if (верх < 0) верх = 0;
            низ = низ + Отступ; if (низ >= height) низ = height - 1;

            cropRect = new SKRect(лево, верх, право, низ);

            return CroppedBitmap;

        }
        public SKBitmap УбратьФон(int ПоказательЦвета, int ПоказательЧистоты, int ПоказательЯркости)
        {
            SKColor прозрачный = new SKColor(0, 0, 0, 0);
            int ширина = bitmap.Width, высота = bitmap.Height;
            int ДопВерт = СмещениеПоY;

            SKColor[] ОригPixels = bitmap.Pixels;
            SKColor[] bitmapModofied = bitmap.Pixels;
            SKColor[] ФонModified = Фон.Pixels;

            for (int x = 0; x < ширина; x++)
                for (int y = 0; y < высота; y++)
                {
                    // Background row compared with item row y; rows whose shifted index falls
                    // outside the item's height keep their original pixels.
                    int кВерт = y + ДопВерт;
                    if (кВерт >= 0 && кВерт < высота)
                    {
                        SKColor левыйcolor = ОригPixels[ширина * (y) + (x)];
                        // Indexes the background with the item's width and height, so Фон must
                        // have at least those dimensions for this lookup.
                        SKColor правыйcolor = ФонModified[ширина * кВерт + (x)];
                        // Uses the three thresholds as tolerances for hue, saturation and
                        // brightness; a match means the pixel counts as background.
                        bool р = Стиль.СравнитьЦветаHSV(левыйcolor, правыйcolor, ПоказательЦвета, ПоказательЧистоты, ПоказательЯркости);
                        if (р)
                        {
                            bitmapModofied[ширина * y + x] = прозрачный;
                        }
                    }
                }

            SKBitmap сканированный = new SKBitmap(ширина, высота);
            сканированный.Pixels = bitmapModofied;


            var отступ = 30;
            // Scales the 30-pixel side margin by the aspect ratio for the top and bottom, e.g.
            // 900×600 gives 600 / 900 * 30 = 20.
            var отступВерх = (int)((double)((double)сканированный.Height / (double)сканированный.Width) * (double)отступ);

            var фотоОбрез = new SKRect(отступ, отступВерх, сканированный.Width - отступ, сканированный.Height - отступВерх);

            // The target height comes from the size before trimming, so the trimmed image is
            // scaled to 600 pixels wide with that ratio.
            SKImageInfo Инфо = new SKImageInfo(600, сканированный.Height * 600 / сканированный.Width);
            сканированный = Картинка<Картинка>.Обрезать(сканированный, фотоОбрез);
            сканированный = сканированный.Resize(Инфо, SKBitmapResizeMethod.Triangle);

            return сканированный;
        }
        public void НормализоватьОбъектИФон(string объект, string фон)
        {
            // Decodes both images from strings; the background is then aligned to the item by
            // Картинка.АвтоФокус before the item is resized.
            bitmap = Стиль.ПолучитьBitmapИзСтроки(объект);
            Фон = Стиль.ПолучитьBitmapИзСтроки(фон);
            Фон = Картинка<Картинка>.АвтоФокус(Фон, bitmap);
            // Resizes the item to 900 pixels wide with its aspect ratio kept, e.g. 1800×1200
            // becomes 900×600.
            SKImageInfo Инфо = new SKImageInfo(900, bitmap.Height * 900 / bitmap.Width);
            SKBitmap оригинал = bitmap.Resize(Инфо, SKBitmapResizeMethod.Triangle);
            bitmap = bitmap.Resize(Инфо, SKBitmapResizeMethod.Triangle);

            float ярФон = Стиль.ПолучитьЯркость(Фон);
            float ярБмп = Стиль.ПолучитьЯркость(bitmap);
            float кЯркости = ярБмп / ярФон;
            Data.Картинка.НормализироватФон(Фон, bitmap);

            int ширина = bitmap.Width, высота = bitmap.Height;
            SKColor[] ОригPixels = bitmap.Pixels;
            SKColor[] оригPixels = оригинал.Pixels;
            SKColor[] ФонModified = Фон.Pixels;
            // Stores the vertical offset that УбратьФон applies when it compares item and
            // background rows.
            СмещениеПоY = Стиль.СмешениеПоY(оригPixels, ФонModified, ширина, высота);
        }
        /// <summary>
        /// Full pipeline: normalise both images, remove matching pixels, trim empty margins with 10
        /// % padding, then encode to PNG and return Base64.
        /// </summary>
        public string ВычестьBitmapИзBitmap(string объект, string фон, int ПоказательЦвета, int ПоказательЧистоты, int ПоказательЯркости)
        {
            НормализоватьОбъектИФон(объект, фон);
            SKBitmap обрезанный = УбратьФон(ПоказательЦвета, ПоказательЧистоты, ПоказательЯркости);
            SKBitmap сканированный = KlientDB.Картинка<evdetro.Data.Картинка>.ОбрезатьПустое(обрезанный, 10);
            var image = сканированный.Encode(SKEncodedImageFormat.Png, 1);
            var b = Convert.ToBase64String(image.ToArray());
            return b;
        }
        /// <summary>
        /// Same as ВычестьBitmapИзBitmap but skips normalising, so bitmap, Фон and СмещениеПоY must
        /// already be set.
        /// </summary>
        public string ВычестьИОбрезать(int ПоказательЦвета, int ПоказательЧистоты, int ПоказательЯркости)
        {
            SKBitmap обрезанный = УбратьФон(ПоказательЦвета, ПоказательЧистоты, ПоказательЯркости);
            SKBitmap сканированный = KlientDB.Картинка<Картинка>.ОбрезатьПустое(обрезанный, 10);
            var image = сканированный.Encode(SKEncodedImageFormat.Png, 1);
            var b = System.Convert.ToBase64String(image.ToArray());
            return b;
        }
    }
}
#pragma warning restore CS0618 // Type or member is obsolete

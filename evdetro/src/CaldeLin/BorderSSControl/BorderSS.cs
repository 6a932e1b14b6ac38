/*
 * Draws a rounded rectangle that fills the view's BackgroundColor and strokes a border in
 * BorderColor, driven by three bindable properties: colour, width and corner radius. On each
 * repaint OnPaintSurface turns the Forms colours into 0–255 SKColor bytes. It scales the border
 * width and corner radius from layout units to canvas pixels before drawing.
 */
using System;

using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace evdetro.CaldeLin.BorderSSControl
{
    public class BorderSS : SKCanvasView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(BorderSS), Color.Transparent);

        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create("BorderWidth", typeof(double), typeof(BorderSS), 0.0);

        public static readonly BindableProperty CornerProperty = BindableProperty.Create("Corner", typeof(double), typeof(BorderSS), 0.0);

        public Color BorderColor {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double Corner {
            get => (double)GetValue(CornerProperty);
            set => SetValue(CornerProperty, value);
        }

        public double BorderWidth {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e) {
            base.OnPaintSurface(e);

            SKImageInfo info = e.Info;
            SKCanvas canvas = e.Surface.Canvas;

            // The rectangle is inset by half of BorderWidth on every side, measured in canvas
            // pixels without the scale applied below.
            float halfWidthBorder = (float)BorderWidth / 2f;
            SKRect borderBounds = new SKRect(halfWidthBorder, halfWidthBorder, info.Width - halfWidthBorder, info.Height - halfWidthBorder);


            // Canvas pixels per layout unit. A 300 px canvas on a view 100 units wide gives 3, so
            // a Corner of 10 becomes a 30 px radius.
            float scale = info.Width / (float)Width;
            SKSize cornerSkaia = new SKSize((float)Corner * scale, (float)Corner * scale);


            SKPaint borderPaint = new SKPaint() { Style = SKPaintStyle.Stroke };
            borderPaint.Color = new SKColor(ConvertTo255ScaleColor(BorderColor.R), ConvertTo255ScaleColor(BorderColor.G), ConvertTo255ScaleColor(BorderColor.B), ConvertTo255ScaleColor(BorderColor.A));
            borderPaint.StrokeWidth = (float)BorderWidth * scale;

            // StrokeAndFill with the same stroke width lets the background reach the outer edge of
            // the border stroke as well as fill the inside.
            SKPaint backgroundPaint = new SKPaint() { Style = SKPaintStyle.StrokeAndFill };
            backgroundPaint.Color = new SKColor(ConvertTo255ScaleColor(BackgroundColor.R), ConvertTo255ScaleColor(BackgroundColor.G), ConvertTo255ScaleColor(BackgroundColor.B), ConvertTo255ScaleColor(BackgroundColor.A));
            backgroundPaint.StrokeWidth = (float)BorderWidth * scale;

            // The background is drawn first so that the border stroke painted next sits on top of
            // it.
            canvas.DrawRoundRect(borderBounds, cornerSkaia, backgroundPaint);
            canvas.DrawRoundRect(borderBounds, cornerSkaia, borderPaint);
        }

        /// <summary>
        /// Forms colour components run from 0 to 1, and Ceiling rounds up. For example, 0.5 gives
        /// 127.5, which becomes 128, and 1.0 gives 255.
        /// </summary>
        private byte ConvertTo255ScaleColor(double color) => (byte)Math.Ceiling(color * 255);

    }
}

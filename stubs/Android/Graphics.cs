// Stands in for Android.Graphics, Android.Media, Android.Net, Android.Views, Android.Widget and
// Android.Hardware.Camera2 of Mono.Android: the types evdetro.Android names. Off the phone there are no decoders
// and no views: decoding a resource gives null, as Android does when it can't; a video's frame is a
// plain blank placeholder (nothing is decoded), which Bitmap.Compress writes as a real JPEG (SkiaSharp).
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        public sealed class CompressFormat : Java.Lang.Object
        {
            private CompressFormat() { }

            public static CompressFormat Jpeg { get; } = new CompressFormat();
        }

        /// <summary>A stand-in bitmap is a blank 320×240 frame: written as a real JPEG.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var frame = new SKBitmap(320, 240))
            {
                frame.Erase(SKColors.Black);
                return frame.Encode(stream, SKEncodedImageFormat.Jpeg, quality);
            }
        }
    }

    public static class BitmapFactory
    {
        /// <summary>The stand-in has no drawables: null, as for an id that can't be decoded.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => null;
    }

    public class Canvas : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public class MediaMetadataRetriever : Java.Lang.Object
    {
        public string DataSource { get; private set; }

        public void SetDataSource(string path) => DataSource = path;

        /// <summary>No video decoder off the phone: a plain blank frame stands in for the video's.</summary>
        public Android.Graphics.Bitmap GetFrameAtIndex(int frameIndex) => new Android.Graphics.Bitmap();
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public bool WillNotDraw { get; private set; }

        public void SetWillNotDraw(bool willNotDraw) => WillNotDraw = willNotDraw;

        public void Invalidate() { }

        public virtual void Draw(Android.Graphics.Canvas canvas) { }
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public string Text { get; set; }
    }
}

namespace Android.Hardware.Camera2
{
    public class CaptureRequest : Java.Lang.Object
    {
    }

    public class TotalCaptureResult : Java.Lang.Object
    {
    }

    public abstract class CameraCaptureSession : Java.Lang.Object
    {
        public abstract class CaptureCallback : Java.Lang.Object
        {
            public virtual void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result) { }
        }

        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnConfigured(CameraCaptureSession session);

            public abstract void OnConfigureFailed(CameraCaptureSession session);
        }
    }
}
